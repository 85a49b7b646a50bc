/*
 * Infos writes the given name and player text into the slot's two labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ServerInfo : MonoBehaviour
{
    public Text serverName, serverPlayers;

    public void Infos(string serverN, string players, int port)
    {
        serverName.text = serverN;
        serverPlayers.text = players;
    }
}
