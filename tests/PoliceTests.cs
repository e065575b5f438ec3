/*
 * Play-mode tests for police vans and their shooters. Each test advances game time and moves
 * objects through Game.Run console commands, then checks the live objects returned by Engine.Live
 * and the text the commands print. Vans and Shooters query the live objects again on every access.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoliceTests : Play {

	static SwatCar[] Vans => Engine.Live<SwatCar> ().ToArray ();
	/// <summary>
	/// Sorting by z puts the shooter at z 12 first and the one at z 18 second.
	/// </summary>
	static SwatWeaponType[] Shooters => Engine.Live<SwatWeaponType> ().OrderBy (s => s.transform.position.z).ToArray ();

	// Both vans, the first unloaded in front of the player: its shooters at 12 and 18 units, facing it.
	static void Unload () {
		StartGame ();
		Game.Run ("wait 21");
		Game.Run ("move SwatCar 0 0 15");
	}

	[Fact]
	public void VansComeOneAtATimeUpToTheMaximum () {
		StartGame ();
		Assert.Empty (Vans);
		// The first van appears exactly at 10 s: there is none at 9.9 s, and the spawn is reported
		// at 10.0 s.
		Game.Run ("wait 9.9");
		Assert.Empty (Vans);
		Assert.Contains ("SwatCar at (", Game.Run ("wait 0.1"));
		var van = Vans.Single ();
		Assert.Equal ("SwatCar", van.gameObject.name);
		Assert.Contains (van.transform.position.x, new[] { -30f, 30f });
		Assert.Equal (GameObject.Find ("CarSpawn"), van.spawner);
		Game.Run ("wait 30");
		Assert.Equal (2, Vans.Length);
	}

	[Fact]
	public void AVanNearThePlayerStopsOnceAndUnloadsItsOwnShooters () {
		StartGame ();
		Game.Run ("wait 21");
		var (first, second) = (Vans [0], Vans [1]);
		// At z 21 the van does not stop, but at z 15 it does, so the stopping range ends between
		// those two distances.
		Game.Run ("move SwatCar 0 0 21");
		Assert.Empty (Shooters);
		Game.Run ("move SwatCar 0 0 15");
		Assert.False (first.GetComponent<RCCCarControllerV2> ().enabled || first.GetComponent<RCCAICarController> ().enabled);
		Assert.True (first.brakeArea.activeSelf && first.brakeArea.transform.parent == first.transform);
		Assert.False (second.brakeArea.activeSelf);
		second.transform.position = new Vector3 (10, 0, 15);
		Game.Run ("move SwatCar 0 0 16");
		Assert.True (second.brakeArea.activeSelf && second.GetComponent<RCCCarControllerV2> ().enabled == false);
		// Compared without regard to order, each van unloads two shooters at its own x, at z 12
		// and z 18.
		Assert.Equal (new[] { "(0, 0, 12)", "(10, 0, 12)", "(0, 0, 18)", "(10, 0, 18)" }.OrderBy (p => p), Shooters.Select (s => s.transform.position.ToString ()).OrderBy (p => p));
	}

	[Fact]
	public void AShooterFiresOneBulletAfterItsDelay () {
		Unload ();
		var shooter = Shooters [0];
		shooter.StartShootingProcess ();
		Game.Run ("wait 0.48");
		shooter.StartShootingProcess ();
		Assert.Empty (Engine.Live<BulletBase> ());
		Game.Run ("wait 0.02");
		var bullet = Engine.Live<BulletBase> ().Single ();
		Game.Run ("wait 0.02");
		Assert.True (bullet.isSwatBullet);
		Assert.Equal (10, bullet.damage);
		Assert.True ((bullet.GetComponent<Rigidbody> ().velocity - new Vector3 (0, 0, -10)).magnitude < 1e-4);
		Assert.Contains ("sound: shot", console.ToString ());
		Game.Run ("wait 1");
		Assert.Single (Engine.Live<BulletBase> ());
	}

	[Fact]
	public void PoliceBulletsHurtOnlyThePlayerUntilTheGameIsOver () {
		Unload ();
		Shooters [1].StartShootingProcess ();
		Assert.Contains ("health bar: 1\n", Game.Run ("wait 1.5"));
		// A single hit of 10 damage lowers the bar from 1 to 0.9.
		Assert.Contains ("health bar: 0.9\n", Game.Run ("wait 1"));
		Assert.Empty (Engine.Live<BulletBase> ());
		Assert.Equal (2, Shooters.Length);
		// Nine more hits take the bar from 0.9 down to 0, which opens GameOver.
		for (int i = 0; i < 9; i++) {
			Shooters [0].StartShootingProcess ();
			Game.Run ("wait 0.5");
		}
		Assert.Contains ("open: GameOver", Game.Run ("wait 7"));
	}
}
