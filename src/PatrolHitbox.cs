using UnityEngine;

/// <summary>
/// Child trigger that starts its parent guard's chase when the player enters.
/// </summary>
public class PatrolHitbox : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
						transform.parent.gameObject.GetComponent<Patrol> ().enabled = true; 
		} 
	}
}
