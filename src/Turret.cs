/*
 * Runs a turret that starts broken and is repaired by the player standing in its trigger. While
 * broken, time spent inside grows a fill bar, and once repair passes 1 StartFixed switches to the
 * firing setup. _action holds the current mode and also serves as the broken/fixed flag checked by
 * the trigger handlers. _actionRepairSound fades the repair audio in or out and runs only in the
 * broken mode.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{

	[SerializeField]
	private Rotate _rotate;

	private System.Action _action;
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private GameObject _muzzleFlash;

	[SerializeField]
	private GameObject _damageTrigger;


	[SerializeField]
	private GameObject _repairUI;
	
	[SerializeField]
	private Transform _fillTransform;

	/// <summary>
	/// Full y scale of the repair bar, reached when _repair reaches 1.
	/// </summary>
	private float _fillMax = 0.6262982f;

	
	private float _repair;
	
	[SerializeField]
	private GameObject _arrow;

	[SerializeField]
	private AudioSource _repairAudio;

	private System.Action _actionRepairSound;

	/// <summary>
	/// Reset each Update, so OnTriggerStay advances the repair at most once between frames, even
	/// with several player colliders or physics steps.
	/// </summary>
	private int counter;
	
	void Start () 
	{
		_repairAudio.volume = 0;
		_actionRepairSound = RepairSoundActionOff;


		StartBroken ();
	}

	
	void Update ()
	 {
		counter = 0;
		_action ();
	}

	private void ActionBroken()
	 {
		_actionRepairSound ();
	}

	private void ActionFixed()
	 {
	}


	private void StartBroken()
	 {
		_action = ActionBroken;


		_animator.Play ("broken", 0, 0f);
		_rotate.enabled = false;
		_muzzleFlash.SetActive (false);
		_damageTrigger.SetActive (false);
		_repairUI.SetActive (false);

	}

	private void StartFixed()
	{
		_action = ActionFixed;

		_animator.Play ("gun1", 0, 0f);
		_rotate.enabled = true;
		_muzzleFlash.SetActive (true);
		_damageTrigger.SetActive (true);
		_repairUI.SetActive (false);

		// Fixed mode never calls the sound delegate, so zeroing the volume here keeps the audio
		// silent.
		_repairAudio.volume = 0;
	}

	private void OnTriggerEnter(Collider other)
	{
		var tag = other.tag;
		
		if (tag == "Player")
		{
			if (_action == ActionBroken)
			{
				if (!_repairUI.activeSelf)
				{
					// The arrow and repair UI change only on entry while broken; leaving does not
					// hide the UI again.
					_arrow.SetActive(false);
					_repairUI.SetActive(true);
				}
				
				_actionRepairSound = RepairSoundActionOn;
				
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		var tag = other.tag;

		if (tag == "Player")
		{
			if (_action == ActionBroken)
			{
				counter++;
				if (counter < 2)
				{
					Vector3 fillLocalScale = _fillTransform.localScale;
					// The bar uses the value from before this frame's increment.
					fillLocalScale.y = Mathf.Lerp(0f, _fillMax, _repair);
					_fillTransform.localScale = fillLocalScale;
				
					// 0.2 per second, so repair finishes after 5 s inside; after 2.5 s the bar is
					// at half of _fillMax.
					_repair += Time.deltaTime * 0.2f;
					if (_repair > 1f)
					{

						StartFixed();
					}
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		var tag = other.tag;
		
		if (tag == "Player")
		{

			_actionRepairSound = RepairSoundActionOff;
		}
	}
	
	
	private void RepairSoundActionOn()
	{
		if (_repairAudio.volume < 0.8f)
		{
			// Rises by frame time, so it reaches 0.8 in about 0.8 s.
			_repairAudio.volume += Time.deltaTime;
		}
	}
	
	private void RepairSoundActionOff()
	{
		if (_repairAudio.volume > 0f)
		{
			_repairAudio.volume -= Time.deltaTime;
		}
	}
}
