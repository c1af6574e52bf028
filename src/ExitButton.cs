using UnityEngine;

public class ExitButton : MonoBehaviour {
	void OnMouseDown() {
		// Left button only, matching GameSettings.LEFT_MOUSE_BUTTON.
		if (Input.GetMouseButtonDown (0)) {
			Debug.Log ("Exiting");
			Application.Quit();
		}
	}
}
