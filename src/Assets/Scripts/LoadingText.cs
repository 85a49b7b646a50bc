/*
 * Cycles a text label through "Loading", "Loading.", "Loading.." and "Loading..." every 0.75
 * seconds. Each run of the coroutine moves state up by one, wrapping from 3 back to 0, and then
 * starts a new copy of itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LoadingText : MonoBehaviour {

    public Text loading;
    int state;

	void Start ()
    {
        StartCoroutine(load());
    }
	
    IEnumerator load()
    {
        yield return new WaitForSeconds(.75f);
        // state starts at 0, so the first text shown is "Loading."; it then counts up to 3 and
        // wraps back to 0.
        if (state < 3)
        {
            state++;
        }
        else
        {
            state = 0;
        }
        if (state == 0)
        {
            loading.text = "Loading";
        }
        if (state == 1)
        {
            loading.text = "Loading.";
        }
        if (state == 2)
        {
            loading.text = "Loading..";
        }
        if (state == 3)
        {
            loading.text = "Loading...";
        }

        // Starts a new coroutine rather than looping, so the cycle runs until the object is
        // destroyed or deactivated.
        StartCoroutine(load()); 

    }
}
