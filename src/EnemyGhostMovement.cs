/*
 * Holds a spawned enemy ghost still for timer seconds, then moves it straight toward the
 * Finish-tagged object at the manager's current ghost speed.
 */
using UnityEngine;

public class EnemyGhostMovement : MonoBehaviour {

	private GameObject finishObject;
	private GameObject manager;

	public float speed;
	public float timer = 2;
	// Use this for initialization
	void Start () {
		finishObject = GameObject.FindGameObjectWithTag ("Finish");
		manager = GameObject.Find ("GameManager");
		
	}
	
	// Update is called once per frame
	void Update () {
		// Read each frame, so ghosts already out also speed up.
		speed = manager.GetComponent<CandleManager> ().enemyGhostSpeed;

		timer -= Time.deltaTime;
		if (timer <= 0) {
			float step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, finishObject.transform.position, step);	
		}
		
		
	}
}
