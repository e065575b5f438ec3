/*
 * Plays the Game level through Game.Run: StartGame goes from the menu into the level with a chosen
 * saved health, "move" lines put the player onto pickups or the car in front of the player, and
 * "press" and "wait" drive keys and time. The screen text, preferences and live scripts are
 * checked afterwards. The Boss, Joystick and Car helpers look their objects up again on each use,
 * so after a reload they reach the new level's objects.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play {

	static TheBossController Boss => Script<TheBossController> ();
	/// <summary>
	/// Reached through PlayerBase because Find returns null once the joystick object is inactive.
	/// </summary>
	static TouchController Joystick => Script<PlayerBase> ().Joystick;
	static GameObject Car => GameObject.Find ("Car");

	static void Enter () {
		// At z = 3 the car is near enough in front of the player for the enter button to show,
		// while z = 7 is not.
		Game.Run ("move Car 0 0 3");
		Game.Run ("press F");
	}

	[Fact]
	public void TheLevelStartsWithTheSavedGoldAndHealth () {
		Game.Begin ();
		EncryptedPlayerPrefs.SetInt ("goldCount", 5000);
		Game.Run ("Menu.btnPlayerHealth");
		// 5000 gold less the 2000 health upgrade leaves 3000, and the raised health of 125 starts
		// full, so the bar reads 1.
		Assert.Contains ("txtCurrentGold: 3000\nhealth bar: 1\n", Game.Run ("Menu.btnPlayStory"));
		Assert.Equal (125, Boss.health);
	}

	[Fact]
	public void PickupsAddGoldAndHealAHurtPlayer () {
		StartGame ();
		// Player and coin share x = 5, so their boxes overlap and the coin's 1000 gold is
		// collected.
		Assert.Contains ("txtCurrentGold: 1000\n", Game.Run ("move Player 5 0 0"));
		Assert.Null (GameObject.Find ("Coin"));
		Assert.Equal (1000, EncryptedPlayerPrefs.GetInt ("goldCount"));
		Assert.Contains ("sound: coinCollect\n+ 1000 Coins Collected\n", console.ToString ());
		Game.Run ("move Player -5 0 0");
		Assert.NotNull (GameObject.Find ("HealthPack"));
		// Triggers fire only on the first frame of an overlap, so the player steps away before
		// returning to the pack.
		Game.Run ("move Player 0 0 0");
		Boss.TakeDamage (30);
		Assert.Contains ("health bar: 1\n", Game.Run ("move Player -5 0 0"));
		Assert.Equal (100, Boss.health);
		Assert.Null (GameObject.Find ("HealthPack"));
		Assert.Contains ("sound: healthCollect\nNow, You are healthy..\n", console.ToString ());
	}

	[Fact]
	public void DeathHidesTheJoystickThenShowsAnAdAndGameOver () {
		StartGame (125);
		Boss.TakeDamage (75);
		// 125 − 75 leaves 50 health, and 50 / 125 = 0.4.
		Assert.Contains ("health bar: 0.4\n", Game.Run ("wait 0"));
		var boss = Boss;
		boss.TakeDamage (50);
		Assert.True (boss.anim.GetBool ("isDead"));
		Assert.Null (GameObject.Find ("Joystick"));
		boss.TakeDamage (10);
		// 95 frames then 5 more make 2.0 seconds after death, and the ad appears only in the last
		// 0.1 seconds.
		Game.Run ("wait 1.9");
		Assert.DoesNotContain ("interstitial ad shows", console.ToString ());
		Game.Run ("wait 0.1");
		Assert.Contains ("interstitial ad shows", console.ToString ());
		Assert.DoesNotContain ("open: GameOver", Game.Run ("wait 2.9"));
		// 145 + 5 further frames bring the time since death to 5.0 seconds, when the game over
		// screen opens with an empty bar.
		Assert.Contains ("health bar: 0\nopen: GameOver\n", Game.Run ("wait 0.1"));
		Enter ();
		Assert.False (Car.GetComponent<CarDamageController> ().isDriving);
	}

	[Fact]
	public void FEntersTheCarAhead () {
		StartGame ();
		Assert.DoesNotContain ("enter car button", Game.Run ("move Car 0 0 7"));
		Assert.Contains ("enter car button", Game.Run ("move Car 0 0 3"));
		var camera = Script<SimpleRpgCamera> ();
		var screen = Game.Run ("press F");
		Assert.DoesNotContain ("Player at", screen);
		Assert.Contains ("open: Controllers\nCar at (0, 0, 3)\n", screen);
		Assert.Equal (Car.transform, camera.target);
		Assert.Equal (11f, camera.distance);
		Assert.Equal (0f, camera.targetOffset.x);
		Assert.True (Car.GetComponent<RCCCarControllerV2> ().enabled);
		Assert.True (Car.GetComponent<CarDamageController> ().isDriving);
		Assert.False (Joystick.enabled);
	}

	[Fact]
	public void LeavingShowsThePlayerWhereTheCarWent () {
		StartGame ();
		Enter ();
		// This rotation has unit length and turns the car's forward to (0.96, 0, 0.28), so the
		// player, left with yaw only, must face that same way.
		Car.transform.rotation = new Quaternion (0.36f, 0.48f, 0.48f, 0.64f);
		Game.Run ("move Car 10 0 0");
		var screen = Game.Run ("PlayerController.LeaveCar");
		Assert.Contains ("Player at", screen);
		Assert.DoesNotContain ("Controllers", screen);
		Assert.DoesNotContain ("enter car button", screen);
		var player = GameObject.Find ("Player").transform;
		// The player is put 3 units from the car, checked to three decimal places.
		Assert.Equal (3, (player.position - Car.transform.position).magnitude, 3);
		Assert.Equal ((0f, 0f), (player.rotation.x, player.rotation.z));
		Assert.True ((player.forward - new Vector3 (0.96f, 0, 0.28f)).magnitude < 1e-5);
		var camera = Script<SimpleRpgCamera> ();
		Assert.Equal (player, camera.target);
		Assert.Equal (5f, camera.distance);
		Assert.Equal (1.5f, camera.targetOffset.x);
		Assert.False (Car.GetComponent<RCCCarControllerV2> ().enabled);
		Assert.False (Car.GetComponent<CarDamageController> ().isDriving);
		Assert.Contains ("enter car button", Game.Run ("wait 0.1"));
		Assert.True (Joystick.enabled);
	}

	[Fact]
	public void EscapeRestartsTheLevel () {
		StartGame ();
		Game.Run ("move Player 5 0 0");
		Boss.TakeDamage (30);
		// Escape reloads the level, and the extra frame after the load shows it fresh: full bar,
		// the coin back, health 100.
		Assert.Contains ("health bar: 1\n", Game.Run ("press Escape"));
		Assert.NotNull (GameObject.Find ("Coin"));
		Assert.Equal (100, Boss.health);
	}
}
