/*
 * Runs the login and account-creation screens for the local player and checks credentials on the
 * server against a web login endpoint. In Update, Return submits a form and Tab moves field focus,
 * and isLogin decides which form they act on. SendAccountInfo passes the typed name and password
 * to the server as a Command, and LoginCheck reads the start of the reply. On success it records
 * the name with the network manager, posts a "menu" activity and updates AccountDetails. RpcMenu
 * then moves the local player to the main menu and keeps this object and AccountDetails alive;
 * other replies become messages through RpcError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Login : NetworkBehaviour {


    public InputField inputUserNameIF;
    public InputField inputPasswordIF;
    public GameObject LoginCanvas;
    public GameObject AccountCreateCanvas;

    public InputField createInputUserNameIF;

    /// <summary>
    /// True while the login form is the active one; decides which form Return submits and which
    /// fields Tab cycles through.
    /// </summary>
    bool isLogin = false;

    

    //Create Account
    public InputField createUserNameIF;
    public InputField createPasswordIF;
    public InputField createConfirmPasswordIF;
    public InputField createEmailIF;

    public GameObject LCanvas;

    public CreateAccount createAccount;
    public AccountDetails accDetails;

    public Text errorText;
    public Text errorTextCA;

    string LoginURL = "https://accounts-backend.example/Login.php";

    void Start()
    {
        // Only the owning client shows the login canvas and keeps AccountDetails alive; the other
        // players' copies stay hidden.
        if (isLocalPlayer == true)
        {

            if (SceneManager.GetActiveScene().name == "LoginMenu")
            {

                LCanvas.SetActive(true);
                isLogin = true;
                GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().setUp();
                inputUserNameIF.ActivateInputField();
            }
        }

        if (isLocalPlayer == true)
        {
            // Only the local player's copy gets this tag.
            this.gameObject.tag = "loginPlayer";
        }

    }

    void Update()
    {
        // Clicking enter while in the login screen will run Send Account Info
        if (SceneManager.GetActiveScene().name == "LoginMenu")
        {

            if (Input.GetKeyUp(KeyCode.Return))
            {
                // When isLogin is false, or on a copy that isn't the local player, Return submits
                // the create-account form instead.
                if (isLogin == true && isLocalPlayer == true)
                {
                    SendAccountInfo();
                }
                else
                {
                    GetComponent<CreateAccount>().SendAccountInfo();
                }
                
            }

            if (Input.GetKeyDown(KeyCode.Tab))
            {

                // Switches input field focus in Login screen
                if (isLogin == true)
                {

                    if (inputUserNameIF.isFocused == true)
                    {

                        inputPasswordIF.ActivateInputField();

                    }
                    else if (inputPasswordIF.isFocused == true)
                    {

                        inputUserNameIF.ActivateInputField();

                    }
                    else
                    {

                        inputUserNameIF.ActivateInputField();

                    }

                }
                else
                {
                    // Switches input field focus in Create Account screen
                    if (createUserNameIF.isFocused == true)
                    {

                        createPasswordIF.ActivateInputField();

                    }
                    else if (createPasswordIF.isFocused == true)
                    {

                        createConfirmPasswordIF.ActivateInputField();

                    }
                    else if (createConfirmPasswordIF.isFocused == true)
                    {

                        createEmailIF.ActivateInputField();

                    }
                    else if (createEmailIF.isFocused == true)
                    {

                        createUserNameIF.ActivateInputField();

                    }
                    else
                    {

                        createUserNameIF.ActivateInputField();

                    }
                }
            }
        }
    }

    public void SendAccountInfo()
    {
        // Runs on the client; the Command carries the typed values to the server.
        CmdLoginToDB(inputUserNameIF.text, inputPasswordIF.text);
    }
    
    public void CreateAnAccount()
    {
        // Switching forms clears both error texts so a message from the other form doesn't stay on
        // screen.
        LoginCanvas.SetActive(false);
        AccountCreateCanvas.SetActive(true);
        createInputUserNameIF.ActivateInputField();
        isLogin = false;
        errorText.text = "";
        errorTextCA.text = "";
    }

    public void LoginPage()
    {
        AccountCreateCanvas.SetActive(false);
        LoginCanvas.SetActive(true);
        inputUserNameIF.ActivateInputField();
        isLogin = true;
        errorText.text = "";
        errorTextCA.text = "";
    }

    [Command]
    void CmdLoginToDB(string username, string password)
    {

        // Runs on the server, so the web request is made there and results return through
        // ClientRpcs.
        StartCoroutine(LoginCheck(username, password));

    }
        
    IEnumerator LoginCheck(string usernameC, string passwordC)
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", usernameC);
        form.AddField("passwordPost", passwordC);

        WWW www = new WWW(LoginURL, form);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            RpcError(www.error);
            yield break;
        }

        // Each reply check compares a fixed-length prefix, and the length guard keeps Substring in
        // range: "login success" is 13 characters, so the reply must be at least 13 long.
        if (www.text.Length > 12)
        {
            // For example, a reply of "login successPlayer1" gives "login success" here and
            // "Player1" from Substring(13) below.
            string loginS = www.text.Substring(0, 13);

            if (loginS == "login success")
            {
                LoginNetworkMan loginNM = GameObject.Find("_NetworkManager").GetComponent<LoginNetworkMan>();
                // Records the name in the server's network manager list.
                loginNM.accNames.Add(usernameC);

                string ActURL = "http://accounts-backend.example/Activity2.php";
                WWWForm formA = new WWWForm();
                formA.AddField("usernamePost", usernameC);
                formA.AddField("actPost", "menu");

                WWW wwwA = new WWW(ActURL, formA);

                

                AccountDetails accDetails = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>();

                accDetails.loginSuccess = true;
                // The account name comes from the reply text after the prefix, while the server's
                // object is renamed to the typed name.
                accDetails.accountName = www.text.Substring(13);
                // LoginNetworkMan.OnServerDisconnect later reads the player object's name, trimmed
                // of '@', as the username for the offline activity post.
                this.gameObject.name = usernameC;

                RpcMenu(www.text.Substring(13));


            }

        }


        // Each check is a separate if, so every reply is tested against every prefix; the prefixes
        // differ, so at most one matches.
        if (www.text.Length > 10)
        {
            string loginS = www.text.Substring(0, 11);

            if (loginS == "user logged")
            {
                RpcError("User Already Logged In");
            }
        }

        if (www.text.Length > 17)
        {
            string loginS = www.text.Substring(0, 18);

            if (loginS == "password incorrect")
            {
                RpcError("Incorrect Password");
            }
        }

        if (www.text.Length > 13)
        {
            string loginS = www.text.Substring(0, 14);

            if (loginS == "user not found")
            {
                RpcError("Username Not Found");
            }
        }

        // Called for every reply without a transport error, whichever prefix matched above.
        RpcResult(www.text);
    }
    

    [ClientRpc]
    void RpcError(string text)
    {
        // Every client receives the Rpc; only the local player's error text changes.
        if (isLocalPlayer)
        {
            errorText.text = text;
        }
    }

    [ClientRpc]
    void RpcResult(string result)
    {
        if (isLocalPlayer)
        {
        }
    }

    [ClientRpc]
    void RpcMenu(string uName)
    {
        if (isLocalPlayer)
        {
            // Clearing isLogin stops Return and Tab from acting on the login form.
            isLogin = false;
            AccountDetails accDet = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>();
            accDet.loginSuccess = true;
            accDet.accountName = uName;


            // setUp keeps AccountDetails across the scene change, and DontDestroyOnLoad below does
            // the same for this player object.
            accDet.setUp();
            LCanvas.SetActive(false);
            DontDestroyOnLoad(this.gameObject);

            SceneManager.LoadScene("MainMenu");
            // Disables both scripts after the scene load is requested, so their Update no longer
            // handles keys in the main menu.
            createAccount.enabled = false;
            this.enabled = false;

        }
    }

}
