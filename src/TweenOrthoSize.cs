using UnityEngine;

/// <summary>
/// Tween's the camera's orthographic size.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Orthographic Size")]
public class TweenOrthoSize : UITweener
{
	public float from;
	public float to;

	Camera mCam;

	/// <summary>
	/// Tween's cached camera.
	/// </summary>

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	public float orthoSize { get { return cachedCamera.orthographicSize; } set { cachedCamera.orthographicSize = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { cachedCamera.orthographicSize = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenOrthoSize Begin (GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = UITweener.Begin<TweenOrthoSize>(go, duration);
		// Read the current orthographic size as the start, so a chained tween never jumps back to
		// an older value.
		comp.from = comp.orthoSize;
		comp.to = to;
		// With a duration of zero or less, sample the final size immediately and switch the tween
		// off.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
