/*
 * Spawns a turret through GameFactory at a randomly chosen pickup anchor and records the spawn x;
 * the other setup methods do nothing.
 */
using UnityEngine;

public class SegmentPickups : MonoBehaviour
{
    [SerializeField]
    private Transform[] _pickupPositions;

    private float _lastObjX;

    [SerializeField]
    private Transform _maxZTransform = null;

    // Use this for initialization
    void Start ()
    {
	
	}

    private void Init()
    {
    }

    private void CreateTurret()
    {
        int positionIndex = Random.Range(0, _pickupPositions.Length);
        Vector3 position = _pickupPositions[positionIndex].transform.position;
        // Z is drawn from 4.5 to 14 and, when a max-Z anchor is set, capped at its z, e.g. 12
        // becomes 10 under an anchor at 10.
        position.z = Random.Range(4.5f, 14f);

        if (_maxZTransform != null)
        {
            if (position.z > _maxZTransform.position.z)
            {
                position.z = _maxZTransform.position.z;
            }
        }

        GameObject obj = GameFactory.CreateGameObject("Game/Turret", position, Quaternion.identity);
        obj.transform.position = position;
        _lastObjX = position.x;
    }

    private void CreateStandardPickup()
    {
    }
}
