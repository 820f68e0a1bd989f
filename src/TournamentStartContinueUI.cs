/*
 * Holds no state or logic; its constructor, Start and Update are empty.
 */
using UnityEngine;

public class TournamentStartContinueUI : MonoBehaviour 
{

	public TournamentStartContinueUI ()
	 {}
	
	void Start ()
	 {

	}
	
	void Update ()
	 {

	}
}
