/*
 * Holds an inspector-set list of server slot objects, initially empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slots : MonoBehaviour 
{
    public List<GameObject> AllServerSlots = new List<GameObject>();
}
