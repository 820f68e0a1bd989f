/*
 * Plays a timed outro: it hides the fade object, shows it after _startFadeTime seconds (2.5 by
 * default) and loads _nextSceneName after _startNextSceneTime seconds (7 by default). A missing
 * fade object is skipped, and only the scene load runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OutroScene : MonoBehaviour
 {
	[SerializeField]
	private GameObject _fade;

	[SerializeField]
	private float _startFadeTime = 2.5f;

	
	[SerializeField]
	private float _startNextSceneTime = 7.0f;

	[SerializeField]
	private string _nextSceneName = "Outro1";



	void Start ()
	 {
		if (_fade != null) {
			_fade.SetActive(false);		
		}

		Invoke ("StartFade", _startFadeTime);
		
		Invoke ("LoadNextScene", _startNextSceneTime);
	}
	
	void Update ()
	 {}

	private void StartFade()
	 {
		if (_fade != null) {
			_fade.SetActive(true);		
		}
	}

	private void LoadNextScene ()
	 {
		SceneManager.LoadScene (_nextSceneName);
	}
}
