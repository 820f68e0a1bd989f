using UnityEngine;

public class TransparentRoadItemTriggerMultiple : TransparentItemTrigger
{
	[SerializeField]
	private Renderer[] _renderers;

	public override void ProcessOnTriggerEnter(Collider other)
	{
		// A null array removes the component; null entries inside it are skipped one by one.
		if (_renderers == null)
		{
			Destroy(this);
			return;
		}
		// The for loop is the body of this if, so only the Player runs it; IsTransparent is never
		// updated here.
		if (other.gameObject.tag == "Player")

			for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].material = _transparent;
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

			for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].material = _normal;
			}
		}
	}
}
