using UnityEngine;

//Sits on the player root so that what is hit can be traced back to its player
public class SyncRot : MonoBehaviour {
}
