using UnityEngine;

/// <summary>
/// A LifeSpan that also moves by its Movement each fixed step, which Paddle points away from its
/// side.
/// </summary>
public class DamageCounter : LifeSpan {
	private Movement pos;

	void Start () {
		pos = this.gameObject.GetComponent ("Movement") as Movement;
	}

	void FixedUpdate () {
		if (isActive) {
			UpdateLifeSpan ();
		}
		pos.UpdatePosition ();
	}
}
