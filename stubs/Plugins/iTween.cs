// Small replacement for the iTween plug-in: the fades, the rotation and the camera fade overlay that
// the game's scripts call, each run over the given time, frame by frame.
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;

	float time, elapsed;
	Renderer[] renderers;
	float[] fromAlpha;
	float toAlpha;
	bool rotate;
	Quaternion fromRotation, toRotation;

	static iTween Begin(GameObject target, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.time = time;
		return tween;
	}

	// Fades the alpha of the colours of the object's renderers, its children's too.
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		iTween tween = Begin(target, time);
		tween.renderers = target.GetComponentsInChildren<Renderer>();
		tween.fromAlpha = new float[tween.renderers.Length];
		for (int i = 0; i < tween.renderers.Length; i++)
			tween.fromAlpha[i] = tween.renderers[i].material.color.a;
		tween.toAlpha = alpha;
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		iTween tween = Begin(target, time);
		tween.rotate = true;
		tween.fromRotation = target.transform.rotation;
		tween.toRotation = Quaternion.Euler(rotation);
	}

	// A full-screen black overlay at alpha 0; one at a time.
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade == null) {
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 0);
		}
		return cameraFade;
	}

	public static void CameraFadeTo(float amount, float time)
	{
		if (cameraFade != null)
			FadeTo(cameraFade, amount, time);
	}

	public static void CameraFadeDestroy()
	{
		if (cameraFade != null)
			Destroy(cameraFade);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (rotate)
			transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);
		else
			for (int i = 0; i < renderers.Length; i++) {
				Color c = renderers[i].material.color;
				renderers[i].material.color = new Color(c.r, c.g, c.b, Mathf.Lerp(fromAlpha[i], toAlpha, t));
			}
		if (t >= 1f)
			Destroy(this);
	}
}
