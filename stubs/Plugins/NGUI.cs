// Small replacement for the NGUI plug-in: the label, the slider and the position, scale and colour
// tweens that the game's scripts call, written from how the scripts use them.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

// Runs from `from` to `to` over `duration` seconds once Play is called, frame by frame, then stops
// and sends callWhenFinished to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float elapsed;
	bool playing, forward = true;

	// Back to the start of the tween.
	public void Reset()
	{
		elapsed = 0f;
		Sample(forward ? 0f : 1f);
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		playing = true;
	}

	void Update()
	{
		if (!playing)
			return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Sample(forward ? t : 1f - t);
		if (t >= 1f) {
			playing = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

// Tweens the colour of the object's renderer.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float factor)
	{
		if (renderer != null)
			renderer.material.color = Color.Lerp(from, to, factor);
	}
}
