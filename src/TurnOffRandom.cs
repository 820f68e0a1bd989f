/*
 * Deactivates its game object at start with probability _value, 70% by default.
 */
using UnityEngine;

public class TurnOffRandom : MonoBehaviour
{
	[SerializeField]
	private float _value = 0.7f;


	// Use this for initialization
	void Start () 
	{
		if (Random.value < _value)
		{
			gameObject.SetActive(false);
		}
	}
}
