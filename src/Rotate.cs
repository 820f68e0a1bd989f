using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField]
    public Vector3 Vector;

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        // The rotation is applied per frame with no deltaTime, so the speed depends on frame rate.
        transform.Rotate(Vector);
    }
}
