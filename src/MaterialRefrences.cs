using UnityEngine;

/// <summary>
/// Shared materials reached through Instance, which is set only in Start.
/// </summary>
public class MaterialRefrences : MonoBehaviour
{
  public static MaterialRefrences Instance;

  public Material MaterialDestroyed;
  public Material MaterialDestroyedTransparent;

	// Use this for initialization
	void Start ()
  {
    Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
  {
		
	}
}
