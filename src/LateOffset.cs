/*
 * Pins the local position to _latePos each LateUpdate, overriding earlier moves.
 */
using UnityEngine;

public class LateOffset : MonoBehaviour {

    [SerializeField]
    private Vector3 _latePos;

	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () {

        transform.localPosition = _latePos;
    }
}
