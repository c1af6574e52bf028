using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Winner = GameSettings.GameSettings.Winner;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>Starts the example anew and gives it the commands, as a player types them.</summary>
	static void Play(params string[] commands) {
		Game.Setup();
		foreach (string command in commands) {
			Engine.Command(command);
		}
	}

	/// <summary>From the menu, a left click on Play; the first frame of MainGame has run.</summary>
	static void StartGame(params string[] commands) {
		Play(new[] { "wait 1", "click 0 -1", "wait 2" }.Concat(commands).ToArray());
	}

	static Vector3 At(string name) {
		return GameObject.Find(name).transform.position;
	}

	static string Text(string name) {
		return GameObject.Find(name).guiText.text;
	}

	[Fact]
	public void PlayLoadsMainGameOnALeftClickOnly() {
		Play("wait 1", "click 0 -1 1", "wait 2");
		Assert.Equal("Menu", Engine.level);
		Engine.Command("click 0 -1");
		Engine.Command("wait 2");
		Assert.Equal("MainGame", Engine.level);
	}

	[Fact]
	public void ExitLogsExitingAndQuitsAfterThatFrame() {
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Game.Setup();
		Engine.Play(new StringReader("wait 1\nclick 0 -3\nwait 5\nwait 5"));
		Console.SetOut(stdout);
		Assert.Equal("Exiting" + Environment.NewLine, log.ToString());
		Assert.Equal(2, Engine.frame);
	}

	[Fact]
	public void KeysMoveThePaddleBetweenTheWallsWithItsCursorAndPuck() {
		StartGame("press W", "wait 10", "release W", "wait 10");
		// 10 steps at speed 5, then stopped.
		Assert.Equal(1f, At("PaddleP1").y, 3);

		Engine.Command("press S");
		Engine.Command("wait 200");
		// The bottom wall's top, 4.5, plus the paddle's height, less the margin.
		Assert.Equal(-2.25f, At("PaddleP1").y, 3);
		Assert.Equal(At("PaddleP1") + new Vector3(1, 0, 0), At("PuckP1"));
		Assert.Equal(At("PaddleP2") + new Vector3(-1, 0, 0), At("PuckP2"));

		double min = 90, max = -90;
		for (int i = 0; i < 120; i++) {
			Engine.Command("wait 1");
			Vector3 aim = At("CursorP1") - At("PaddleP1");
			double angle = Math.Atan2(aim.y, aim.x) * 180 / Math.PI;
			min = Math.Min(min, angle);
			max = Math.Max(max, angle);
		}
		Assert.Equal(-1, min, 3);
		Assert.Equal(30, max, 3);
	}

	[Fact]
	public void LaunchFiresThePuckAtTheCursorsAngleTowardTheEnemy() {
		StartGame("wait 9", "press D", "press LeftArrow", "wait 1");
		Vector3 aim1 = At("CursorP1") - At("PaddleP1"), aim2 = At("CursorP2") - At("PaddleP2");
		Vector3 from1 = At("PuckP1"), from2 = At("PuckP2");
		Engine.Command("wait 5");
		Vector3 d1 = At("PuckP1") - from1, d2 = At("PuckP2") - from2;
		Assert.True(d1.x > 0 && d2.x < 0);
		Assert.Equal(aim1.y / aim1.x, d1.y / d1.x, 4);
		Assert.Equal(aim2.y / aim2.x, d2.y / d2.x, 4);
		// Half the inspector's 20 units a second, for 5 steps.
		Assert.Equal(1, Math.Sqrt(d1.x * d1.x + d1.y * d1.y), 3);
	}

	[Fact]
	public void AWallReflectsAndBoostsThePuckAndChargesItsOwner() {
		StartGame("press D", "wait 80");
		GameObject puck = GameObject.Find("PuckP1");
		Vector3 v = puck.GetComponent<Movement>().velocity;
		Assert.True(v.x < 0);
		Assert.Equal(10.5, Math.Sqrt(v.x * v.x + v.y * v.y), 3);
		Assert.Equal("boost1", puck.audio.played.name);
		Assert.Equal("Health: 100/100\nDamage Boost x 1 (6)", Text("StatsP1"));
	}

	[Fact]
	public void OnlyTenBouncesBoostAndChargeAndAFullChargeDealsTwenty() {
		StartGame("press D", "wait 1");
		GameObject puck = GameObject.Find("PuckP1");
		for (int i = 0; i < 11; i++) {
			puck.transform.position = At("wallTop");
			Engine.Command("wait 1");
			puck.transform.position = new Vector3(8, 0, 0);
			Engine.Command("wait 1");
		}
		Vector3 v = puck.GetComponent<Movement>().velocity;
		Assert.Equal(15, Math.Sqrt(v.x * v.x + v.y * v.y), 3);
		Assert.Equal("boost10", puck.audio.played.name);
		Assert.Equal(10, MainLogic.P1Power);

		puck.transform.position = At("PaddleP2");
		Engine.Command("wait 1");
		// The first of the 20 counters is out.
		Assert.Equal(19, GameObject.Find("PaddleP2").GetComponent<Paddle>().SpawnDamage);
	}

	[Fact]
	public void AHitSpawnsCountersOneAtATimeEachTakingOneHealth() {
		StartGame("press D");
		for (int i = 0; i < 100 && GameObject.Find("DamageCounter(Clone)") == null; i++) {
			Engine.Command("wait 1");
		}
		Paddle p2 = GameObject.Find("PaddleP2").GetComponent<Paddle>();
		// No charge deals 5; the first counter is out.
		Assert.Equal(4, p2.SpawnDamage);
		Vector3 from = At("DamageCounter(Clone)");

		Engine.Command("wait 15");
		Vector3 drift = At("DamageCounter(Clone)") - from;
		Assert.Equal(0.1125f, drift.x, 4);
		Assert.Equal(0.1125f, drift.y, 4);
		Assert.StartsWith("Health: 100/100", Text("StatsP2"));

		Engine.Command("wait 1");
		Assert.StartsWith("Health: 99/100", Text("StatsP2"));
		Assert.Single(Engine.objects, g => g.name == "DamageCounter(Clone)");
	}

	[Fact]
	public void APaddleCatchesItsOwnPuckAndMayLaunchAgain() {
		StartGame("press D", "wait 1", "release D", "wait 160");
		Assert.Equal("paddle", GameObject.Find("PaddleP1").audio.played.name);
		Assert.Equal(At("PaddleP1") + new Vector3(1, 0, 0), At("PuckP1"));
		Assert.EndsWith("Damage Boost x 0 (5)", Text("StatsP1"));

		Engine.Command("press D");
		Engine.Command("wait 5");
		Assert.True(At("PuckP1").x > At("PaddleP1").x + 1);
	}

	[Fact]
	public void TheHudDrawsBarsSizedByHealthAndPowerInOppositeDirections() {
		StartGame();
		MainLogic.P1Health = 75;
		MainLogic.P2Health = 75;
		MainLogic.P1Power = 5;
		MainLogic.P2Power = 5;
		Engine.Command("wait 1");
		Assert.Equal(new[] { "border", "damage", "health", "border", "damage", "health", "power", "power" },
			Engine.quads.Select(q => q.material.name));
		Assert.Equal("Health: 75/100\nDamage Boost x 5 (12)", Text("StatsP1"));

		// Each bar is 9.6 wide: health 75 fills 7.2 and power 5 fills 4.8. P1's health keeps to the
		// right of its bar and P2's to the left; the power bars the other way round.
		float left1 = Left(Engine.quads[1]), left2 = Left(Engine.quads[4]);
		Assert.Equal(left1 + 2.4f, Left(Engine.quads[2]), 3);
		Assert.Equal(left2 + 7.2f, Right(Engine.quads[5]), 3);
		Assert.Equal(left1 + 4.8f, Right(Engine.quads[6]), 3);
		Assert.Equal(left2 + 4.8f, Left(Engine.quads[7]), 3);
	}

	static float Left(Quad q) {
		return q.corners.Min(c => c.x);
	}

	static float Right(Quad q) {
		return q.corners.Max(c => c.x);
	}

	[Fact]
	public void ZeroHealthBreaksThatPaddleAndLoadsGameOver100StepsLater() {
		StartGame();
		AudioSource sound = GameObject.Find("PaddleP2").audio;
		MainLogic.P2Health = 0;
		Engine.Command("wait 1");
		Assert.Null(GameObject.Find("P2"));
		Assert.NotNull(GameObject.Find("P1"));
		Assert.Equal("paddle", sound.played.name);
		Assert.Equal(Winner.P1, GameSettings.GameSettings.winner);

		GameObject left = GameObject.Find("BrokenPaddle(Clone)P2/PaddleLeft");
		GameObject right = GameObject.Find("BrokenPaddle(Clone)P2/PaddleRight");
		Assert.Equal("brokenLeft", left.renderer.material.name);
		Assert.Equal("brokenRight", right.renderer.material.name);
		Assert.Equal(15 - .125f, left.transform.position.x, 3);

		Engine.Command("wait 100");
		Assert.Equal(15 - .125f - 80, left.transform.position.x, 3);
		Assert.Equal(15 + .125f + 80, right.transform.position.x, 3);
		Assert.Equal("MainGame", Engine.level);
		Engine.Command("wait 1");
		Assert.Equal("GameOver", Engine.level);
	}

	[Fact]
	public void BothReachingZeroTogetherIsADraw() {
		StartGame();
		GameSettings.GameSettings.winner = Winner.P1;
		MainLogic.P1Health = 0;
		MainLogic.P2Health = 0;
		Engine.Command("wait 1");
		Assert.Equal(Winner.DRAW, GameSettings.GameSettings.winner);
		Assert.NotNull(GameObject.Find("BrokenPaddle(Clone)P1"));
		Assert.NotNull(GameObject.Find("BrokenPaddle(Clone)P2"));

		Engine.Command("wait 101");
		Assert.Equal("draw", GameObject.Find("Winner").renderer.material.name);
		Assert.Equal("drawGame", GameObject.Find("Banner").guiTexture.texture.name);
	}

	[Fact]
	public void GameOverShowsTheWinnerAndPlaysAgain() {
		StartGame();
		MainLogic.P1Health = 0;
		Engine.Command("wait 102");
		Assert.Equal("p2Wins", GameObject.Find("Winner").renderer.material.name);
		Assert.Equal("gameOver", GameObject.Find("Banner").guiTexture.texture.name);

		Engine.Command("click 0 -1");
		Engine.Command("wait 2");
		Assert.Equal("Health: 100/100\nDamage Boost x 0 (5)", Text("StatsP1"));
	}

	[Fact]
	public void BarsClampHealthAndPowerIntoTheirLimits() {
		HealthBar health = new HealthBar();
		health.Health = 120;
		Assert.Equal(100, health.Health);
		health.Health = -5;
		Assert.Equal(0, health.Health);

		PowerBar power = new PowerBar();
		power.PowerLevel = 15;
		Assert.Equal(10, power.PowerLevel);
		power.PowerLevel = -3;
		Assert.Equal(0, power.PowerLevel);
	}
}
