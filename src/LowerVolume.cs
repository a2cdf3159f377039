using UnityEngine;

/// <summary>
/// Lowers volume by 0.05 per frame, so silence timing depends on frame rate.
/// </summary>
public class LowerVolume : MonoBehaviour {
	private AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		source.volume -= .05f;
	}
}
