using UnityEngine;

/// <summary>
/// Slides the tutorial strip one 1920-unit slide per press; after the fifth slide, space loads
/// scene 1.
/// </summary>
public class MoveTutorial : MonoBehaviour {

	public int counter ;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("space")) {
			if (counter < 4) counter ++;
			else Application.LoadLevel (1);
		}
		// Slide 2 sits at x -3840.
		transform.localPosition = new Vector3 (counter * 1920 * -1, 0, 0);

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
