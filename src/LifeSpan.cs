/*
 * Counts timeToLive down once per fixed step while isActive, and sets isDead when it lands exactly
 * on 0.
 */
using UnityEngine;

public class LifeSpan : MonoBehaviour {
	public bool isDead = false;
	public int timeToLive = 50;
	public bool isActive = true;

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		if (isActive) {
			UpdateLifeSpan ();
		}
	}

	/// <summary>
	/// Restarts the countdown without changing isActive.
	/// </summary>
	public void Respawn(int ttl) {
		this.timeToLive = ttl;
		this.isDead = false;
	}

	protected void UpdateLifeSpan() {
		if (!isDead) {
			timeToLive--;
			if (timeToLive == 0) {
				isDead = true;
			}
		}
	}
}
