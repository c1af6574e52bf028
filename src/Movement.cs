/*
 * Moves its object under constant acceleration each time an owner calls UpdatePosition, as owners
 * do from their FixedUpdate.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

	public Vector3 velocity = new Vector3 ();
	public Vector3 acceleration = new Vector3 ();

	public static float deltaTimeSqDiv2;
	
	// Use this for initialization
	void Start () {
		// Shared by all instances; a 0.02 s fixed step gives 0.0002.
		deltaTimeSqDiv2 = Time.fixedDeltaTime * Time.fixedDeltaTime * 0.5f;
	}
	
	public void UpdatePosition () {
		velocity += acceleration * Time.deltaTime;
		// Uses the velocity just updated, plus the half a·dt² term.
		this.gameObject.transform.position += velocity * Time.deltaTime + acceleration * deltaTimeSqDiv2;
	}
}
