using UnityEngine;

public class PlayButton : MonoBehaviour {
	void OnMouseDown() {
		if (Input.GetMouseButtonDown (0)) {
			// Loads the scene named MainGame, which must be in the build settings.
			Application.LoadLevel("MainGame");
		}
	}
}
