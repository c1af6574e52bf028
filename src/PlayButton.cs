/*
 * Loads the MainGame scene when clicked with the left mouse button.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {
	void OnMouseDown() {
		if (Input.GetMouseButtonDown (GameSettings.GameSettings.LEFT_MOUSE_BUTTON)) {
			Application.LoadLevel("MainGame");
		}
	}
}
