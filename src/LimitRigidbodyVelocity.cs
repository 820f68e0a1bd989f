/*
 * Each frame, clamps the rigidbody's speed to maxSpeed while keeping its direction.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class LimitRigidbodyVelocity : MonoBehaviour
{
  [SerializeField]
  private Rigidbody _rigidbody;

  public float maxSpeed = 10;

  private void Update()
  {
    if (_rigidbody.velocity.magnitude > maxSpeed)
    {
      _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, maxSpeed);
    }
  }
}
