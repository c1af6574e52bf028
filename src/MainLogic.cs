/*
 * Runs a match. Start measures the play area from the walls, then builds and places a health bar
 * and a power bar for each player, and finds both paddles. Paddles lower health through the static
 * P1Health and P2Health. When either reaches 0, Update breaks the losing paddle or paddles,
 * records the winner in GameSettings and starts a 100-step LifeSpan timer; when that timer dies,
 * the GameOver scene loads. OnPostRender draws the bars; Unity only calls it on a camera's object.
 */
using UnityEngine;

public class MainLogic : MonoBehaviour {

	// Display Materials
	public Material matBorder;
	public Material matDamage;
	public Material matHealth;
	public Material matPower;
	/// <summary>
	/// Static, so other scripts reach the bars through the properties below without a reference to
	/// this object; assigned only in Start.
	/// </summary>
	private static HealthBar p1HealthBar;
	private static PowerBar p1PowerBar;
	private static HealthBar p2HealthBar;
	private static PowerBar p2PowerBar;

	// Play Space Boundaries
	private float left;
	private float right;
	private float top;

	// Damage
	public static bool isGameOver = false;

	/// <summary>
	/// LifeSpan on this same object, held inactive until game over and then used as a delay before
	/// the scene change.
	/// </summary>
	private LifeSpan gameOverTimer;

	public static HealthBar P1HealthBar {
		get {
			return p1HealthBar;
		}
	}

	public static HealthBar P2HealthBar {
		get {
			return p2HealthBar;
		}
	}

	public static PowerBar P1PowerBar {
		get {
			return p1PowerBar;
		}
	}

	public static PowerBar P2PowerBar {
		get {
			return p2PowerBar;
		}
	}

	/// <summary>
	/// Writes go through HealthBar.Health, which clamps to MinHealth..MaxHealth, so a decrement at
	/// 0 leaves 0.
	/// </summary>
	public static int P1Health {
		get {
			return p1HealthBar.Health;
		}
		set {
			p1HealthBar.Health = value;
		}
	}

	public static int P2Health {
		get {
			return p2HealthBar.Health;
		}
		set {
			p2HealthBar.Health = value;
		}
	}

	public static int P1Power {
		get {
			return p1PowerBar.PowerLevel;
		}
		set {
			p1PowerBar.PowerLevel = value;
		}
	}

	public static int P2Power {
		get {
			return p2PowerBar.PowerLevel;
		}
		set {
			p2PowerBar.PowerLevel = value;
		}
	}

	private GameObject paddleP1;
	private GameObject paddleP2;
	private Paddle p1;
	private Paddle p2;
	/// <summary>
	/// Lets the end-of-match check fire once; after it turns false the paddles are never broken
	/// again.
	/// </summary>
	private bool isGameInProgress = true;

