/*
 * Makes a single renderer transparent while an object tagged Player is inside the trigger and
 * restores the normal material when it leaves. With no renderer assigned, the component removes
 * itself on its first trigger event.
 */
using UnityEngine;

public class TransparentRoadItemTrigger : TransparentItemTrigger
{
	[SerializeField]
	private Renderer _renderer;

	public override void ProcessOnTriggerEnter(Collider other)
	{
		if (_renderer == null)
		{
			Destroy(this);
			return;
		}
		if (other.gameObject.tag == "Player")
		{
			_renderer.material = _transparent;
			IsTransparent = true;
		}
	}

	public override void ProcessOnTriggerExit(Collider other)
	{
		if (_renderer == null)
		{
			Destroy(this);
			return;
		}
		if (other.gameObject.tag == "Player")
		{
			_renderer.material = _normal;
			IsTransparent = false;
		}
	}
}
