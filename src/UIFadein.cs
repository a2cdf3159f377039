using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Overlay that starts visible and fades out; FadeIn snaps it to opaque instantly.
/// </summary>
public class UIFadein : MonoBehaviour
{
	public Image img;
	
	// Use this for initialization
	void Start () 
	{
		img.enabled = true;
		FadeOut ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void FadeIn()
	{
		img.CrossFadeAlpha(1f, 0f, true);
	}
	
	public void FadeOut()
	{
		img.CrossFadeAlpha(0f, 1f, true);
	}
}
