/*
 * Remembers the last fence or road item this body hit and, when asked, parents itself to it and
 * then removes this component.
 */
using UnityEngine;

public class MakeRigidbodyChild : MonoBehaviour
{
  public Transform CollisionTransform;

  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.tag == "Fence" ||
      collision.gameObject.tag == "RoadItem")
    {
      CollisionTransform = collision.transform;
    }
    else if (collision.gameObject.tag != "DeadBody")
    {
      CollisionTransform = null;
    }
  }

  public void TrySetChild()
  {
    if (CollisionTransform != null)
    {
      transform.parent = CollisionTransform;
    }

    // The component removes itself even when there is no parent to set, so this works only once.
    Destroy(this);
  }
}
