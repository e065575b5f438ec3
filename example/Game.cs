// Unity's part: builds the two levels in code (art and sounds are blank placeholders), loads the menu
// and steps the frame loop on commands typed one a line.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game {
	/// <summary>
	/// Seconds of game time per Engine.Step, so one second of "wait" is 1 / 0.02 = 50 frames.
	/// </summary>
	public const float Frame = 0.02f;
	/// <summary>
	/// Returned for any line Run does not recognise; no frame is stepped then.
	/// </summary>
	const string Usage = "usage: OBJECT.method | press KEY | wait SECONDS | move OBJECT X Y Z\n";

	public static void Main () {
		Console.Write (Begin ());
		// Reads commands until end of input, and each reply is the screen after that command's
		// frames.
		for (string line; (line = Console.ReadLine ()) != null;) Console.Write (Run (line));
	}

	public static string Begin () {
		// Both levels must be registered before any load, because Engine.LoadLevel and a script's
		// Application.LoadLevel look them up by these names.
		Engine.levels ["Menu"] = Menu;
		Engine.levels ["Game"] = Level;
		// Loading clears the world, so calling Begin again, as the tests do, starts over from a
		// fresh menu while saved preferences stay.
		Engine.LoadLevel ("Menu");
		// "wait 0" steps one frame, which runs the menu scripts' Start before the screen is read.
		return Run ("wait 0");
	}

	public static string Run (string line) {
		line = line.Trim ();
		// Splitting drops repeated spaces, so "wait  2" still gives two words; the dot is looked
		// for in the whole line, and only its last one splits object from method.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int dot = line.LastIndexOf ('.');
		// The key stays pressed for exactly one frame: the Step below sees it, and Engine.Step
		// empties the set at the end of that frame.
		if (w.Length == 2 && w [0] == "press" && Enum.TryParse (w [1], out KeyCode key)) Engine.keys.Add (key);
		else if (w.Length == 2 && w [0] == "wait" && float.TryParse (w [1], out float s)) {
			// The loop runs round(s / Frame) − 1 frames and the Step below adds one, e.g. "wait
			// 1.9" gives 94 + 1 = 95 frames; "wait 0" or any wait under half a frame still steps
			// once.
			for (int i = 1; i < Math.Round (s / Frame); i++) Step ();
		} else if (w.Length == 5 && w [0] == "move" && GameObject.Find (w [1]) is GameObject o
			&& float.TryParse (w [2], out float x) && float.TryParse (w [3], out float y) && float.TryParse (w [4], out float z))
			o.transform.position = new Vector3 (x, y, z);
		else if (w.Length == 1 && dot > 0 && GameObject.Find (line.Substring (0, dot)) is GameObject g
			&& Call (g, line.Substring (dot + 1))) {
		} else return Usage;
		// Every accepted command ends with one more frame, so a moved object's triggers, a pressed
		// key or a called button take effect before Show reads the screen.
		Step ();
		return Show ();
	}

	static void Step () {
		// When that frame loaded a level, a second frame runs so the new level's scripts have had
		// Start before the screen is read.
		if (Engine.Step (Frame)) Engine.Step (Frame);
	}

	// As a UI button does: the public method of that name on one of the object's scripts.
	static bool Call (GameObject g, string method) {
		// Only scripts on active objects are searched, enabled or not; the first one with a public
		// parameterless instance method of that name is called.
		foreach (var b in Engine.Live<MonoBehaviour> ().Where (b => b.gameObject == g)) {
			var m = b.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
			if (m == null) continue;
			// An exception inside the method is printed and still counts as a call, so Run steps a
			// frame and shows the screen rather than the usage text.
			try { m.Invoke (b, null); } catch (TargetInvocationException e) { Console.WriteLine (e.InnerException); }
			return true;
		}
		// No script had the method, which makes Run return the usage text.
		return false;
	}

	/// <summary>What the screen would show.</summary>
	public static string Show () {
		var s = new StringBuilder ();
		// Only objects active in the hierarchy appear, so labels under a closed panel are left
		// out.
		foreach (var l in Engine.Live<UILabel> ()) s.AppendLine (l.gameObject.name + ": " + l.text);
		foreach (var r in Engine.Live<MeshRenderer> ()) s.AppendLine (r.gameObject.name + ": " + r.material?.name);
		// The bar's x scale is printed as is; the tests expect 0.4 after 125 health falls to 50.
		if (GameObject.Find ("HealthBar") is GameObject bar) s.AppendLine ("health bar: " + bar.transform.localScale.x);
		var joystick = GameObject.Find ("Joystick")?.GetComponent<TouchController> ();
		// Zone 1 starts with disableGui set in Level, so the button shows only once a script
		// clears that flag while the joystick object is active and its script enabled.
		if (joystick != null && joystick.enabled && !joystick.touchZones [1].disableGui) s.AppendLine ("enter car button");
		// Find skips inactive objects, so each name printed is a panel that is currently shown.
		foreach (var n in new[] { "uiBossUpgrade", "uiCarUpgrade", "uiQuality", "Controllers", "GameOver" })
			if (GameObject.Find (n) != null) s.AppendLine ("open: " + n);
		// The player comes first, then every live car and police van; a null from Find, as while
		// the player is hidden, is skipped.
		foreach (var o in new[] { GameObject.Find ("Player") }.Concat (Engine.Live<CarDamageController> ().Concat<Component> (Engine.Live<SwatCar> ()).Select (c => c.gameObject)))
			if (o != null) s.AppendLine (o.name + " at " + o.transform.position);
		return s.ToString ();
	}

	/// <summary>
	/// The parent is set before the local position so x, y and z are relative to it; the
	/// constructor already puts the object in the world, and it is deactivated last if asked.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true) {
		var g = new GameObject (name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, z);
		g.SetActive (active);
		return g;
	}

	static T Add<T> (GameObject g, Vector3? size = null) where T : Component, new() {
		// A size adds a Collider box of that size to the same object ahead of the component.
		if (size != null) g.AddComponent<Collider> ().size = size.Value;
		return g.AddComponent<T> ();
	}

	// As Unity's serializer fills a script's private [SerializeField] fields.
	static void Set (object script, string field, object value) {
		// The name must match a non-public instance field that GetField finds on the script's own
		// type.
		script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (script, value);
	}

	static void Menu () {
		var m = Add<MenuButtons> (Make ("Menu"));
		m.uiBossUpgrade = Make ("uiBossUpgrade", active: false);
		m.uiCarUpgrade = Make ("uiCarUpgrade", active: false);
		m.uiQuality = Make ("uiQuality", active: false);
		// Each public UILabel field of MenuButtons gets an object named after it; names with
		// Player, Car or Graphic, checked in that order, go under the boss, car or quality panel,
		// the rest at the root, so those labels show only while their panel is open.
		foreach (var f in typeof(MenuButtons).GetFields ().Where (f => f.FieldType == typeof(UILabel)))
			f.SetValue (m, Add<UILabel> (Make (f.Name, (f.Name.Contains ("Player") ? m.uiBossUpgrade
				: f.Name.Contains ("Car") ? m.uiCarUpgrade : f.Name.Contains ("Graphic") ? m.uiQuality : null)?.transform)));
		// Four materials, carColor0 to carColor3, the range the colour buttons stay within in the
		// tests.
		m.carColors = Enumerable.Range (0, 4).Select (i => new Material { name = "carColor" + i }).ToArray ();
		m.carMesh = Add<MeshRenderer> (Make ("CarModel"));
	}

	static void Level () {
		var player = Make ("Player");
		player.tag = "Player";
		// The player carries a 1 × 2 × 1 box, which the coin and health pack meet as triggers.
		var boss = Add<TheBossController> (player, new Vector3 (1, 2, 1));
		Add<Animator> (player);
		Add<AudioSource> (player);
		boss.coinCollect = new AudioClip { name = "coinCollect" };
		boss.healthCollect = new AudioClip { name = "healthCollect" };
		boss.healthBar = Make ("HealthBar");
		boss.gameOverScreen = Make ("GameOver", active: false);
		Add<UILabel> (Make ("txtCurrentGold"));
		Add<HUDText> (Make ("goldHudText"));
		// The driving controls start hidden under their root; Show reports "open: Controllers"
		// once they are active.
		Make ("Controllers", Make ("RCCNGUI Root").transform, active: false);

		var camera = Add<SimpleRpgCamera> (Make ("Camera"));
		camera.target = player.transform;
		camera.distance = 5f;
		camera.targetOffset.x = 1.5f;
		var controller = Make ("PlayerController");
		var pc = Add<PlayerController> (controller);
		pc.player = player;
		pc.cameraSPC = camera;
		var joystick = Add<TouchController> (Make ("Joystick"));
		// Zone 1 starts with its GUI hidden, the flag Show ties to the enter car button.
		joystick.touchZones = new[] { new TouchZone (), new TouchZone { disableGui = true } };
		Add<PlayerBase> (controller).Joystick = joystick;
		Add<DetectObjects> (controller);

		var car = Make ("Car", null, 10, 0, 0);
		// With its controller off the car runs neither Start nor Update, since Engine.Step only
		// steps enabled scripts.
		Add<RCCCarControllerV2> (car).enabled = false;
		Add<CarDamageController> (car);
		// The trigger child sits one unit up and carries a 2 × 2 × 4 box tagged Car, whose script
		// points back at the car root.
		var trigger = Make ("CarTrigger", car.transform, 0, 1, 0);
		trigger.tag = "Car";
		Add<CarMeshTrigger> (trigger, new Vector3 (2, 2, 4)).car = car;
		var coin = Make ("Coin", null, 5, 0, 0);
		coin.tag = "Coin";
		Add<CoinBase> (coin, new Vector3 (1, 1, 1)).coinAmount = 1000;
		var pack = Make ("HealthPack", null, -5, 0, 0);
		pack.tag = "HealthPack";
		// The pack keeps the default 1 × 1 × 1 collider.
		pack.AddComponent<Collider> ();

		// Prefabs: a bullet, a shooter that fires it and a van that unloads shooters.
		var bullet = Make ("Bullet");
		Add<BulletBase> (bullet, new Vector3 (0.2f, 0.2f, 0.2f));
		Add<Rigidbody> (bullet).mass = 10;
		var swat = Make ("Swat");
		var weapon = Add<SwatWeaponType> (swat, new Vector3 (1, 2, 1));
		Add<AudioSource> (swat);
		// Engine.Prefab takes an object and its children out of the world, so each prefab is
		// detached only after all its children exist; it then neither steps nor shows and is only
		// copied by Instantiate.
		weapon.preBullet = Engine.Prefab (bullet);
		weapon.firePoint = Make ("FirePoint", swat.transform, 0, 1, 0.3f);
		weapon.shotSound = new AudioClip { name = "shot" };
		weapon.fireRate = 0.5f;
		weapon.damage = 10;
		var van = Make ("SwatCar");
		var swatCar = Add<SwatCar> (van);
		Add<RCCCarControllerV2> (van);
		Add<RCCAICarController> (van);
		swatCar.transporter = Make ("Transporter", van.transform);
		var unload = Add<SpawnSwat> (swatCar.transporter);
		// Both points are children of the transporter, three units ahead and behind, so each copy
		// of the van gets its own copies of them.
		Set (unload, "spawnPoints", new[] { Make ("Door", swatCar.transporter.transform, 0, 0, 3), Make ("Back", swatCar.transporter.transform, 0, 0, -3) });
		Set (unload, "swat", Engine.Prefab (swat));
		swatCar.brakeArea = Make ("BrakeArea", van.transform, active: false);

		// The vans start far from the player, turned towards it.
		var spawn = Add<CarSpawn> (Make ("CarSpawn"));
		var points = new[] { Make ("SpawnPoint1", null, -30, 0, 40), Make ("SpawnPoint2", null, 30, 0, 40) };
		// (0, 1, 0, 0) is a half turn about y, which maps forward (0, 0, 1) to (0, 0, −1), so each
		// point at z = 40 faces back towards the origin.
		foreach (var p in points) p.transform.rotation = new Quaternion (0, 1, 0, 0);
		Set (spawn, "spawnPoints", points);
		Set (spawn, "swatCar", Engine.Prefab (van));
		// These fields are private, so they go through Set; maxCarCount is public and set
		// directly.
		Set (spawn, "carSpawnTime", 10f);
		spawn.maxCarCount = 2;
	}
}
