/*
 * Blinks an arrow: PlayAnimation toggles its visibility every 0.3 seconds and after 1.5 seconds
 * stops toggling and hides it.
 */
using UnityEngine;

public class ArrowBleep : MonoBehaviour {

    [SerializeField] private GameObject _arrow;

    public static ArrowBleep Instance;


	void Start ()
    {
        Instance = this;
        _arrow.SetActive(false);
	}

    public void PlayAnimation()
    {
      
        InvokeRepeating("UpdateAnimation", 0.0f, 0.3f);
        Invoke("StopAnim", 1.5f);

    }

    void UpdateAnimation()
    {

        _arrow.SetActive(!_arrow.activeSelf);
         
    }

    void StopAnim()
    {
        // The toggling is cancelled before hiding so that no later toggle shows the arrow again.
        CancelInvoke("UpdateAnimation");
        _arrow.SetActive(false);
    }
	
}
