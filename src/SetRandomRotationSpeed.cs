using UnityEngine;

public class SetRandomRotationSpeed : MonoBehaviour
{
    [SerializeField]
    private Rotate _rotate;

    [SerializeField]
    private float _min;

    [SerializeField]
    private float _max = 1f;

    // Use this for initialization
    void Start ()
    {
        // Only the Y axis spins; Random.Range on floats can return _max itself.
        _rotate.Vector = new Vector3(0f, Random.Range(_min, _max), 0f);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
