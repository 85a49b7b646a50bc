/*
 * Keeps two team scores on the server, synced to clients every half second. Each client copies the
 * red score into the purple text and the blue score into the green text. On the server, a score of
 * 5 or more posts every player's trimmed name to a games-played endpoint and starts a new round.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

[NetworkSettings(sendInterval = 0.5f)]
public class Score : NetworkBehaviour {

	public Text purpleScoreText;
	public Text greenScoreText;

	public GameManager gameM;

	[SyncVar]
	public int redScore;
	[SyncVar]
	public int blueScore;


	void LateUpdate(){
		purpleScoreText.text = redScore.ToString();
		greenScoreText.text = blueScore.ToString();
	}

	[ServerCallback]
	void Update(){
		if (!NetworkServer.active)
			return;

		// The two checks are independent, so if both teams have 5 or more, both blocks run in the
		// same frame.
		if (redScore >= 5){
			AddGamesPlayed();
			gameM.StartRound();
		}
		if (blueScore >= 5){
			AddGamesPlayed();
			gameM.StartRound();
		}
	}

	[ServerCallback]
	public void AddGamesPlayed(){

		if (!NetworkServer.active)
			return;

		//Send each player's account name to the GamesPlayed table (names are stored like (@)name(~), so trim())
		string AddGP_URL = "http://games.example/GamesPlayed.php";
		foreach(GameObject player in gameM.playerGOs){
			WWWForm GPform = new WWWForm();
			// Strips leading and trailing '@' and '~', so "@abc~" becomes "abc".
			string playerName = player.name.Trim ('@', '~');
			Debug.Log ("Names: " + playerName);
			GPform.AddField("playerName", playerName);
			// The request is created and not awaited, so its reply is never read.
			WWW www = new WWW(AddGP_URL, GPform);
		}
	}

	public int NetworkredScore {
		get { return redScore; }
		set { redScore = value; }
	}

	public int NetworkblueScore {
		get { return blueScore; }
		set { blueScore = value; }
	}
}
