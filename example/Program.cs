// The host's stand-in: it plays the part of the Unity editor and player, building the game's scenes
// and prefabs in code and running frames from steps typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Invariant culture makes float.TryParse read "0.5" with a dot on any machine, and makes Status
// print dots too.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Install has to run before Load, because Load calls Engine.buildScene, and Install is what sets
// it.
Host.Install ();
Engine.Load (0);
string line;
// Each input line is one step. The loop ends at end of input, or once Application.Quit has set
// Engine.quitting.
while (!Engine.quitting && (line = Console.ReadLine ()) != null) {
	var keys = new List<string> ();
	float horizontal = 0, vertical = 0, seconds = 0;
	string unknown = null;
	// Axis words add up, so "d d" gives 2 and "d a" gives 0. Any other word must parse as a number
	// of seconds, and the last number wins.
	foreach (var word in line.Split (' ', StringSplitOptions.RemoveEmptyEntries)) {
		switch (word) {
		case "space": case "escape": keys.Add (word); break;
		case "d": horizontal++; break;
		case "a": horizontal--; break;
		case "w": vertical++; break;
		case "s": vertical--; break;
		default:
			// When TryParse fails, it also resets seconds to 0. That is harmless here, because an
			// unknown word skips the whole step.
			if (!float.TryParse (word, out seconds))
				unknown = word;
			break;
		}
	}
	// A line with an unknown word runs no frame and prints no status.
	if (unknown != null) {
		Console.WriteLine ($"unknown word: {unknown}");
		continue;
	}
	Host.Step (keys, horizontal, vertical, seconds);
	Console.WriteLine (Host.Status ());
}

/// <summary>
/// Builds scenes 0 to 3 and the prefabs as the editor would, and runs steps of 1/50 s frames.
/// </summary>
public static class Host {
	/// <summary>
	/// A frame is 0.02 s, so one second of a step runs 50 frames.
	/// </summary>
	const float frame = .02f;

	/// <summary>
	/// Each builder runs again on every Instantiate of what Resources.Load returns, so each spawn
	/// gets fresh objects.
	/// </summary>
	public static void Install () {
		Engine.buildScene = Build;
		Resources.prefabs["Ghost"] = () => {
			var ghost = new GameObject ("Ghost");
			ghost.AddComponent<CharacterController> ();
			ghost.AddComponent<MeshRenderer> ();
			var movement = ghost.AddComponent<GhostPlayerMovement> ();
			// Model is the Ghost's first child, at the same position as its parent.
			movement.model = Child (ghost, "Model");
			movement.clip = new AudioClip ();
			return ghost;
		};
		Resources.prefabs["EnemyGhost"] = () => {
			var ghost = new GameObject ("EnemyGhost") { tag = "EnemyGhost" };
			ghost.AddComponent<Collider> ();
			ghost.AddComponent<EnemyGhostMovement> ();
			return ghost;
		};
		Resources.prefabs["PullIn"] = () => {
			var sound = new GameObject ("PullIn");
			// The source plays with no clip, so in the stub its isPlaying stays true until the
			// object is gone.
			sound.AddComponent<AudioSource> ().Play ();
			sound.AddComponent<LowerVolume> ();
			return sound;
		};
		Resources.prefabs["explosion1"] = () => new GameObject ("explosion1");
	}

	/// <summary>
	/// Presses the keys in the first frame and holds the axes for the whole step (one frame at least).
	/// </summary>
	public static void Step (IEnumerable<string> keys, float horizontal, float vertical, float seconds) {
		Input.axes["Horizontal"] = horizontal;
		Input.axes["Vertical"] = vertical;
		Input.keysDown = new (keys);
		// The frame count is seconds/0.02 rounded, with at least one frame. For example, 4.1 s
		// gives 205 frames, and 0 gives 1 frame.
		for (int i = 0; i < Math.Max (1, Math.Round (seconds / frame)); i++) {
			Engine.Frame (frame);
			// Keys are cleared after the first frame, so GetKeyDown is true only in that frame,
			// while the axes hold for every frame of the step.
			Input.keysDown.Clear ();
		}
	}

	public static string Status () {
		var status = $"t {Engine.time:0.00} scene {Engine.scene}";
		if (Engine.scene == 0)
			return status + $" slide {GameObject.Find ("Slides").GetComponent<MoveTutorial> ().counter + 1}";
		if (Engine.scene != 1)
			return status;
		// The scene 1 status expects the objects BuildGame creates to still exist. A missing one
		// fails with a null dereference.
		var p = GameObject.FindGameObjectWithTag ("Player").transform.position;
		var manager = GameObject.Find ("GameManager").GetComponent<CandleManager> ();
		return status + $" player ({p.x:0.0}, {p.y:0.0}, {p.z:0.0})"
			+ $" health {GameObject.Find ("Canvas").GetComponent<PlayerHealth> ().health}"
			+ $" cultists {GameObject.FindGameObjectsWithTag ("Cultist").Length}"
			+ $" soul {(manager.soulMode ? "on" : "off")} meter {manager.modeMeter.fillAmount:0.00}"
			+ $" portal {GameObject.FindGameObjectWithTag ("Finish").GetComponent<EnemyObjective> ().soulMeter:0.00}"
			+ $" ghosts {GameObject.FindGameObjectsWithTag ("EnemyGhost").Length}"
			+ $" guard {(GameObject.Find ("Guard").GetComponent<Patrol> ().enabled ? "chases" : "patrols")}";
	}

