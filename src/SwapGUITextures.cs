/*
 * On start, shows swapTexture after a draw and defaultTexture after any other result.
 */
using UnityEngine;

public class SwapGUITextures : MonoBehaviour {
	
	public Texture defaultTexture;
	public Texture swapTexture;	
		
	// Use this for initialization
	void Start () {
		if (GameSettings.GameSettings.winner == GameSettings.GameSettings.Winner.DRAW)
			guiTexture.texture = swapTexture;
		else
			guiTexture.texture = defaultTexture;
	}
}
