/*
 * When the player enters this trigger, it costs one health, snaps the FadeIn image opaque, moves
 * the player to (0, 0, -21) and fades the image out one second later.
 */
using UnityEngine;
using System.Collections;

public class PatrolPlayerCollision : MonoBehaviour {
	public GameObject img;
	public PlayerHealth pHealthScript;
	
	// Use this for initialization
	void Start () {
		img = GameObject.Find ("FadeIn");
		pHealthScript = GameObject.Find ("Canvas").GetComponent<PlayerHealth> ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player")
		{
			pHealthScript.health --;
		    img.GetComponent<UIFadein> ().FadeIn ();
			other.transform.position = new Vector3(0,0,-21);
			StartCoroutine(Wait());
		}
	}



	IEnumerator Wait(){
		yield return new WaitForSeconds (1);
		img.GetComponent<UIFadein> ().FadeOut ();
		
	}

}
