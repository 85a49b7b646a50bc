/*
 * Splits a console line into a command word and a parameter and runs the matching GameManager
 * action on the server. SendConsoleCommand passes the parts to CommandConfig in two calls, first
 * word then parameter. firstP holds the first word until the second call arrives. CommandConfig
 * acts only when this object's name is in one of two fixed lists, which differ only by a leading
 * '@' or '~'.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

[NetworkSettings(channel = 0, sendInterval = 1.0f)]
public class DevConsole : NetworkBehaviour
{
    string firstP = string.Empty;
    string secondP = string.Empty;

    public void SendConsoleCommand(string command)
    {
        // A line with no space gets one appended so an empty second part is still sent, e.g.
        // "/startround" runs with parameter "".
        if (!command.Contains(" ")) command = command + " ";
        string curCommand = string.Empty;
        // Example "/kick abc": IndexOf(' ') is 5, so "/kick" is sent as the first part at i=5 and
        // "abc" collects after it; any later spaces stay in the parameter.
        for (int i = 0; i < command.Length; i++)
        {
            char c = command[i];
            if (c != ' ' || i > command.IndexOf(' ')) //the first space ends the command word; the rest is the parameter
            {
                curCommand = curCommand + c;
            }
            else
            {
                CommandConfig(curCommand, false);
                curCommand = string.Empty;
            }
        }

        // Trim strips the outer spaces from the parameter before it is sent as the second part.
        CommandConfig(curCommand.Trim(), true);
    }

    /// <summary>
    /// [Server] lets the body run only on an active server.
    /// </summary>
    [Server]
    void CommandConfig(string part, bool isSecond)
    {
        if (gameObject.name == "@devone" || gameObject.name == "@devone2" || gameObject.name == "@devone3" || gameObject.name == "@devone4" || gameObject.name == "@devone5" || gameObject.name == "@ModeratorOne" || gameObject.name == "@ModeratorTwo" || gameObject.name == "@ModeratorThree")
        {
            // A first part clears both fields before storing itself; a second part completes the
            // pair and executes it.
            if (!isSecond)
            {
                firstP = string.Empty;
                secondP = string.Empty;
                firstP = part;
            }
            else
            {
                secondP = part;
                ExecuteCommand(firstP, secondP);
            }
        }
        if (gameObject.name == "~devone" || gameObject.name == "~devone2" || gameObject.name == "~devone3" || gameObject.name == "~devone4" || gameObject.name == "~devone5" || gameObject.name == "~ModeratorOne" || gameObject.name == "~ModeratorTwo" || gameObject.name == "~ModeratorThree")
        {
            if (!isSecond)
            {
                firstP = string.Empty;
                secondP = string.Empty;
                firstP = part;
            }
            else
            {
                secondP = part;
                ExecuteCommand(firstP, secondP);
            }
        }
    }

    [Server]
    void ExecuteCommand(string command, string parameter)
    {
        if (command == "/kick")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().kickPlayer(parameter);
        }
        if (command == "/resetflags")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().resetFlags(parameter);
        }
        if (command == "/resetscore")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().resetScore(parameter);
        }
        if (command == "/team")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().teamSwap(parameter);
        }
        if (command == "/resetstats")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().resetPlayerStats(parameter);
        }

        if (command == "/resetplayers")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().resetPlayers(parameter);
        }

        if (command == "/resetbridges")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().ResetBridges(parameter);
        }

        if (command == "/startround")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().StartRound();
        }

        if (command == "/shutdownserver")
        {
            GameObject.Find("_GameManager").GetComponent<GameManager>().ShutdownServer();
        }
    }
}
