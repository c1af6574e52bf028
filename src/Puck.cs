/*
 * Moves a puck through a Movement component and reacts to trigger contacts. Start caches the four
 * walls and the enemy paddle by object name, and Launch turns an angle into a velocity and a
 * per-axis speed boost. Each wall hit reflects the matching velocity component, counts the bounce,
 * adds the boost for the first ten bounces, plays a clip chosen by the count, and publishes the
 * count as the owner's power in MainLogic. Hitting the enemy paddle reflects the puck and adds
 * damage to that paddle, scaled by the bounce count. Reset clears the motion and the owner's
 * power.
 */
using UnityEngine;
using System;

public class Puck : MonoBehaviour
{
	public float speed = 20.0f;
	public string owner;	// Who created this puck.
	public string enemy;	// Whom to hit for points.
	private Movement pos;
	private int bounceCount;
	private GameObject[] walls;		// [bottom, left, top, right].	
	
	/// <summary>
	/// Added to each velocity component, away from zero, on every bounce up to the tenth; each is
	/// 5% of the launch velocity on its axis.
	/// </summary>
	private float boostX;
	private float boostY;

	/// <summary>
	/// Damage grows linearly from minDamage at 0 bounces to maxDamage at 10 or more.
	/// </summary>
	private int maxDamage = 20;
	private int minDamage = 5;
	
	private Paddle paddleScript;
	private Paddle enemyPaddleScript;
	
	/// <summary>
	/// Entries 0–9 are played for bounces 1–10, and the last entry for any later bounce.
	/// </summary>
	public AudioClip[] boosts = new AudioClip[10];

	void Start () 
	{
		pos = gameObject.GetComponent<Movement>();
		bounceCount = 0;
		// Halves the speed set in the Inspector once at startup, so Launch uses half of it.
		speed *= 0.5f;
		
		walls = new GameObject[4];
		walls[0] = GameObject.Find ("wallBottom");
		walls[1] = GameObject.Find ("wallLeft");
		walls[2] = GameObject.Find ("wallTop");
		walls[3] = GameObject.Find ("wallRight");

		// The enemy paddle is found by the name in enemy, which must also match the paddle
		// object's name for the paddle branch of OnTriggerEnter.
		GameObject enemyObj = GameObject.Find(enemy);
		if (enemyObj == null) {
			Debug.LogError("ENEMY PADDLE ERROR: " + enemy + " couldn't be found!");
		}
		enemyPaddleScript = enemyObj.GetComponent<Paddle>();

		audio.clip = boosts[0];
	}
	
	void Update () 
	{
		
	}
	
	public void Launch (float angle, Paddle.Sides side) 
	{
		// The angle is in degrees. Example: 30° at speed 10 gives velocity (8.66, 5.0), so boostX
		// is 0.433 and boostY is 0.25.
		pos.velocity.x = (float)(Math.Cos(angle * Math.PI / 180) * speed);
		pos.velocity.y = (float)(Math.Sin(angle * Math.PI / 180) * speed);
		
		boostX = Math.Abs(pos.velocity.x * 0.05f);
		boostY = Math.Abs(pos.velocity.y * 0.05f);
		

		// A LEFT side mirrors the launch horizontally; the boosts are unaffected because they were
		// taken as absolute values.
		if (side == Paddle.Sides.LEFT)
		{
			pos.velocity.x *= -1;
		}
		
		bounceCount = 0;
	}
	
	/// <summary>
	/// Stops the puck and clears its bounce progress; the power of the owner matched by name drops
	/// to 0 in MainLogic.
	/// </summary>
	public void Reset ()
	{
		bounceCount = 0;
		boostX = 0;
		boostY = 0;
		pos.velocity = new Vector3();
		
		if (owner == "PaddleP1")
		{
			MainLogic.P1Power = 0;
		}
		else if (owner == "PaddleP2")
		{
			MainLogic.P2Power = 0;
		}
	}

