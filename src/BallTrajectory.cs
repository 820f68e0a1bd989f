using UnityEngine;

/// <summary>
/// The points a hit ball flies through; the ball counts as bounced once it has passed
/// Points[PointOfFirstBounce - 1].
/// </summary>
public class BallTrajectory : MonoBehaviour
{
    [SerializeField]
    public Transform[] Points;

    [SerializeField]
    public int PointOfFirstBounce;
}
