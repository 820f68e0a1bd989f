/*
 * Destroys its own object the first time it collides with an object tagged RoadItem, and logs that
 * tag.
 */
using UnityEngine;

public class RoadItemsCollision : MonoBehaviour
{
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {

    }

    private void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.tag == "RoadItem")
        {
            Debug.Log(" collision.gameObject.tag = " + collision.gameObject.tag);
            Destroy(gameObject);
        }
    }
}
