/*
 * Caps the frame rate on wake, then each frame shows a smoothed frame time and fps on FpsText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    public Text FpsText;
    private float deltaTime = 0.0f;

	void Awake ()
    {
        Application.targetFrameRate = 196;
	}

    void LateUpdate()
    {
        // Moves the average 10% toward the latest frame time, e.g. 0.020 and a 0.030 frame give
        // 0.021, shown as 21 ms and 48 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        double msec = System.Math.Round(deltaTime * 1000.0f, 1);
        double fps = System.Math.Round(1.0f / deltaTime, 0);
        FpsText.text = "Fps: " + fps + " (" +  msec + " ms)" ;
    }
}
