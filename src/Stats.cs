/*
 * Each frame rebuilds this object's GUI text from MainLogic for the paddle named in paddle: its
 * current and maximum health, its power level and the damage that level gives.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
	
	public string paddle;
	
	void Update () {
		string s = "Health: ";
		
		if (paddle == "PaddleP1") {
			s += MainLogic.P1Health + "/" + MainLogic.P1HealthBar.MaxHealth;	
			s += "\nDamage Boost x " + MainLogic.P1PowerBar.PowerLevel;
			// Uses Puck's damage formula with 5 and 20 written out, so level 4 shows 11. Any other
			// paddle name shows only "Health: ".
			s += " (" + (int)(5 + MainLogic.P1PowerBar.PowerLevel / 10.0f * (20-5)) + ")";
		}
		else if (paddle == "PaddleP2") {
			s += MainLogic.P2Health + "/" + MainLogic.P2HealthBar.MaxHealth;	
			s += "\nDamage Boost x " + MainLogic.P2PowerBar.PowerLevel;
			s += " (" + (int)(5 + MainLogic.P2PowerBar.PowerLevel / 10.0f * (20-5)) + ")";
		}
		
		guiText.text = s;
	}
}
