/*
 * Controls one player's paddle. Keys set its vertical speed; FixedUpdate moves it, clamps it
 * between the walls, swings the aiming cursor and keeps a held puck beside it. The launch key
 * fires the held puck at the cursor's angle, and touching its own puck catches it again. Damage
 * arrives as a count in SpawnDamage plus the StartSpawningDamage flag. Update turns these into a
 * coroutine that spawns floating counters one at a time, and each dead counter takes 1 health
 * through MainLogic. BreakPaddle hands off to the BrokenPaddle component.
 */
using UnityEngine;
using System.Collections;
using System;

public class Paddle : MonoBehaviour {
	/// <summary>
	/// Cursor angle limits in degrees; the sweep rises from -1 to 30 and falls back.
	/// </summary>
	private const float MIN_ANGLE = -1;
	private const float MAX_ANGLE = 30;

	public enum Sides { LEFT, RIGHT };
	public GameObject playersPuck;
	public GameObject playersCursor;
	public KeyCode keyUp;
	public KeyCode keyDown;
	public KeyCode keyLaunch;
	private Movement pos;
	public float speed = 0;
	private float minY;
	private float maxY;
	private Puck puck;
	private bool hasPuck;
	private float angle;
	/// <summary>
	/// Sweep phase in degrees, cycling 0, 3, … 177.
	/// </summary>
	private double step;
	public Sides cursorSide = Sides.RIGHT;

	public GameObject damageCounter;
	/// <summary>
	/// Pairs of counter object and its DamageCounter, kept until the counter is dead.
	/// </summary>
	private System.Collections.ArrayList damageCounters;
	private int spawnDamage;
	private bool startSpawningDamage;
	/// <summary>
	/// Allows one counter at a time: cleared on spawn, set again when FixedUpdate destroys the dead
	/// one.
	/// </summary>
	private bool launchNextDamageCounter = true;
	private float rate = 0.5f;
	private Camera cam;

	public bool isPaddleBroke;

	private LifeSpan brokenPaddleLifeSpan;
	public Material matBrokenLeftSide;
	public Material matBrokenRightSide;

	public bool StartSpawningDamage {
		get {
			return startSpawningDamage;
		}
		set {
			startSpawningDamage = value;
		}
	}

	public int SpawnDamage {
		get {
			return spawnDamage;
		}
		set {
			spawnDamage = value;
		}
	}

	private BrokenPaddle bPad;

	// Use this for initialization
	void Start () {
		pos = this.gameObject.GetComponent ("Movement") as Movement;

		GameObject wallBottom = GameObject.Find ("wallBottom");
		GameObject wallTop = GameObject.Find ("wallTop");
		puck = playersPuck.GetComponent ("Puck") as Puck;
		hasPuck = true;

		// Center's the boundary lines
		float y = this.transform.localScale.y;
		if (wallBottom != null) {
			// Lowest allowed y: the bottom wall's y plus its y scale plus the paddle's y scale,
			// less .25; maxY is built the same way from the top wall.
			minY = wallBottom.transform.position.y + 
					wallBottom.transform.localScale.y + 
					y -
					.25f;
		}

		if (wallTop != null) {
			maxY = wallTop.transform.position.y - 
					wallTop.transform.localScale.y - 
					y -
					.25f;
		}

		damageCounters = new System.Collections.ArrayList ();

		if (Camera.main != null) {
			cam = Camera.main;
		}

		bPad = this.gameObject.GetComponent("BrokenPaddle") as BrokenPaddle;
	}
	
	// Update controls.
	void Update () {
		if (Input.GetKeyDown (keyUp)) {
			pos.velocity.y = speed;
		}
		
		if (Input.GetKeyDown (keyDown)) {
			pos.velocity.y = -speed;
		}
		
		// Releasing either key stops the paddle, even while the other is still held.
		if (Input.GetKeyUp(keyUp) || Input.GetKeyUp(keyDown)) {
			pos.velocity.y = 0;
		}
		
		// hasPuck is cleared at once so a second press cannot launch again; the angle is the one
		// from the last fixed step.
		if (Input.GetKeyDown (keyLaunch) && hasPuck) {
			hasPuck = false;
			puck.Launch(angle, cursorSide);
		}

		if (StartSpawningDamage) {
			StartSpawningDamage = false;
			// One coroutine at a time: the one a former hit started gives way to this one.
			StopCoroutine("GenerateDamageCounters");
			StartCoroutine("GenerateDamageCounters");

			// With nothing to spawn, the coroutine just started is stopped again.
			if(spawnDamage == 0) {
				StopCoroutine("GenerateDamageCounters");
			}
		}

		if (brokenPaddleLifeSpan != null && brokenPaddleLifeSpan.isDead) {
			Destroy(bPad);
		}
	}

	public void BreakPaddle() {
		// Commence the actual breaking.
		bPad.BreakPaddle ();
	}

