using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the red overlay out over two seconds when the scene opens.
/// </summary>
public class FadeOutRed : MonoBehaviour {
	public Image redFade;
	// Use this for initialization
	void Start () {
		redFade.CrossFadeAlpha (0, 2, false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
