/*
 * At start, shifts the object once by random x and z offsets in [-_offsetMax, _offsetMax] along
 * its own local axes.
 */
using UnityEngine;

public class TranslateRandom : MonoBehaviour
 {
	

	[SerializeField]
	private float _offsetMax = 1f;


	public TranslateRandom()
	 {}
	
	void Start ()
	 {
		float offsetX = Random.Range(-_offsetMax, _offsetMax);
		float offsetZ = Random.Range(-_offsetMax, _offsetMax);
		
		transform.Translate(offsetX, 0, offsetZ);
	}
	
	
	void Update () 
	{
	
	}
}