	/// <summary>
	/// Checks once per frame and spawns only while damage remains and the last counter has died, so
	/// SpawnDamage 3 gives three counters in turn and 3 health lost.
	/// </summary>
	private IEnumerator GenerateDamageCounters() {
		while(true) {
			if (spawnDamage > 0) {
				if(launchNextDamageCounter) {
					launchNextDamageCounter = false;
					
					spawnDamage--;
					// Viewport coordinates run from 0 to 1 across the screen; the counter is
					// spawned at those values.
					Vector3 start = cam.WorldToViewportPoint(this.gameObject.transform.position);
					GameObject dmg = Instantiate(damageCounter, start, Quaternion.identity) as GameObject;
					DamageCounter dmgC = dmg.GetComponent("DamageCounter") as DamageCounter;
					Movement dmgPos = dmg.GetComponent("Movement") as Movement;
					
					// Each axis moves at 1.5 × .25 = 0.375, upward and away from the cursor's
					// side.
					float speed = 1.5f;
					if (this.cursorSide == Sides.LEFT) {
						dmgPos.velocity = speed * new Vector3(.25f, .25f, 0);
					} else {
						dmgPos.velocity = speed * new Vector3(-.25f, .25f, 0);
					}

					dmgC.timeToLive = 15;
					System.Collections.Generic.KeyValuePair<GameObject, DamageCounter> pair = 
						new System.Collections.Generic.KeyValuePair<UnityEngine.GameObject, DamageCounter>(dmg, dmgC);
					damageCounters.Add(pair);
					dmg.audio.Play ();
					// Waiting 0 seconds still resumes on a later frame, so the loop never blocks a
					// frame.
					yield return new WaitForSeconds(0);
				} else {
					yield return new WaitForSeconds(0);
				}
			} else {
				yield return new WaitForSeconds(0);
			} 
		} // end while
	}
	
	// Determines the angle between the paddle's position and the cursor, and
	// places the cursor into position.
	private Vector3 DetermineCursorAngle () {
		// Example: step 30 gives rate sin 30° = 0.5 and angle -1 + 0.5 × 31 = 14.5°, so the cursor
		// sits 1.8 units out, 14.5° above horizontal.
		float radius = 1.8f;
		
		// Determines rate of choice
		rate = (float) Math.Sin(step * Math.PI / 180);
		
		// Calculates the variable of the angle based on rate and speed of sin(x)
		angle = MIN_ANGLE + ((rate) * (MAX_ANGLE - MIN_ANGLE));
		
		// Three degrees per fixed step, so one rise and fall takes 60 steps; sin stays at 0 or
		// above over this range, so the angle never goes below -1.
		step = (step + 3) % 180;
		
		float newX = this.gameObject.transform.position.x;
		float newY = this.gameObject.transform.position.y; 
		float newZ = this.gameObject.transform.position.z;
		
		if (this.cursorSide == Sides.RIGHT) {
			newX += radius * (float)Math.Cos(angle * Math.PI / 180);
			newY += radius * (float)Math.Sin(angle * Math.PI / 180); 
		} else {
			// For LEFT the x offset is mirrored while y still rises with the angle.
			newX -= radius * (float)Math.Cos(angle * Math.PI / 180);
			newY += radius * (float)Math.Sin(angle * Math.PI / 180); 
		}
		
		return new Vector3(newX, newY, newZ);
	}
	
	/**
	 * Position the puck, if held, just out of the paddle's reach, on the
	 * side given by the cursor side.
	 */
	private void PositionPuckIfHeld() {
		// The puck centre is placed its x scale plus .5 from the paddle centre, toward the cursor
		// side, at the paddle's height.
		if (hasPuck) {
			float spacing = .5f;
			if (this.cursorSide == Sides.LEFT) {
				this.puck.transform.position = new Vector3(
					this.gameObject.transform.position.x - this.puck.transform.localScale.x - spacing,
					this.gameObject.transform.position.y,
					this.gameObject.transform.position.z);
			} else {
				this.puck.transform.position = new Vector3(
					this.gameObject.transform.position.x + this.puck.transform.localScale.x + spacing,
					this.gameObject.transform.position.y,
					this.gameObject.transform.position.z);
			}
		}
	}
	
	void FixedUpdate() {
		pos.UpdatePosition ();
		// Clamped after moving, so the cursor and puck placed next follow the clamped position.
		this.transform.position = new Vector3(this.transform.position.x, 
		                                      Math.Max(Math.Min(maxY, this.transform.position.y), minY),
		                                      this.transform.position.z);
		
		playersCursor.transform.position = DetermineCursorAngle();
		PositionPuckIfHeld();

		// Runs backwards so that removing an entry does not skip the one after it.
		for(int i = damageCounters.Count - 1; i >= 0; i--) {
			System.Collections.Generic.KeyValuePair<GameObject, DamageCounter> pair =
				(System.Collections.Generic.KeyValuePair<GameObject, DamageCounter>) damageCounters[i];
			if(pair.Value.isDead) {
				GameObject.Destroy(pair.Key);
				launchNextDamageCounter = true;
				damageCounters.Remove(pair);
				
				// Health is chosen by object name; under any other name, counters are destroyed
				// without a health loss.
				if(this.gameObject.name == "PaddleP1") {
					MainLogic.P1Health--;
				} else if(this.gameObject.name == "PaddleP2") {
					MainLogic.P2Health--;
				} 
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		// Only this paddle's own puck is caught.
		if (other.gameObject == this.playersPuck) {
			this.audio.Play ();
			hasPuck = true;
			puck.Reset ();
		}
	}
	
	void OnTriggerExit(Collider other) {
	}

	/// <summary>
	/// Stops the paddle but leaves its position as it is.
	/// </summary>
	public void Reset() {
		pos.velocity = new Vector3(0, 0, 0);
	}
}