	static void Build (int scene) {
		// Scene 0 gets the slides and scene 1 gets the game. Scene 2 gets a red fade plus the
		// menu, and scene 3 or higher gets only the menu.
		if (scene == 0)
			new GameObject ("Slides").AddComponent<MoveTutorial> ();
		if (scene == 1)
			BuildGame ();
		if (scene == 2) {
			var fade = new GameObject ("Red Fade");
			fade.AddComponent<FadeOutRed> ().redFade = fade.AddComponent<Image> ();
		}
		if (scene >= 2)
			new GameObject ("Menu").AddComponent<StartMenu> ();
	}

	static void BuildGame () {
		var manager = new GameObject ("GameManager") { tag = "GameController" };
		var candles = manager.AddComponent<CandleManager> ();
		candles.modeMeter = Image ("SoulModeMeter");
		candles.mainCam = new GameObject ("Main Cam");
		candles.mainCam2 = new GameObject ("Main Cam 2");
		candles.dirLight = new GameObject ("Directional Light");
		candles.music1 = manager.AddComponent<AudioSource> ();
		candles.music2 = manager.AddComponent<AudioSource> ();
		candles.outOfSoul = manager.AddComponent<AudioSource> ();
		// The clip length of 1 makes outOfSoul report isPlaying for one second after Play.
		candles.outOfSoul.clip = new AudioClip { length = 1 };

		// The player starts at (0, 0, -21). The scene 1 test checks for this spot after a guard
		// touch.
		var player = At ("Player", 0, 0, -21, "Player");
		player.AddComponent<CharacterController> ();
		var movement = player.AddComponent<PlayerMovement> ();
		movement.candleMng = candles;
		movement.anim = player.AddComponent<Animator> ();
		movement.model = Child (player, "Model");

		// The four cultists sit at the corners of a 12-by-12 square around the portal. Each one's
		// children come in the order Candle Light (index 0), Live Model (1), then Dead Model (2,
		// inactive).
		foreach (var (x, z) in new[] { (-6, 6), (6, 6), (-6, -6), (6, -6) }) {
			var cultist = At ("Cultist", x, 0, z, "Cultist");
			cultist.AddComponent<CultistScript> ();
			Child (cultist, "Candle Light");
			Child (cultist, "Live Model");
			Child (cultist, "Dead Model").SetActive (false);
		}

		// One red image is shared by the portal's objective and the health display.
		var red = Image ("Red Fade");
		var portal = At ("Portal", 0, 2, 0, "Finish");
		portal.AddComponent<Collider> ().radius = 1;
		var objective = portal.AddComponent<EnemyObjective> ();
		objective.soulMeterBar = Image ("Soul Meter Bar");
		// The soul meter bar starts with x scale 0.
		objective.soulMeterBar.transform.localScale = new Vector3 (0, 1, 1);
		objective.getIn = Image ("Get In");
		objective.redFade = red;

		var health = new GameObject ("Canvas").AddComponent<PlayerHealth> ();
		health.img1 = Image ("Life 1");
		health.img2 = Image ("Life 2");
		health.img3 = Image ("Life 3");
		health.redFade = red;

		var fadeIn = Image ("FadeIn");
		fadeIn.gameObject.AddComponent<UIFadein> ().img = fadeIn;

		var guard = At ("Guard", -8, 0, -12, null);
		guard.AddComponent<NavMeshAgent> ();
		guard.AddComponent<Collider> ();
		// The guard starts on its first waypoint. The second waypoint is 16 units along +x.
		guard.AddComponent<Patrol> ().points = new[] { At ("Waypoint", -8, 0, -12, null).transform, At ("Waypoint", 8, 0, -12, null).transform };
		guard.AddComponent<PatrolPlayerCollision> ();
		var hitbox = Child (guard, "Hitbox");
		// The hitbox is a child with no offset, so its radius-2 sphere is centred on the guard.
		hitbox.AddComponent<Collider> ().radius = 2;
		hitbox.AddComponent<PatrolHitbox> ();
	}

	static GameObject At (string name, float x, float y, float z, string tag) {
		var g = new GameObject (name) { tag = tag };
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Child (GameObject parent, string name) {
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static Image Image (string name) {
		return new GameObject (name).AddComponent<Image> ();
	}
}
