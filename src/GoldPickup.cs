/*
 * Spawns a random phone model inside phone-type pickups, then polls itself at a random interval
 * and destroys the pickup if it moves vertically too fast or rises above a height of 2.
 */
using UnityEngine;

public class GoldPickup : MonoBehaviour
{
  [SerializeField]
  private GameObject[] _prefabs;
  public GoldPickupType GoldPickupType;
  [SerializeField]
  private Rigidbody _rigidbody;
    
  // Use this for initialization
  void Start ()
  {
		
    if(GoldPickupType == GoldPickupType.LargePhones ||
      GoldPickupType == GoldPickupType.SmallPhones)
    {
      // The integer overload of Random.Range excludes its maximum, so the index is always inside
      // the array.
      int index = UnityEngine.Random.Range(0, _prefabs.Length);
      GameObject go = GameObject.Instantiate(_prefabs[index], transform.position, Quaternion.identity);
      go.transform.parent = transform;
      // Random yaw of 0 to 359 whole degrees, then a uniform 1.4 times scale based on the x scale.
      go.transform.Rotate(0f, UnityEngine.Random.Range(0, 360), 0f);

      float scale = go.transform.localScale.x * 1.4f;
      go.transform.localScale = new Vector3(scale, scale, scale);

    }

    // Random.value is in [0, 1], so each pickup gets a fixed period between 0.5 and 1.5 seconds
    // and pickups do not all check on the same frame.
    InvokeRepeating("CheckVelocityNHeight", 0f, UnityEngine.Random.value + 0.5f);
  }

  private void CheckVelocity()
  {
    if (_rigidbody != null)
    {
      if (Mathf.Abs(_rigidbody.velocity.y) > 0.4f)
      {
        Destroy(gameObject);
      }
    }
  }

  private void CheckHeight()
  {
    if (transform.position.y > 2f)
    {
      Destroy(gameObject);
    }
  }

  private void CheckVelocityNHeight()
  {
    CheckVelocity();
    CheckHeight();
  }
}
