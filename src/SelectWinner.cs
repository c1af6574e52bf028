/*
 * On start, sets this object's material to the P1, P2 or draw material that matches the recorded
 * winner; any other value leaves the material unchanged.
 */
using UnityEngine;

public class SelectWinner : MonoBehaviour {

	public Material p1;
	public Material p2;
	public Material draw;
	
	// Use this for initialization
	void Start () {
		switch(GameSettings.GameSettings.winner) 
		{
			case GameSettings.GameSettings.Winner.P1:
				gameObject.renderer.material = p1;
				break;
			case GameSettings.GameSettings.Winner.P2:
				gameObject.renderer.material = p2;
				break;
			case GameSettings.GameSettings.Winner.DRAW:
				gameObject.renderer.material = draw;
				break;
			default:
				break;
		}				
	
	}
}
