using UnityEngine;

public class SkinColorChanger : MonoBehaviour {

	public MeshRenderer[] bodyRenderers;
	public Color purpleColor = new Color (0.5f, 0f, 0.5f);
	public Color greenColor = new Color (0f, 0.6f, 0f);

	//Puts the team's colour on the player's body
	public void changeColors (string team) {
		foreach (MeshRenderer body in bodyRenderers) {
			if (team == "purple") {
				body.material.color = purpleColor;
			}
			if (team == "green") {
				body.material.color = greenColor;
			}
		}
	}

	//Writes the player's name (without the @) on the name tag in the team's colour
	public void NameTag () {
		TextMesh nameTag = GetComponent<PlayerSetup> ().NameTag;
		PlayerFlag playerFlag = GetComponent<PlayerFlag> ();
		nameTag.text = gameObject.name.Trim ('@');
		if (playerFlag.isRed) {
			nameTag.color = purpleColor;
		}
		if (playerFlag.isBlue) {
			nameTag.color = greenColor;
		}
	}
}
