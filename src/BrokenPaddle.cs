/*
 * Breaks a paddle into two pieces: loads the BrokenPaddle prefab, places it where the paddle is,
 * paints and launches both halves, and plays this object's audio.
 */
using UnityEngine;

class BrokenPaddle : MonoBehaviour {
	public Material matBrokenLeftSide;
	public Material matBrokenRightSide;

	// Use this for initialization
	void Start () {
	
	}

	public void BreakPaddle() {
		GameObject instantiated = Instantiate(Resources.Load("BrokenPaddle")) as GameObject;
		if (instantiated != null) {

			//set the position of broken paddle to the previous paddle position
			instantiated.transform.position = this.gameObject.transform.position;

			LifeSpan ls = instantiated.GetComponent("LifeSpan") as LifeSpan;

			// Adding the parent's name makes each copy's name distinct, so the path lookups below
			// find this copy's halves and not another player's.
			instantiated.name = instantiated.name + this.gameObject.transform.parent.name;

			GameObject leftSide = GameObject.Find(instantiated.name + "/PaddleLeft");
			GameObject rightSide = GameObject.Find(instantiated.name + "/PaddleRight");

			if (leftSide != null) {
				leftSide.renderer.material = matBrokenLeftSide;
				BreakScript lbs = leftSide.GetComponent ("BreakScript") as BreakScript;
				if (lbs != null) {
					// A fresh instance has not run Start yet, so it is called here to find
					// Movement before BreakApart.
					lbs.Start ();
					lbs.BreakApart();
				} else {
					Debug.Log ("LeftBreak is NULL!");
				}
			} 

			if (rightSide != null) {
				rightSide.renderer.material = matBrokenRightSide;
				BreakScript rbs = rightSide.GetComponent ("BreakScript") as BreakScript;
				if (rbs != null) {
					rbs.Start ();
					rbs.BreakApart();
				} else {
					Debug.Log ("RightBreak is NULL!");
				}
			}

			this.audio.Play ();
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
