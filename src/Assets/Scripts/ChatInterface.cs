/*
 * Runs the local chat box. T focuses the input and freezes the local player's controls, Return
 * sends any text and unfocuses, and Escape unfocuses. After unfocusing or receiving a line, the
 * chat stays visible for chatVisibleLength seconds, then fades out.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ChatInterface : MonoBehaviour {

	public Text chatText;
	public InputField chatMessage;
	public Scrollbar scroller;

	bool isTyping;

	public CanvasGroup canvasGroup;
	public CanvasGroup iFCanvasGroup;
	bool fade;

	public float fadeDuration;
	public float chatVisibleLength;

	bool chatVisible;

	float chatShowDur;


	void Update () {

		if (Input.GetKeyDown (KeyCode.Return)) {
			MessageToChat();
		}

		//Start typing, activates input field
		if (Input.GetKeyDown (KeyCode.T)) {
			fade = false;
			iFCanvasGroup.alpha = 1;
			chatMessage.ActivateInputField();
			FocusChat();
		}

		//Stop typing by hitting escape
		if (Input.GetKeyDown (KeyCode.Escape) && (canvasGroup.alpha > 0)) {
			UnFocusChat();
		}

		if (fade) {
			// Fading pauses while the input field is focused.
			if (!chatMessage.isFocused) {
				// CanvasGroup alpha is clamped to 0..1, so it does reach exactly 0. With
				// fadeDuration 0.5, a full fade takes about 2 seconds.
				canvasGroup.alpha -= fadeDuration * Time.deltaTime;
				if (canvasGroup.alpha == 0) {
					fade = false;
					iFCanvasGroup.alpha = 0;
				}
			}
		}

		if (chatVisible) {
			if (chatShowDur > 0) {
				chatShowDur -= Time.deltaTime;
			} else {
				fade = true;
				chatVisible = false;
			}
		}
	}

	void FocusChat() {
		GameObject thisPlayer = GameObject.FindGameObjectWithTag ("myPlayer");
		// Objects whose name contains '~' use SpecInput and the rest use InputManager. Passing
		// false here and true in UnFocusChat turns input off while typing and back on afterwards.
		if (thisPlayer.name.Contains("~")) {
			thisPlayer.GetComponent<SpecInput>().ControlInput(false, true);
		} else {
			thisPlayer.GetComponent<InputManager>().ControlInput(false, true, true, true, true);
		}
		chatMessage.ActivateInputField ();
		canvasGroup.alpha = 1;
		iFCanvasGroup.alpha = 1;
	}

	void UnFocusChat() {
		chatMessage.DeactivateInputField ();
		GameObject thisPlayer = GameObject.FindGameObjectWithTag ("myPlayer");
		if (thisPlayer.name.Contains("~")) {
			thisPlayer.GetComponent<SpecInput>().ControlInput(true, true);
		} else {
			thisPlayer.GetComponent<InputManager>().ControlInput(true, true, true, true, true);
		}
		iFCanvasGroup.alpha = 0;
		chatShowDur = chatVisibleLength;
		fade = false;
		chatVisible = true;
	}

	public void MessageToChat(){
		if (chatMessage.text != string.Empty) {
			GameObject thisPlayer = GameObject.FindGameObjectWithTag ("myPlayer");
			thisPlayer.GetComponent<Chat>().SendMess(chatMessage.text);
			chatMessage.text = string.Empty;
		}
		// Return unfocuses the chat even when the field is empty, so it also serves as a way to
		// close it.
		UnFocusChat ();
	}

	public void AddLine(string message) {
		chatText.text = chatText.text + "\n" + message;
		// A value of 0 moves the scrollbar to its bottom end, so the newest line shows.
		scroller.value = 0;
		canvasGroup.alpha = 1;
		chatShowDur = chatVisibleLength;
		fade = false;
		chatVisible = true;
	}
}
