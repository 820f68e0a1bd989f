/*
 * While an object tagged Player stays in the trigger, it passes 10 per second, scaled by frame
 * time, to PlayerHealth. A Monster that has a csMonster gets MonsterLife(110) on every stay
 * callback, not scaled by time.
 */
using UnityEngine;

public class TurretDamageArea : MonoBehaviour
{
	public TurretDamageArea()
	 {}
	
	void Start ()
	 {

	}
	
	void Update ()
	 {

	}



	void OnTriggerStay(Collider other)
	{
		string tag = other.tag;
		
		if (tag == "Player")
		{
			GameModel.PlayerHealth.PlayerHealth(10f * Time.deltaTime);
		}

		if (tag == "Monster")
		{
			csMonster monster = other.GetComponent<csMonster>(); 
			
			if (monster != null) 
			{
				
				monster.MonsterLife( 110 );
			}
		}
}
}
