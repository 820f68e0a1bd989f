/*
 * Hides a set of renderers while an object tagged Player is inside the trigger and shows them
 * again on exit, by toggling enabled instead of swapping materials. Null entries are skipped; a
 * null array removes the component on its first trigger event.
 */
using UnityEngine;

public class TurnOffRoadItemTriggerMultiple : MonoBehaviour
{
	[SerializeField]
	private Renderer[] _renderers;



	void Start ()
	 {

	}
	
	void Update ()
	 {

	}


	void OnTriggerEnter(Collider other)
	{
		if (_renderers == null)
		{

			Destroy(this);
			return;
		}
		// The if has no braces, so it governs only the loop below.
		if (other.gameObject.tag == "Player")

			for (int i = 0; i < _renderers.Length; i++)
		{
			if (_renderers[i] != null)
			{
				_renderers[i].enabled = false;
			}
		}
	}

	void OnTriggerExit(Collider other)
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
				_renderers[i].enabled = true;
			}
		}
	}
}
