/*
 * Base for trigger components that turn items transparent: Unity's enter and exit callbacks are
 * forwarded to virtual methods that subclasses override, and the two material fields hold the
 * normal and transparent looks they swap between. Materials can be set from the inspector, passed
 * in, or taken from the shared MaterialRefrences instance.
 */
using UnityEngine;

public class TransparentItemTrigger : MonoBehaviour
 {
	public bool IsTransparent = false;

	[SerializeField]
	protected Material _normal;
	
	[SerializeField]
	protected Material _transparent;


	/// <summary>
	/// Changes only the stored pair; a renderer already showing a material keeps it until the next
	/// enter or exit.
	/// </summary>
	public void SetMaterialsDestroyed()
	{
		_normal = MaterialRefrences.Instance.MaterialDestroyed;
		_transparent = MaterialRefrences.Instance.MaterialDestroyedTransparent;
	}
	
	public void SetMaterials(Material normal, Material transparent)
	{
		_normal = normal;
		_transparent = transparent;
	}

	private void OnTriggerEnter(Collider other)
	{
		ProcessOnTriggerEnter(other);
	}

	private void OnTriggerExit(Collider other)
	{
		ProcessOnTriggerExit(other);
	}

	public virtual void ProcessOnTriggerEnter(Collider other)
	{
	}

	public virtual void ProcessOnTriggerExit(Collider other)
	{
	}
}
