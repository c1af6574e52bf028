/*
 * Sends a fragment flying: BreakApart sets its Movement velocity to speed × (flyXVelocity,
 * flyYVelocity, 0), and each fixed step moves it on.
 */
using UnityEngine;

public class BreakScript : MonoBehaviour {
	public float speed = 40;
	private Movement pos;
	public float flyXVelocity;
	public float flyYVelocity;

	// Use this for initialization
	public void Start () {
		pos = this.gameObject.GetComponent ("Movement") as Movement;
		if (pos == null) {
			Debug.LogError("Error: Movement Script Not Found [" + this.gameObject.name + "]");
		}
	}
	
	public void BreakApart() {
		if (pos != null) {
			// With speed 40 and fly velocities (0.1, 0.2) this gives (4, 8, 0).
			pos.velocity = speed * new Vector3 (flyXVelocity, flyYVelocity, 0);
		} else {
			Debug.Log ("POS is NULL!");
		}
	}

	void FixedUpdate() {
		pos.UpdatePosition ();
	}
}
