/*
 * Refreshes the character customization visuals once when the scene starts.
 */
using UnityEngine;

public class Outro2 : MonoBehaviour 
{
	[SerializeField]
	private CharacterCustomizationVisuals _visuals;

	public Outro2 ()
	 {}
	
	void Start ()
	 {
		_visuals.Refresh ();
	}
	
	void Update ()
	 {

	}
}
