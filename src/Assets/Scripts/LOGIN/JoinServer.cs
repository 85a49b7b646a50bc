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

        int portI;

        if(nameS == "8888")
        {
            portI = 8888;
            ServerDets(portI);
        }

        if (nameS == "8886")
        {
            portI = 8886;
            ServerDets(portI);
        }

        if (nameS == "8885")
        {
            portI = 8885;
            ServerDets(portI);
        }

        if (nameS == "8884")
        {
            portI = 8884;
            ServerDets(portI);
        }

        if (nameS == "8883")
        {
            portI = 8883;
            ServerDets(portI);
        }
       
        if (nameS == "8882")
        {
            portI = 8882;
            ServerDets(portI);
        }

        if (nameS == "8788")
        {
            portI = 8788;
            ServerDets(portI);
        }

        if (nameS == "8786")
        {
            portI = 8786;
            ServerDets(portI);
        }

        if (nameS == "8785")
        {
            portI = 8785;
            ServerDets(portI);
        }

        if (nameS == "8784")
        {
            portI = 8784;
            ServerDets(portI);
        }

        if (nameS == "8783")
        {
            portI = 8783;
            ServerDets(portI);
        }

        if (nameS == "8782")
        {
            portI = 8782;
            ServerDets(portI);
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
