/*
 * These xUnit tests drive the stub engine only through Host.Step, via Run and Press. Each test
 * first loads a scene with Engine.Load and then checks object state. Engine's fields are static
 * and are shared across tests, so Engine.time keeps running from test to test. Load clears the
 * objects, routines and contacts, while quitting has to be reset by hand. The constructor calls
 * Host.Install for every test, so the prefab builders and buildScene are in place before any Load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, as the README lists them, each on the example's own scenes.
/// </summary>
public class JobTests {
	public JobTests () {
		Host.Install ();
	}

	/// <summary>
	/// Run holds the axis over frames of 0.02 s, at least one frame, so Run(0) runs exactly one
	/// frame.
	/// </summary>
	static void Run (float seconds, float horizontal = 0) {
		Host.Step (new string[0], horizontal, 0, seconds);
	}

	/// <summary>
	/// Press is a single frame with that key down.
	/// </summary>
	static void Press (string key) {
		Host.Step (new[] { key }, 0, 0, 0);
	}

	static GameObject Spawn (string prefab, float x, float y, float z) {
		// Instantiate runs the builder Install registered, which makes a new object in the current
		// scene.
		var g = (GameObject)Object.Instantiate (Resources.Load (prefab));
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	[Fact]
	public void TutorialSlidesThenLoadsTheGameOrQuits () {
		Engine.Load (0);
		for (int i = 0; i < 4; i++)
			Press ("space");
		Assert.Equal (-7680, GameObject.Find ("Slides").transform.localPosition.x);
		Press ("space");
		Assert.Equal (1, Engine.scene);

		Engine.Load (0);
		// quitting is static and is not cleared by Load, so it is reset before the escape check.
		Engine.quitting = false;
		Press ("escape");
		Assert.True (Engine.quitting);
	}

	[Fact]
	public void GameOverFadesTheRedOutAndSpaceRestarts () {
		Engine.Load (2);
		Run (0);
		Assert.Equal (0, Find<Image> ("Red Fade").alpha);
		Press ("space");
		Assert.Equal (1, Engine.scene);
	}

	[Fact]
	public void PlayerWalksAndBopsButNotInSoulMode () {
		Engine.Load (1);
		var player = GameObject.Find ("Player").transform;
		// This is one second, which is 50 frames, with the horizontal axis at 1.
		Run (1, 1);
		Assert.Equal (6, player.position.x, 2);
		Assert.Equal ("Bop", player.GetComponent<Animator> ().state);
		// The model faces +x. LookRotation of (1, 0, 0) gives atan2(1, 0), which is 90 degrees.
		Assert.Equal (90, player.GetChild (0).rotation.angle, 2);

		player.position = new Vector3 (0, 1, -21);
		Run (.5f);
		// The player is lifted to y = 1 and must be back at 0 within half a second.
		// CharacterController.Move never goes below 0.
		Assert.Equal (0, player.position.y);

		Press ("space");
		float x = player.position.x;
		Run (1, 1);
		Assert.Equal (x, player.position.x);
	}

	[Fact]
	public void CandleRunsOutAndACultistDies () {
		Engine.Load (1);
		var cultists = GameObject.FindGameObjectsWithTag ("Cultist");
		var lights = cultists.Select (c => c.transform.GetChild (0).gameObject).ToArray ();
		// 4.1 s is 205 frames.
		Run (4.1f);
		var dead = GameObject.FindGameObjectWithTag ("DeadCultist");
		Assert.DoesNotContain (lights[System.Array.IndexOf (cultists, dead)], Engine.objects);
		Assert.False (dead.transform.GetChild (0).gameObject.active);
		Assert.True (dead.transform.GetChild (1).gameObject.active);
		var ghost = GameObject.FindGameObjectWithTag ("EnemyGhost").transform.position;
		// The enemy ghost appears 2 units above the dead cultist.
		Assert.Equal ((dead.transform.position.x, 2, dead.transform.position.z), (ghost.x, ghost.y, ghost.z));
		var manager = Find<CandleManager> ("GameManager");
		Assert.Equal (3.9f, manager.candleCooldown, 3);

		Press ("space");
		float timer = manager.candleTimer;
		Run (1);
		Assert.Equal (timer, manager.candleTimer);

		Run (16);
		Assert.Equal (3, Engine.scene);
	}

	[Fact]
	public void SoulModeSpawnsTheGhostThenCoolsDown () {
		Engine.Load (1);
		var manager = Find<CandleManager> ("GameManager");
		Press ("space");
		var ghost = GameObject.Find ("Ghost").transform;
		Assert.Equal ((0, 2, -21), (ghost.position.x, ghost.position.y, ghost.position.z));
		Assert.True (manager.mainCam2.active && !manager.mainCam.active);
		Assert.Equal ((0, 1), (manager.music1.volume, manager.music2.volume));
		Run (1, 1);
		// This is 3.5 units in one second of full right axis.
		Assert.Equal (3.5f, ghost.position.x, 2);

		Run (2.1f);
		Assert.False (manager.soulMode);
		Assert.True (manager.soulOnCooldown && manager.outOfSoul.isPlaying);
		Press ("space");
		Assert.False (manager.soulMode);
		Run (3);
		Assert.False (manager.soulOnCooldown);
		Assert.Equal (1, manager.modeMeter.fillAmount, 1);

		Press ("space");
		Press ("space");
		Assert.False (manager.soulMode);
		Assert.True (manager.soulOnCooldown);
	}

	[Fact]
	public void SoulGhostDestroysEnemyGhost () {
		Engine.Load (1);
		Press ("space");
		var enemy = Spawn ("EnemyGhost", 0, 2, -21);
		// The enemy spawns on the soul ghost's spot, so their spheres overlap on this single frame
		// and OnTriggerEnter fires.
		Run (0);
		Assert.DoesNotContain (enemy, Engine.objects);
		Assert.NotNull (GameObject.Find ("explosion1"));
	}

	[Fact]
	public void EnemyGhostWaitsThenFliesToThePortal () {
		Engine.Load (1);
		var enemy = Spawn ("EnemyGhost", 6, 2, 6).transform;
		var manager = Find<CandleManager> ("GameManager");
		Run (1.9f);
		Assert.Equal (6, enemy.position.x);
		Assert.Equal (2 + 1.9f / 15, manager.enemyGhostSpeed, 3);

		Run (0.2f);
		var portal = GameObject.FindGameObjectWithTag ("Finish").transform.position;
		float before = Vector3.Distance (enemy.position, portal);
		manager.enemyGhostSpeed = 10;
		Run (0.5f);
		Assert.Equal (5, before - Vector3.Distance (enemy.position, portal), 1);
	}

	[Fact]
	public void PortalSwallowsEnemyGhostsUntilFull () {
		Engine.Load (1);
		var objective = GameObject.FindGameObjectWithTag ("Finish").GetComponent<EnemyObjective> ();
		// This is 1 unit from the portal at (0, 2, 0), inside the sum of the radii, 1 + 0.5.
		var enemy = Spawn ("EnemyGhost", 0, 2, 1);
		Run (0);
		Run (0);
		Assert.DoesNotContain (enemy, Engine.objects);
		Assert.NotNull (GameObject.Find ("PullIn"));
		Assert.Equal (.05f, objective.soulMeter, 3);
		Assert.Equal (.05f, objective.soulMeterBar.transform.localScale.x, 3);

		// Adding .05 to the .95 preset brings the meter to 1.
		objective.soulMeter = .95f;
		Spawn ("EnemyGhost", 0, 2, 1);
		Run (0);
		Run (0);
		Assert.Equal (1, objective.redFade.alpha);
		Run (1.1f);
		Assert.Equal (2, Engine.scene);
	}

	[Fact]
	public void GuardPatrolsAndChasesThePlayerNearIt () {
		Engine.Load (1);
		var guard = GameObject.Find ("Guard");
		var agent = guard.GetComponent<NavMeshAgent> ();
		var patrol = guard.GetComponent<Patrol> ();
		var player = GameObject.Find ("Player").transform;
		Run (0);
		Assert.Equal (8, agent.destination.x);

		// The player is 2 units from the guard. That is under 2.5, the hitbox radius plus the
		// player's default 0.5, so the trigger fires.
		player.position = guard.transform.position + new Vector3 (0, 0, -2);
		Run (0);
		Run (0);
		Assert.True (patrol.enabled);
		Assert.Equal (player.position.x, agent.destination.x);

		// At 3.5 units the spheres no longer overlap, since 3.5 is at least 2.5.
		player.position = guard.transform.position + new Vector3 (0, 0, -3.5f);
		Run (0);
		Assert.False (patrol.enabled);
	}

	[Fact]
	public void GuardTouchCostsALifeAndSendsThePlayerBack () {
		Engine.Load (1);
		Run (0);
		var player = GameObject.Find ("Player").transform;
		var fadeIn = Find<Image> ("FadeIn");
		Assert.Equal (0, fadeIn.alpha);
		// Placed on the guard, the player overlaps both the guard's collider and its hitbox.
		player.position = GameObject.Find ("Guard").transform.position;
		Run (0);
		Assert.Equal (2, Find<PlayerHealth> ("Canvas").health);
		Assert.Equal (1, fadeIn.alpha);
		Assert.Equal ((0, 0, -21), (player.position.x, player.position.y, player.position.z));
		Run (1.1f);
		Assert.Equal (0, fadeIn.alpha);
	}

	[Fact]
	public void HealthShowsOneIconALifeAndEndsAtZero () {
		Engine.Load (1);
		var health = Find<PlayerHealth> ("Canvas");
		foreach (int lives in new[] { 2, 1, 0 }) {
			health.health = lives;
			Run (0);
			// Each lives value must leave exactly that many life icons enabled.
			Assert.Equal (lives, new[] { health.img1, health.img2, health.img3 }.Count (i => i.enabled));
		}
		Assert.Equal (1, health.redFade.alpha);
		Run (1.1f);
		Assert.Equal (2, Engine.scene);
	}

	[Fact]
	public void PullInSoundFades () {
		Engine.Load (1);
		var sound = Spawn ("PullIn", 0, 0, 0).GetComponent<AudioSource> ();
		Run (0);
		Run (0);
		// Two frames bring the volume down from 1 to 0.9.
		Assert.Equal (.9f, sound.volume, 3);
	}
}
