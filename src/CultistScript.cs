using UnityEngine;

/// <summary>
/// Expects child 0 to be the candle light, child 1 the live model and child 2 the dead model.
/// </summary>
public class CultistScript : MonoBehaviour {
	
	

	GameObject candleLight;
	GameObject liveModel;
	GameObject deadModel;

	// Use this for initialization
	void Start () {

		candleLight = gameObject.transform.GetChild (0).gameObject; // GETS CANDLE LIGHT
		liveModel = transform.GetChild (1).gameObject; 
		deadModel = transform.GetChild (2).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Swaps models, spawns an enemy ghost at height 2 and retags itself so it leaves the live
	/// cultist list.
	/// </summary>
	public void Die() { // gets a candle alert this dude is gonna die
		print ("Cultist death");
	
		liveModel.SetActive(false);
		deadModel.SetActive (true);

		GameObject ghost = Instantiate (Resources.Load ("EnemyGhost")) as GameObject;
		ghost.transform.position = new Vector3 (transform.position.x, 2, transform.position.z);

		Destroy (candleLight);
		
		gameObject.tag = "DeadCultist";
	}
}
