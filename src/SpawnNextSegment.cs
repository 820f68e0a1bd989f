/*
 * Stores serialized segment prefabs, a next-object anchor, a fences list and a road flag, plus
 * fixed distances of 10 and 30.
 */
using UnityEngine;

public class SpawnNextSegment : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _nextSegments;

    private int _spawnNextDist = 10;
    private int _destroyDist = 30;
    private bool _spawnedNext = false;

    [SerializeField]
    private Transform _nextObjectPosition;

    [SerializeField]
    public FencesList fencesList;

    [SerializeField]
    private bool IsRoad = true;

}