	void OnTriggerEnter(Collider other)
	{
			// hit a wall
			if (other.gameObject == walls[0].gameObject || other.gameObject == walls[2].gameObject) // top or bottom
			{
					// A top or bottom wall reverses only the vertical component.
					pos.velocity.y *= -1;
				
				bounceCount++;
				if (bounceCount <= 10) 
				{			
					// Applied after the reflection, each boost follows the new sign, so it always
					// increases speed. A component of exactly 0 counts as positive.
					pos.velocity.x += (pos.velocity.x >= 0) ? boostX : -boostX;
					pos.velocity.y += (pos.velocity.y >= 0) ? boostY : -boostY;
					
					// bounceCount is 1..10 here, so this picks boosts[0] through boosts[9].
					audio.clip = boosts[bounceCount - 1];
					audio.Play();
				}
				else
				{
					audio.clip = boosts[boosts.Length - 1];
					audio.Play();	
				}

				// The power shown is the bounce count capped at 10.
				int powerBarCount = Math.Max(Math.Min(bounceCount, 10), 0);
				if (owner == "PaddleP1")
				{
					MainLogic.P1Power = powerBarCount;
				}
				else if (owner == "PaddleP2")
				{
					MainLogic.P2Power = powerBarCount;
				}
			}
			else if (other.gameObject == walls[1].gameObject || other.gameObject == walls[3].gameObject) // left or right
			{
					// A left or right wall reverses only the horizontal component; the rest of
					// this branch matches the top and bottom case.
					pos.velocity.x *= -1;
				
				bounceCount++;	
				if (bounceCount <= 10) 
				{						
					pos.velocity.x += (pos.velocity.x >= 0) ? boostX : -boostX;
					pos.velocity.y += (pos.velocity.y >= 0) ? boostY : -boostY;
					
					audio.clip = boosts[bounceCount - 1];
					audio.Play();
				}
				else
				{
					audio.clip = boosts[boosts.Length - 1];
					audio.Play();	
				}
					
				int powerBarCount = Math.Max(Math.Min(bounceCount, 10), 0);
				if (owner == "PaddleP1")
				{
					MainLogic.P1Power = powerBarCount;
				}
				else if (owner == "PaddleP2")
				{
					MainLogic.P2Power = powerBarCount;
				}
			}
			// hit a paddle
			else if (other.gameObject.name == enemy)
			{
					// Puck and paddle bounds use the y position with localScale.z as the vertical
					// half-size and localScale.x as the horizontal half-size. When the puck lies
					// wholly to one side horizontally, x is reversed; when it lies wholly above or
					// below, y is reversed.
					float otherMinZ = other.gameObject.transform.position.y - other.gameObject.transform.localScale.z;
					float otherMaxZ = other.gameObject.transform.position.y + other.gameObject.transform.localScale.z;	
					float otherMinX = other.gameObject.transform.position.x - other.gameObject.transform.localScale.x;
					float otherMaxX = other.gameObject.transform.position.x + other.gameObject.transform.localScale.x;
					
					float minZ = gameObject.transform.position.y - gameObject.transform.localScale.z;
					float maxZ = gameObject.transform.position.y + gameObject.transform.localScale.z;	
					float minX = gameObject.transform.position.x - gameObject.transform.localScale.x;
					float maxX = gameObject.transform.position.x + gameObject.transform.localScale.x;
					
					if (maxX <= otherMinX || minX >= otherMaxX)
					{
						pos.velocity.x *= -1;
					}
					
					if (maxZ <= otherMinZ || minZ >= otherMaxZ)
					{
						pos.velocity.y *= -1;	
					}
				
				int powerBarCount = Math.Max(Math.Min(bounceCount, 10), 0);
				// Example: 4 bounces gives 5 + 0.4 × 15 = 11 damage. bounceCount is not reset
				// here, so later hits keep the boosted value.
				int damage = (int)(minDamage + (powerBarCount / 10.0f * (maxDamage - minDamage)));
				// Adds to the amount already pending on the enemy paddle and then raises its flag.
				enemyPaddleScript.SpawnDamage += damage;
				enemyPaddleScript.StartSpawningDamage = true;
		}
	}
	
	void FixedUpdate()
	{
		// Advances the puck once per physics step through Movement.
		pos.UpdatePosition();
	}
}
