/*
 * Swaps every renderer in _renderers to the transparent material while an object tagged Player is
 * inside and back to normal when it leaves. Null entries are skipped; a null array removes the
 * component on its first trigger event.
 */
using UnityEngine;

public class TransparentRoadItemTriggerMultiple : TransparentItemTrigger
{
	[SerializeField]
	private Renderer[] _renderers;

	public override void ProcessOnTriggerEnter(Collider other)
	{
		if (_renderers == null)
		{
			Destroy(this);
			return;
		}
		// Only the Player swaps the materials and sets IsTransparent.
		if (other.gameObject.tag == "Player")
		{
			IsTransparent = true;
			for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].material = _transparent;
			}
		}
		}
	}

	public override void ProcessOnTriggerExit(Collider other)
	{
		if (_renderers == null)
		{
			Destroy(this);
			return;
		}
		if (other.gameObject.tag == "Player")
		{
			// IsTransparent is cleared before the loop, so it changes even if every entry is null.
			IsTransparent = false;
			for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].material = _normal;
			}
		}
		}
	}
}
