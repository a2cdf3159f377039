/*
 * Drives the ghost spawned when soul mode starts. While the CandleManager's soulMode is on, the
 * ghost moves with the input axes, drains the SoulModeMeter over maxTimer seconds and destroys
 * enemy ghosts it touches. When the timer runs out or space is pressed, it clears soulMode and
 * sets soulOnCooldown, which hands control back to the CandleManager's cooldown refill and the
 * walking player, and then it destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GhostPlayerMovement : MonoBehaviour {

	private GameObject player;
	public AudioClip clip;

	public Image modeMeter;

	public GameObject model;
	public GameObject cam;

	public Vector3 defaultPos = new Vector3 (0, 2, 0);
	public CandleManager candleMng;
	public float timer;
	public float maxTimer = 3f;
	public bool reset;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		candleMng = GameObject.FindGameObjectWithTag ("GameController").GetComponent<CandleManager> (); // looks for gamemanager
		timer = maxTimer;
		modeMeter = GameObject.Find ("SoulModeMeter").GetComponent<Image> ();
		cam = GameObject.Find ("Main Cam 2");
		transform.position = new Vector3 (player.transform.position.x, 2, player.transform.position.z);
	}
	

	public float speed = 3.5f;
	private Vector3 moveDirection = Vector3.zero;
	

	void Update() {
		CharacterController controller;
		controller = GetComponent<CharacterController> ();
		if (candleMng.soulMode) {
			timer-=Time.deltaTime;
			
			moveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
			moveDirection.Normalize();
			
			moveDirection = transform.TransformDirection (moveDirection);
			
			moveDirection *= speed;
			
			
			
			// Move the controller
			controller.Move (moveDirection * Time.deltaTime);
			
			// Maps timer 3 to 1 and 0 to 0, so with 1.5 seconds left the meter shows half.
			modeMeter.fillAmount = Map (timer, maxTimer, 0, 1, 0);
			if (Input.GetAxis ("Horizontal") != 0 || Input.GetAxis ("Vertical") != 0) {
				// Turns the model only while input is held, so it keeps its last facing when idle.
				model.transform.rotation = Quaternion.LookRotation(moveDirection); 
			}
			if (timer <= 0 || Input.GetKeyDown("space")) {
				candleMng.soulMode = false;
				candleMng.soulOnCooldown = true;
				timer = maxTimer;
				GetComponent<MeshRenderer>().enabled = false;
				reset = false;
				Destroy(this.gameObject);
				
				
			}
		}
		
	}
	
	float Map(float s, float a1, float a2, float b1, float b2) {
		return b1 + (s-a1)*(b2-b1)/(a2-a1); // map between a and b
	}

	/// <summary>
	/// Destroying an enemy ghost here stops it from moving on toward the Finish object.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.tag == "EnemyGhost") {
			GameObject boom = Instantiate(Resources.Load("explosion1", typeof(GameObject))) as GameObject; 
			boom.transform.position = other.transform.position;
			Destroy(boom, 1.5f);
			AudioSource.PlayClipAtPoint(clip, cam.transform.position, .5f); // plays sound at camera position with volume =.5
			Destroy(other.gameObject);
		}
	}
}
