/*
 * Gives every listed renderer the same material, picked once in Start; the integer Random.Range
 * never returns the array length.
 */
using UnityEngine;

public class SetRandomMaterial : MonoBehaviour
{
    [SerializeField]
    private Material[] _materials;

    [SerializeField]
    private Renderer[] _renderers;

    // Use this for initialization
    void Start ()
    {
        int index = Random.Range(0, _materials.Length);

        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].material = _materials[index];
        }
	}
	
	void Update ()
    {
	
	}
}
