// A small working replacement for NGUI's UITweener (NGUI can't be had here): Begin restarts a tween,
// each frame moves its factor on by deltaTime / duration and samples it, and a finished tween disables
// itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor = 0f;

	void Update ()
	{
		mFactor += (duration > 0f) ? Time.deltaTime / duration : 1f;
		bool isFinished = mFactor >= 1f;
		Sample(mFactor, isFinished);
		if (isFinished) enabled = false;
	}

	public void Sample (float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	abstract protected void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Gets or adds the tween on the object and starts it from the beginning.
	/// </summary>

	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
