/*
 * Holds the logged-in account's name, a success flag and the chosen server port, and turns a
 * recognised port into an asynchronous load of the game scene. Login sets the name and flag and
 * calls setUp so the object survives scene changes; JoinServer sets serverPort and then calls
 * waitToLoad. The scene load holds back activation until loading is nearly done, then waits three
 * seconds before switching. Reconnect asks the main menu to reconnect after a one-second delay and
 * posts a "menu" activity for accountName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AccountDetails : MonoBehaviour 
{
    public bool loginSuccess;
    public string accountName;
    public int serverPort;

    public GameObject loginNMGO;
	
    public LoginNetworkMan loginNM;

	public string loginMode = string.Empty;
	
    void Start()
    {
        // Flags the network manager to connect; LoginNetworkMan.Update sees the flag on its next
        // frame and starts a client.
        GameObject.Find ("_NetworkManager").GetComponent<LoginNetworkMan> ().connectMe = true;
    }

    public void setUp()
    {
        // Must be called before a scene change if the values set on this object are to reach the
        // next scene.
        DontDestroyOnLoad(this.gameObject);
    }


    public void waitToLoad()
    {
        waitLoad();
    }

    void waitLoad()
    {
        // Only these ports start the game scene. Any other value, such as 8887, leaves waitLoad
        // doing nothing.
        if (serverPort == 8888 || serverPort == 8886 || 
            serverPort == 8885 || serverPort == 8884 || serverPort == 8883 || serverPort == 8882
            || 
            serverPort == 8782 || serverPort == 8783 || serverPort == 8784 || 
            serverPort == 8785 || serverPort == 8786 || serverPort == 8788 
            ||
            serverPort == 8682 || serverPort == 8683 || serverPort == 8684 ||
            serverPort == 8685 || serverPort == 8686 || serverPort == 8688
           )
        {
            StartCoroutine(AsynchronousLoad("KombatKarl"));
        }
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        // Waits one frame before the load starts.
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation off, progress stops at 0.9 and isDone stays false until activation is
        // allowed, so the loop below keeps running.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]
            if (Mathf.Approximately(ao.progress, 0.9f))
            {
                // Holds the finished load for three seconds before the scene switches.
                yield return new WaitForSeconds(3f);
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    public void QuitTheGame()
    {
        Application.Quit();
    }

    public void KeepLoginNetworkMan()
    {
        // Keeps the login network manager object alive across scene loads.
        DontDestroyOnLoad(loginNMGO);
    }

    public void Reconnect()
    {
        StartCoroutine(ReconnectMainMenu());
    }

    IEnumerator ReconnectMainMenu()
    {

        // Waits one second before finding the main menu manager by object name and asking it to
        // reconnect.
        yield return new WaitForSeconds(1f);

        GameObject.Find("_MainMenuManager").GetComponent<MainMenuManager>().ReconnectMain();

        string ActURL = "http://accounts-backend.example/Activity2.php";
        WWWForm formA = new WWWForm();
        formA.AddField("usernamePost", accountName);
        formA.AddField("actPost", "menu");

        // The request is sent without waiting for or reading a reply.
        WWW wwwA = new WWW(ActURL, formA);

    }


}
