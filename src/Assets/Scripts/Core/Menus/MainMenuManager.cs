/*
 * Drives the main menu: it unlocks the cursor and loads saved mouse and volume values into the
 * sliders. Once the account-name label is filled from the _AccountDetails object, it fetches and
 * shows the games-played count. Play and spectate set the account's loginMode, stop the client and
 * load the match scene; logout disconnects, removes the account objects and returns to the login
 * scene. Settings use the same PlayerPrefs "mouse" and "volume" keys, and only volume is applied,
 * to AudioListener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MainMenuManager : MonoBehaviour
{
    public Text accName;
    public Text gamesPlayedName;

    /// <summary>
    /// Set once the name is filled, so the games-played request is sent only once.
    /// </summary>
    private bool submitName;

    public GameObject ServerBrowser, LogoutButton, MMNM, OptionsMenu;
    public Slider mouseSlider, volumeSlider;
    public Text sensText, volumeText;

    private float mouseSensitivityDef = 2f;
    private float VolumeDef = 1f;

    private void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        
        UsersOptions();
    }

    private void Update()
    {
        // While the label still shows the placeholder, each frame keeps this object across scene
        // loads and copies the account name; the first frame after it changes starts the request.
        if (!submitName)
        {
            if (accName.text == "username here")
            {
                DontDestroyOnLoad(this.gameObject);
                accName.text = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().accountName;
            }
            else
            {
                submitName = true;
                StartCoroutine(GetNumofGames());
            }
        }
    }

    IEnumerator GetNumofGames()
    {
        string GamesPlayedURL = "http://gameservice.example/GetGamesPlayed.php";
        WWWForm formGP = new WWWForm();
        // Trim removes '@' and '~' from both ends only, e.g. "@abc" is posted as "abc".
        string nameTrimmed = accName.text.Trim('@', '~');
        Debug.Log("Names: " + nameTrimmed);
        formGP.AddField("playerName", nameTrimmed);
        WWW getGP = new WWW(GamesPlayedURL, formGP);
        yield return getGP;
        Debug.Log(getGP.text);
        // A non-integer reply makes int.Parse throw, which ends the coroutine and leaves the label
        // unchanged.
        int numOfGames = int.Parse(getGP.text);
        gamesPlayedName.text = "Games Played: " + numOfGames;
    }

    /// <summary>
    /// Stops the lobby client and sets loginMode before loading the match scene; the final Destroy
    /// removes this menu object, which DontDestroyOnLoad in Update would otherwise carry into the
    /// match.
    /// </summary>
    public void PlayGame()
    {
        Destroy(GameObject.Find("localPlayerIsMe"));
        NetworkManager.singleton.StopClient();
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().loginMode = "player";
        SceneManager.LoadScene("KombatKarl");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same steps as PlayGame, but with loginMode "spec".
    /// </summary>
    public void SpecGame()
    {
        Destroy(GameObject.Find("localPlayerIsMe"));
        NetworkManager.singleton.StopClient();
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().loginMode = "spec";
        SceneManager.LoadScene("KombatKarl");
        Destroy(this.gameObject);
    }

    public void ToggleServerBrowser()
    {
        if (ServerBrowser.activeInHierarchy)
        {
            ServerBrowser.SetActive(false);
        }
        else
        {
            ServerBrowser.SetActive(true);
            // Friends data is refreshed only when the browser opens, not when it closes.
            Refresh();
        }
    }

    public void Refresh()
    {
        GameObject loginPlayer = GameObject.FindGameObjectWithTag("loginPlayer");
        FriendsList friendsList = loginPlayer.GetComponent<FriendsList>();
        friendsList.CallRefresh();
    }

    public void QuitTheGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Disconnects and removes the account and login-player objects at once, then loads LoginMenu
    /// half a second later and destroys this persistent menu object.
    /// </summary>
    public void LogOut()
    {
        GameObject net = GameObject.FindGameObjectWithTag("netMan");
        LoginNetworkMan loginMan = net.GetComponent<LoginNetworkMan>();
        loginMan.Disconnect();

        Destroy(GameObject.Find("_AccountDetails"));
        GameObject menu = GameObject.FindGameObjectWithTag("loginPlayer");
     
        Destroy(menu);

        StartCoroutine(logMe());
    }

    IEnumerator logMe()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("LoginMenu");
        Destroy(this.gameObject);
    }

    public void LOButton()
    {
        if (LogoutButton.activeInHierarchy)
        {
            LogoutButton.SetActive(false);
        }
        else
        {
            LogoutButton.SetActive(true);
        }
    }

    public void ReconnectMain()
    {
        MMNM.SetActive(true);
        MMNM.GetComponent<LoginNetworkMan>().connectMe = true;
    }


    public void ShowOptions()
    {
        OptionsMenu.SetActive(true);
    }

    public void HideOptions()
    {
        OptionsMenu.SetActive(false);
    }


    /// <summary>
    /// Only saves the slider value; nothing here applies it to a controller.
    /// </summary>
    public void MouseSensitivity()
    {
        float mouseSensitivity = mouseSlider.value;
        PlayerPrefs.SetFloat("mouse", mouseSensitivity);
    }

    public void VolumeLevel()
    {
        float Volume = AudioListener.volume = volumeSlider.value;
        PlayerPrefs.SetFloat("volume", Volume);
    }

    public void Defaults()
    {
        // Sets the slider position, saves the value and refreshes the label for each setting, so
        // all three stay in step.
        float mouseSensitivity = mouseSensitivityDef;
        PlayerPrefs.SetFloat("mouse", mouseSensitivity);
        mouseSlider.value = mouseSensitivity;
        SetSensText();

        float Volume = VolumeDef;
        AudioListener.volume = Volume;
        PlayerPrefs.SetFloat("volume", Volume);
        volumeSlider.value =  Volume ;
        SetVolumeText();
    }

    /// <summary>
    /// A missing key leaves that slider where it is; the saved volume moves the slider but is not
    /// applied to AudioListener here.
    /// </summary>
    public void UsersOptions()
    {
        if (PlayerPrefs.HasKey("mouse"))
        {
            float mouseSensitivity = PlayerPrefs.GetFloat("mouse");
            mouseSlider.value = mouseSensitivity;
            SetSensText();
        }

        if (PlayerPrefs.HasKey("volume"))
        {
            float Volume = PlayerPrefs.GetFloat("volume");
            volumeSlider.value =  Volume ;
            SetVolumeText();
        }
    }

    public void SetSensText()
    {
       // Reads mouseSlider rather than a controller, e.g. 2.346 shows "2.35".
       double sensRounded = System.Math.Round(mouseSlider.value, 2);
       sensText.text = sensRounded.ToString();
    }

    /// <summary>
    /// Reads AudioListener.volume, not volumeSlider, e.g. 0.73 shows "0.7".
    /// </summary>
    public void SetVolumeText()
    {
       double volumeRounded = System.Math.Round(AudioListener.volume, 1);
       volumeText.text = volumeRounded.ToString();
    }

    /// <summary>
    /// Opens a fixed invite link with the system's default handler.
    /// </summary>
    public void OpenDiscord(){
        Application.OpenURL("https://discord.gg/invite-code");
    }
}
