// The host's part, which the editor's scenes and prefabs would hold: it registers the prefabs and
// the levels with the engine's stand-in, loads the first level and plays it from the commands on
// standard input. Materials, textures and clips are blank placeholders known by name.
using System;
using UnityEngine;

public static class Game {
	static void Main() {
		Setup();
		Engine.Play(Console.In);
	}

	public static void Setup() {
		GameObject counter = new GameObject("DamageCounter");
		counter.AddComponent<GUIText>().text = "-1";
		counter.AddComponent<Movement>();
		counter.AddComponent<DamageCounter>();
		counter.AddComponent<AudioSource>().clip = Asset<AudioClip>("damage");

		GameObject broken = new GameObject("BrokenPaddle");
		broken.AddComponent<LifeSpan>();
		Half(broken, "PaddleLeft", -1);
		Half(broken, "PaddleRight", 1);
		Resources.assets["BrokenPaddle"] = broken;

		Engine.levels["Menu"] = Buttons;
		Engine.levels["MainGame"] = () => {
			GameObject cam = new GameObject("Main Camera");
			cam.transform.position = new Vector3(8, 0, -10);
			cam.AddComponent<Camera>().orthographicSize = 6;
			MainLogic logic = cam.AddComponent<MainLogic>();
			logic.matBorder = Asset<Material>("border");
			logic.matDamage = Asset<Material>("damage");
			logic.matHealth = Asset<Material>("health");
			logic.matPower = Asset<Material>("power");
			cam.AddComponent<LifeSpan>();

			Box("wallTop", 8, 5, 20, 1, null).AddComponent<Collider>();
			Box("wallBottom", 8, -5, 20, 1, null).AddComponent<Collider>();
			Box("wallLeft", -1, 0, 1, 11, null).AddComponent<Collider>();
			Box("wallRight", 17, 0, 1, 11, null).AddComponent<Collider>();

			Player("P1", 1, Paddle.Sides.RIGHT, KeyCode.W, KeyCode.S, KeyCode.D, "PaddleP2", counter, .05f);
			Player("P2", 15, Paddle.Sides.LEFT, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, "PaddleP1", counter, .75f);
		};
		Engine.levels["GameOver"] = () => {
			GameObject winner = Box("Winner", 0, 2, 4, 2, null);
			winner.AddComponent<Renderer>();
			SelectWinner select = winner.AddComponent<SelectWinner>();
			select.p1 = Asset<Material>("p1Wins");
			select.p2 = Asset<Material>("p2Wins");
			select.draw = Asset<Material>("draw");

			GameObject banner = Box("Banner", .5f, .8f, 1, 1, null);
			banner.AddComponent<GUITexture>();
			SwapGUITextures swap = banner.AddComponent<SwapGUITextures>();
			swap.defaultTexture = Asset<Texture>("gameOver");
			swap.swapTexture = Asset<Texture>("drawGame");
			Buttons();
		};
		Engine.Start("Menu");
	}

	/// <summary>The Play button at (0, -1) and the Exit button at (0, -3), each 4 by 1.</summary>
	static void Buttons() {
		GameObject play = Box("Play", 0, -1, 4, 1, null);
		play.AddComponent<Collider>();
		play.AddComponent<PlayButton>();
		GameObject exit = Box("Exit", 0, -3, 4, 1, null);
		exit.AddComponent<Collider>();
		exit.AddComponent<ExitButton>();
	}

	/// <summary>A parent object holding the paddle, its cursor and its puck; and the player's Stats.</summary>
	static void Player(string player, float x, Paddle.Sides side, KeyCode up, KeyCode down, KeyCode launch, string enemy, GameObject counter, float statsX) {
		Transform parent = new GameObject(player).transform;
		GameObject paddle = Box("Paddle" + player, x, 0, .5f, 2, parent);
		GameObject cursor = Box("Cursor" + player, x, 0, .3f, .3f, parent);
		GameObject puck = Box("Puck" + player, x, 0, .5f, .5f, parent);

		puck.AddComponent<Movement>();
		Puck p = puck.AddComponent<Puck>();
		p.owner = paddle.name;
		p.enemy = enemy;
		for (int i = 0; i < p.boosts.Length; i++) {
			p.boosts[i] = Asset<AudioClip>("boost" + (i + 1));
		}
		puck.AddComponent<AudioSource>();
		puck.AddComponent<Collider>();

		paddle.AddComponent<Movement>();
		Paddle pad = paddle.AddComponent<Paddle>();
		pad.keyUp = up;
		pad.keyDown = down;
		pad.keyLaunch = launch;
		pad.speed = 5;
		pad.cursorSide = side;
		pad.playersPuck = puck;
		pad.playersCursor = cursor;
		pad.damageCounter = counter;
		BrokenPaddle broken = paddle.AddComponent<BrokenPaddle>();
		broken.matBrokenLeftSide = Asset<Material>("brokenLeft");
		broken.matBrokenRightSide = Asset<Material>("brokenRight");
		paddle.AddComponent<AudioSource>().clip = Asset<AudioClip>("paddle");
		paddle.AddComponent<Collider>();

		GameObject stats = Box("Stats" + player, statsX, .95f, 1, 1, null);
		stats.AddComponent<GUIText>();
		stats.AddComponent<Stats>().paddle = paddle.name;
	}

	/// <summary>A half of the broken paddle, flying to its own side.</summary>
	static void Half(GameObject broken, string name, float side) {
		GameObject half = Box(name, side * .125f, 0, .25f, 2, broken.transform);
		half.AddComponent<Renderer>().material = Asset<Material>("paddle");
		half.AddComponent<Movement>();
		half.AddComponent<BreakScript>().flyXVelocity = side;
	}

	static GameObject Box(string name, float x, float y, float width, float height, Transform parent) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(width, height, 1);
		if (parent != null) {
			g.transform.parent = parent;
		}
		return g;
	}

	static T Asset<T>(string name) where T : UnityEngine.Object, new() {
		return new T { name = name };
	}
}
