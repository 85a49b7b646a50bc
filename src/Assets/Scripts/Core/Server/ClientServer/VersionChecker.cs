/*
 * The server asks the owning client for a key by RPC, and the client's Command sends back its ky;
 * a match sets legit. At 2.5 seconds the request is sent again if nothing matched, and at 5
 * seconds the connection is dropped if there is still no match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class VersionChecker : NetworkBehaviour
{
    string ky = "VERSION_KEY_PLACEHOLDER";

    bool legit;

    [Server]
    void Start()
    {
        StartCoroutine("clientResponse");
        StartCoroutine("clientResponse2");
        RpcKey();
    }

    [ClientRpc]
    public void RpcKey()
    {
        // Only the local player's instance answers, so each client replies once for its own
        // object.
        if(isLocalPlayer)
        {
            CmdKey(ky);
        }
    }

    [Command]
    public void CmdKey(string key)
    {
        if(key == ky)
        {
            legit = true;
        }
    }

    IEnumerator clientResponse2()
    {
        yield return new WaitForSeconds(2.5f);
        if(legit == false)
        {
            RpcKey();
        }
    }

    IEnumerator clientResponse()
    {
        yield return new WaitForSeconds(5f);
        if(legit == false)
        {
            GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
        }
    }
}
