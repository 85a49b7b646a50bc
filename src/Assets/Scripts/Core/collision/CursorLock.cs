/*
 * Hides and locks the cursor at start and whenever the window gains focus, and frees it when focus
 * is lost.
 */
using UnityEngine;

public class CursorLock : MonoBehaviour
{

 	void Start ()
 	{
        lockCursor();
 	}

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            lockCursor();
        }
        else
        {
            unlockCursor();
        }
    }

    public void unlockCursor()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void lockCursor()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