	void Start () {
		gameOverTimer = this.gameObject.GetComponent("LifeSpan") as LifeSpan;
		gameOverTimer.isActive = false;

		// Determine min and max of gameplay space.
		GameObject wallTop = GameObject.Find ("wallTop");
		GameObject wallLeft = GameObject.Find ("wallLeft");
		GameObject wallRight = GameObject.Find ("wallRight");

		if (wallTop != null) {
			// The wall's y plus the difference of its z and y scales, less .05; the bars are hung
			// 0.1 below this.
			top = wallTop.transform.position.y + (wallTop.transform.localScale.z - wallTop.transform.localScale.y) - .05f;
		}

		if (wallRight != null) {
			// Inner faces of the side walls: each wall's centre moved inward by its x scale.
			right = wallRight.transform.position.x - wallRight.transform.localScale.x;
		}

		if (wallLeft != null) {
			left = wallLeft.transform.position.x + wallLeft.transform.localScale.x;
		}

		p1HealthBar = new HealthBar();
		p2HealthBar = new HealthBar();
		p2HealthBar.DamageDirection = HealthBar.Direction.RIGHT_TO_LEFT;

		// Positions health bar at each player's "goal"
		float middle = (left + right) / 2;
		float leftpos = middle - .5f * middle; 
		float spacing = .1f;
		p1HealthBar.Position = new Vector3(leftpos - spacing - p1HealthBar.Width / 2, top - 0.1f, 0);
		// Draw treats Width as a half-length, so after halving to 4.8 the bar spans -8.7 to 0.9;
		// the centre above used the full default width.
		p1HealthBar.Width /= 2;

		leftpos = middle + .5f * middle;
		// Mirrors P1: with the same numbers leftpos is 3, the centre is 7.9 and the bar spans 3.1
		// to 12.7.
		p2HealthBar.Position = new Vector3(leftpos + spacing + p2HealthBar.Width / 2, top - 0.1f, 0);
		p2HealthBar.Width /= 2;

		p1PowerBar = new PowerBar();
		p1PowerBar.HasBorder = false;
		p1PowerBar.DamageDirection = PowerBar.Direction.RIGHT_TO_LEFT;
		p1PowerBar.Width = p1HealthBar.Width;
		p1PowerBar.Height = p1HealthBar.Height / 2 - .05f;
		// The power bar has the health bar's width and sits 0.3 below it, drawing from the
		// opposite side.
		p1PowerBar.Position = new Vector3(p1HealthBar.Position.x, p1HealthBar.Position.y - .3f, p1HealthBar.Position.z);

		p2PowerBar = new PowerBar();
		p2PowerBar.HasBorder = false;
		p2PowerBar.DamageDirection = PowerBar.Direction.LEFT_TO_RIGHT;
		p2PowerBar.Width = p2HealthBar.Width;
		p2PowerBar.Height = p2HealthBar.Height / 2 - .05f;
		p2PowerBar.Position = new Vector3(p2HealthBar.Position.x, p2HealthBar.Position.y - .3f, p2HealthBar.Position.z);

		// Need to access these paddles, to tell them it's game over
		paddleP1 = GameObject.Find("PaddleP1");
		paddleP2 = GameObject.Find ("PaddleP2");

		if (paddleP1 != null) {
			p1 = paddleP1.GetComponent("Paddle") as Paddle;
		}
		
		if (paddleP2 != null) {
			p2 = paddleP2.GetComponent("Paddle") as Paddle;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isGameInProgress) {
			// Both at 0 is tested first, so a double knockout in one frame counts as a draw and
			// not a win.
			if (P1Health == 0 && P2Health == 0) {
				isGameOver = true;
				isGameInProgress = false;
				p1.BreakPaddle();
				p2.BreakPaddle();
				paddleP1.transform.parent.gameObject.SetActive(false);
				paddleP2.transform.parent.gameObject.SetActive(false);
			} else if (P2Health == 0) {
				isGameOver = true;
				isGameInProgress = false;
				p2.BreakPaddle();
				paddleP2.transform.parent.gameObject.SetActive(false);
			} else if (P1Health == 0) {
				isGameOver = true;
				isGameInProgress = false;
				p1.BreakPaddle();
				paddleP1.transform.parent.gameObject.SetActive(false);
			}
		}

		// Set in the branch above and cleared in the same frame; only P1 at 0 means P2 wins,
		// otherwise P1 wins.
		if (isGameOver) {
			isGameOver = false;
			
			if (P1Health == 0 && P2Health == 0) {
				GameSettings.GameSettings.winner = GameSettings.GameSettings.Winner.DRAW;
			} else if (P1Health == 0) {
				GameSettings.GameSettings.winner = GameSettings.GameSettings.Winner.P2;
			} else {
				GameSettings.GameSettings.winner = GameSettings.GameSettings.Winner.P1;
			}

			// Gives 100 fixed steps before isDead, counted by LifeSpan.FixedUpdate now that it is
			// active.
			gameOverTimer.Respawn(100);
			gameOverTimer.isActive = true;
		}

		if (gameOverTimer.isDead) {
			Application.LoadLevel ("GameOver");
		}
	}

	/*
	 * Draws the health bar and power bar.
	 */
	void OnPostRender() {
		// A missing material reads as false: health bars need three materials, and a missing
		// matPower skips only the power bars.
		if (!matBorder || !matDamage || !matHealth)
			return;

		p1HealthBar.Draw (matBorder, matDamage, matHealth);
		p2HealthBar.Draw (matBorder, matDamage, matHealth);

		if (!matPower)
			return;

		p1PowerBar.Draw (matPower);
		p2PowerBar.Draw (matPower);
	}
}
