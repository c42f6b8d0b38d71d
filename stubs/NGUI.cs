// Stand-in for NGUI, the game's menu library (UILabel, UISprite, UICamera, UITweener,
// TweenPosition): labels and sprites keep their text and sprite name; tweens move their object
// between from and to over duration as frames pass. No picture is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UICamera : MonoBehaviour
{
}

// Enabled while it plays, as in NGUI: a tween that is enabled in the scene plays forward at start.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float tweenFactor;
	bool forward = true;

	public void PlayForward() { forward = true; enabled = true; }
	public void PlayReverse() { forward = false; enabled = true; }
	public void ResetToBeginning() { tweenFactor = forward ? 0 : 1; sample(tweenFactor); }

	/// <summary>
	/// Plays once only: NGUI's Loop and PingPong styles and onFinished are absent.
	/// </summary>
	public void Update()
	{
		tweenFactor = Mathf.Clamp01(tweenFactor + (forward ? 1 : -1) * Time.deltaTime / duration);
		sample(tweenFactor);
		if (tweenFactor == (forward ? 1 : 0)) {
			enabled = false;
		}
	}

	protected abstract void sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
