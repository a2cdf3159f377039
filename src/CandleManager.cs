using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the candle countdown, soul mode state and cooldown, and the camera, light and music swap
/// between normal and soul mode.
/// </summary>
public class CandleManager : MonoBehaviour {

	public Image modeMeter;
	public bool soulMode;
	public bool soulOnCooldown;
	public float soulCooldown;
	public float maxSoulCooldown = 3f;
	public float candleCooldown = 4f;
	public float minTimer = .5f;
	public float candleTimer;
	public float enemyGhostSpeed = 2f;
	public GameObject[] cultists;
	private GameObject player;
	public GameObject mainCam;
	public GameObject mainCam2;
	public GameObject dirLight;

	public AudioSource music1; 
	public AudioSource music2;
	public AudioSource outOfSoul;

	

	// Use this for initialization
	void Start () {
		cultists = GameObject.FindGameObjectsWithTag ("Cultist"); 
		candleTimer = candleCooldown;
		player = GameObject.FindGameObjectWithTag ("Player");
		soulCooldown = maxSoulCooldown;
	}

	// Update is called once per frame
	void Update () {
		
		// Ghost speed grows by one unit every 15 seconds with no upper bound.
		enemyGhostSpeed += Time.deltaTime / 15f; // very slowly increase speed

		// do to 0 -> 1 over max Cooldown seconds
		if (soulOnCooldown) { 
			// Plays once the meter is at or below 0.05, without restarting a clip still playing.
			if (modeMeter.fillAmount <= .05f && !outOfSoul.isPlaying) {
				outOfSoul.Play ();
			}
			soulCooldown -= Time.deltaTime;
			// Maps cooldown 3 to 0 onto fill 0 to 1, so at 1.5 seconds left the meter is half
			// full.
			modeMeter.fillAmount = Map (soulCooldown, maxSoulCooldown, 0, 0f, 1.0f);

			// cooldown determines when soul mode is available again
			if (soulCooldown <= 0) { 
				soulOnCooldown = false;
				soulCooldown = maxSoulCooldown;
			}
		}

		// Candles only burn down in normal mode, so soul mode pauses the countdown.
		if (!soulMode && cultists.Length != 0) {
			candleTimer -= Time.deltaTime; // So long as a candle is visible, decrease the timer
		}


		// LOAD LOSE SCENE
		if (cultists.Length == 0) {
			// Runs every frame while no cultists are tagged, so it keeps requesting the load until
			// the scene changes.
			Application.LoadLevel (3); // lose scene
		}



		// Each death shortens the next interval by 0.1, from 4 down to about 0.5, so the pace
		// quickens.
		if (candleTimer <= 0f) {
			if (candleCooldown > minTimer)
				candleCooldown -= .1f;
			candleTimer = candleCooldown;
			
			print ("Random Cultist gonna die");
			cultists[Random.Range(0, cultists.Length)].GetComponent<CultistScript> ().Die (); 

			// Die retags the victim, so the lookup must be refreshed or a dead cultist could be
			// chosen again.
			cultists = GameObject.FindGameObjectsWithTag ("Cultist"); // need to update the list
		}

		if (Input.GetKeyDown ("space") && !soulMode && !soulOnCooldown) {
			soulMode = true; // toggle soul mode on

			// The spawned ghost finds this manager and ends soul mode itself when its timer runs
			// out or space is pressed.
			GameObject ghost = Instantiate (Resources.Load ("Ghost")) as GameObject;
			ghost.transform.position = new Vector3 (player.transform.position.x, 2, player.transform.position.z);
		}
	
		// turn on or off main cams
		if (!soulMode) {
			mainCam.active = true;
			dirLight.active = false;
			mainCam2.active = false;

			music1.volume = 1;
			music2.volume = 0;

		}
		else {
			mainCam.active = false;
			dirLight.active = true;
			mainCam2.active = true;

			music1.volume = 0;
			music2.volume = 1;
		}
	}

	/// <summary>
	/// Linear remap of s from the range a1 to a2 onto b1 to b2; a1 equal to a2 divides by zero.
	/// </summary>
	float Map(float s, float a1, float a2, float b1, float b2) {
		return b1 + (s-a1)*(b2-b1)/(a2-a1); // map between a and b
	}
}
