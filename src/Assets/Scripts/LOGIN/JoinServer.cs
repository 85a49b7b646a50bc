/*
 * Leaves the login connection and moves to the loading scene, using the server port given by this
 * button object's name. ServerConnect destroys the network, local player and main menu objects,
 * which it finds by name, and stops the client. ServerDets then writes the port into
 * AccountDetails and starts its delayed game scene load before switching to the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class JoinServer : MonoBehaviour
{

    public void ServerConnect()
    {
        Destroy(GameObject.Find("_NetworkManager"));
        Destroy(GameObject.Find("localPlayerIsMe"));
        Destroy(GameObject.Find("_MainMenuManager"));
        NetworkManager.singleton.StopClient();

        // The GameObject's name is the port as text. A name that matches none of the checks below
        // leaves the player disconnected with no scene change.
        string portName = this.gameObject.name;

        if(portName == "8888")
        {
            ServerDets(8888);
        }

        if (portName == "8886")
        {
            ServerDets(8886);
        }

        if (portName == "8885")
        {
            ServerDets(8885);
        }

        if (portName == "8884")
        {
            ServerDets(8884);
        }

        if (portName == "8883")
        {
            ServerDets(8883);
        }
       
        if (portName == "8882")
        {
            ServerDets(8882);
        }

        if (portName == "8788")
        {
            ServerDets(8788);
        }

        if (portName == "8786")
        {
            ServerDets(8786);
        }

        if (portName == "8785")
        {
            ServerDets(8785);
        }

        if (portName == "8784")
        {
            ServerDets(8784);
        }

        if (portName == "8783")
        {
            ServerDets(8783);
        }

        if (portName == "8782")
        {
            ServerDets(8782);
        }
    }

    void ServerDets(int port)
    {
        // Relies on the _AccountDetails object having been kept across earlier scene loads by
        // setUp.
        AccountDetails accDetails = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>();
        accDetails.serverPort = port;
        // Starts a coroutine on AccountDetails, which keeps running after the LoadScene below as
        // long as setUp has kept that object.
        accDetails.waitToLoad();
        SceneManager.LoadScene("Loading");
    }
}
