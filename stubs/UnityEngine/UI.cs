// Stand-in for the Unity engine's UI Image: there is no renderer, so it keeps the alpha it fades to.
namespace UnityEngine.UI;

public class Image : Behaviour {
	public float fillAmount = 1;
	public float alpha = 1;

	public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) {
		this.alpha = alpha;
	}
}
