/*
 * Checks a new account's username, password, confirmation and email on the server, posts them to
 * an account-creation endpoint, and reports the result to the client that asked. SendAccountInfo
 * runs on the client and passes the field texts as a Command. The server tests the rules in order
 * and reports only the first one that fails. The web reply returns through RpcResult, and only the
 * local player's UI reacts: a "Name Exists" reply shows a taken-name message, and any other
 * success returns to the login page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CreateAccount : NetworkBehaviour {

    public InputField UserNameIF;
    public InputField PasswordIF;
    public InputField ConfirmPasswordIF;
    public InputField EmailIF;
    public GameObject LCanvas;

    public Text errorText;

    string CreateUserURL = "https://accounts-backend.example/InsertUser.php";

    public void SendAccountInfo()
    {
        // Field texts are read on the client; the Command runs the checks on the server.
        CmdCreateUser(UserNameIF.text, PasswordIF.text, ConfirmPasswordIF.text, EmailIF.text);
    }

    [Command]
    void CmdCreateUser(string user, string pass, string confirmpass, string email)
    {
        // The checks run in this order, so a password mismatch is reported even when the username
        // is also too short.
        if (pass != confirmpass)
        {
            RpcResult("Passwords do not match.", false);
        }
        else if (user.Length < 4 || user.Length > 16)
        {
            // Both limits are inclusive: 4 and 16 characters pass, 3 and 17 fail.
            RpcResult("Username must be between 4 and 16 characters.", false);
            return;
        }
        else if (pass.Length < 6)
        {
            RpcResult("Password must be at least 6 characters.", false);
            return;
        }
        else if (email.Length < 6)
        {
            RpcResult("Email must be at least 6 characters long.", false);
            return;
        }
        else if (!email.Contains("@") || !email.Contains("."))
        {
            // Reached when "@" or "." is missing anywhere in the text; "a.b@c" has both, so it
            // passes.
            RpcResult("Invalid Email Address.", false);
        }
        else
        {

            StartCoroutine(Check(user, pass, email));

        }
    }
    
    IEnumerator Check(string user, string pass, string email)
    {
        WWWForm form = new WWWForm();
        form.AddField("usernamePost", user);
        form.AddField("passwordPost", pass);
        form.AddField("emailPost", email);

        WWW www = new WWW(CreateUserURL, form);

        // Suspends the coroutine until the web request finishes.
        yield return www;

        // A transport error is shown as it is, and the reply text is skipped.
        if (!string.IsNullOrEmpty(www.error))
        {
            RpcResult(www.error, false);
            yield break;
        }

        // Every reply without a transport error is sent with success true, so the client tells
        // server messages apart by their text.
        RpcResult(www.text, true);
    }

    [ClientRpc]
    void RpcResult(string result, bool success)
    {
        // The Rpc reaches every client's copy of this object; only the owning player's UI changes.
        if (isLocalPlayer)
        {

            Debug.Log(result);

            // Checked before success, because a "Name Exists" reply still arrives with success
            // true.
            if (result == "Name Exists")
            {
                errorText.text = "Username Already Taken";
            }
            else if (success == true)
            {
                GetComponent<Login>().LoginPage();
            }
            else
            {
                errorText.text = result;
            }



        }
    }


}
