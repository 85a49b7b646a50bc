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

        string nameS = this.gameObject.name;

        if(nameS == "8888")
        {
            ServerDets(8888);
        }

        if (nameS == "8886")
        {
            ServerDets(8886);
        }

        if (nameS == "8885")
        {
            ServerDets(8885);
        }

        if (nameS == "8884")
        {
            ServerDets(8884);
        }

        if (nameS == "8883")
        {
            ServerDets(8883);
        }
       
        if (nameS == "8882")
        {
            ServerDets(8882);
        }

        if (nameS == "8788")
        {
            ServerDets(8788);
        }

        if (nameS == "8786")
        {
            ServerDets(8786);
        }

        if (nameS == "8785")
        {
            ServerDets(8785);
        }

        if (nameS == "8784")
        {
            ServerDets(8784);
        }

        if (nameS == "8783")
        {
            ServerDets(8783);
        }

        if (nameS == "8782")
        {
            ServerDets(8782);
        }
    }

    void ServerDets(int portI)
    {
        AccountDetails accDetails = GameObject.Find("_AccountDetails").GetComponent<AccountDetails>();
        accDetails.serverPort = portI;
        accDetails.waitToLoad();
        SceneManager.LoadScene("Loading");
    }
}
