/*
 * Quits the application when clicked with the left mouse button.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {
	void OnMouseDown() {
		if (Input.GetMouseButtonDown (GameSettings.GameSettings.LEFT_MOUSE_BUTTON)) {
			Debug.Log ("Exiting");
			Application.Quit();
		}
	}
}
