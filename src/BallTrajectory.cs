using UnityEngine;

/// <summary>
/// The points a hit ball flies through; Points[PointOfFirstBounce] is where it first comes down.
/// </summary>
public class BallTrajectory : MonoBehaviour
{
    [SerializeField]
    public Transform[] Points;

    [SerializeField]
    public int PointOfFirstBounce;
}
