using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows one icon per remaining life and loads scene 2 when health reaches zero.
/// </summary>
public class PlayerHealth : MonoBehaviour {
	public int health = 3;
	public Image img1;
	public Image img2;
	public Image img3;
	public Image redFade;

	public bool started;
	
	// Use this for initialization
	void Start () {
		redFade.CrossFadeAlpha(0f, 0f, false);
	}
	
	// Update is called once per frame
	void Update () {
		// Values outside 0 to 3 leave the icons unchanged.
		switch(health)
		{
		case 3:
			img1.enabled = true;
			img2.enabled = true;
			img3.enabled = true;
			break;
		case 2:
			img1.enabled = true;
			img2.enabled = true;
			img3.enabled = false;
			break;
		case 1:
			img1.enabled = true;
			img2.enabled = false;
			img3.enabled = false;
			break;
		case 0:
			img1.enabled = false;
			img2.enabled = false;
			img3.enabled = false;
			break;
		}

		if (health <= 0 && !started) {
			// The started flag starts the fade and load once, not every frame while dead.
			started = true;
			StartCoroutine (Wait ());
		}
	}

	IEnumerator Wait(){
		redFade.CrossFadeAlpha (1, 1, true);
		yield return new WaitForSeconds (1);
		Application.LoadLevel (2);
		
	}

}
