/*
 * Keeps a trigger object aligned on x with a target: after Init, every 0.25 s it copies the
 * target's x and keeps its own y and z. Nothing moves until Init is called. Once the target is
 * destroyed, the next check destroys this whole game object.
 */
using UnityEngine;

public class UpdateTransparentTriggerPosition : MonoBehaviour {

	private Transform _target;

	public UpdateTransparentTriggerPosition ()
	 {}

	public void Init(Transform target)
	{
		_target = target;
		InvokeRepeating ("UpdatePosition", 0.0f, 0.25f);
	}

	private void UpdatePosition()
	{
		if (_target == null)
		{

			Destroy(this.gameObject);
			return;
		}

		Vector3 newPos = transform.position;
		newPos.x = _target.position.x;
		transform.position = newPos;
	}
}
