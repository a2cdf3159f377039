using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Portal that absorbs enemy ghosts; a full soul meter fades to red and loads scene 2.
/// </summary>
public class EnemyObjective : MonoBehaviour {

	public float soulMeter;
	public Image soulMeterBar;
	public Image getIn;
	public Image redFade;

	public bool started;
	
	// Use this for initialization
	void Start () {
		// Hides the pull-in flash instantly at start.
		getIn.CrossFadeAlpha (0, 0, false);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (0, 0, 0);
		soulMeterBar.transform.localScale = new Vector3 (soulMeter, 1, 1);

		if (soulMeter >= 1) {
			// Called every frame once full; the started flag keeps the fade and load from
			// repeating.
			StartCoroutine (Wait ());
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "EnemyGhost") { // only non-soul colliders, if enemy ghosts also block, you can just cycle the ghost between you and the portal
			// play sound effect
			GameObject pullsound = Instantiate (Resources.Load ("PullIn")) as GameObject;
			pullsound.transform.position = transform.position;
			Destroy (pullsound, 2f);

			// Snaps the flash to full, then fades it out over one second.
			getIn.CrossFadeAlpha(1f, 0f, false);
			getIn.CrossFadeAlpha(0, 1, false);
			Destroy(other.gameObject);
			// Each ghost adds 0.05, so 20 ghosts fill the meter.
			soulMeter += .05f;
		}

	}

	IEnumerator Wait(){
		if (!started) {
			started = true;
			redFade.CrossFadeAlpha (1, 1, true);
			yield return new WaitForSeconds (1);
			Application.LoadLevel (2);
		}
	}

}
