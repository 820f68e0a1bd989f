/*
 * Only in scenes named Game or Outro2, swaps this renderer's shared material for the inspector
 * material 0.1 s after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetMaterialWhiteColor : MonoBehaviour
{
    [SerializeField]
    private Material _gameMaterial;

    void Start ()
    {
        if (SceneManager.GetActiveScene().name == "Game" || SceneManager.GetActiveScene().name == "Outro2")
        {
            Invoke("SetColor", 0.1f);
        }
    }
	
	void Update ()
    {
	
	}

    private void SetColor()
    {
        GetComponent<Renderer>().sharedMaterial = _gameMaterial;
    }
}
