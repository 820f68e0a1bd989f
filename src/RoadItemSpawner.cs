/*
 * Spawns one randomly chosen road item when the spawner starts, but only if the spawner is level
 * with or ahead of the player on X. It picks Z from optional bounds or fixed offsets, adds
 * optional X jitter and pavement height, clamps Z to the bounds and publishes them to GameModel.
 * It then instantiates, rotates and parents the item under the spawner. Barricade spawners also
 * pass the item's FencesList to the next-segment spawner.
 */
using System;
using UnityEngine;

public class RoadItemSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _items;     

    [SerializeField]
    private bool _isBarricade;

    [SerializeField]
    private bool _randomXPosition;

    [SerializeField]
    private SpawnNextSegment _spawnNextSegments;

    [SerializeField]
    private bool _pavementHeightFix;

    [SerializeField]
    private Transform _maxZTransform;

    [SerializeField]
    private Transform _minZTransform;

    [SerializeField]
    private float _randomXPositionMaxOffset = 5;

    [SerializeField]
    private bool _canBeOnPavement = true;    // y :  0.55

    [SerializeField]
    private bool _randomZPosition = true;

    [SerializeField]
    private bool _randomRotation = true;

    // Use this for initialization
    void Start ()
    {
        // Spawners behind the player spawn nothing; GameModel.PlayerTransform must already be set
        // when this runs.
        if (transform.position.x < GameModel.PlayerTransform.position.x)
        {
            return;
        }
        // Integer Range excludes the length, so any index it returns is valid for a non-empty
        // array.
        int itemToSpawn = UnityEngine.Random.Range(0, _items.Length);
        Vector3 pos = transform.position;


        if (_maxZTransform != null && _minZTransform != null)
        {
            if (_randomZPosition)
            {
                // The min and max transforms give absolute Z values, so Z is drawn between them.
                pos.z = UnityEngine.Random.Range(_minZTransform.position.z, _maxZTransform.position.z);
            }
        }
        else if (_randomZPosition)
        {
            if (_canBeOnPavement)
            {
                // Without both bounds, Z shifts by -8.3 to 7 around the spawner when pavement is
                // allowed, and by -3 to 3 otherwise.
                pos.z += UnityEngine.Random.Range(-8.3f, 7f);
            }

            else
            {
                pos.z += UnityEngine.Random.Range(-3f, 3f);
            }
        }
        


        if (_randomXPosition)
        {
            pos.x += UnityEngine.Random.Range(-_randomXPositionMaxOffset, _randomXPositionMaxOffset);
        }

        if (_pavementHeightFix)
        {
            // Outside Z 6.7 to 15 the item is raised to pavement height 0.55; for example, z 4
            // gets y 0.55, while z 10 keeps the spawner's height.
            if (pos.z < 6.7f || pos.z > 15f)
            {
                pos.y = 0.55f;
            }
        }



        // Clamping applies even when Z was not randomized. Each spawner with bounds overwrites
        // GameModel's limits with its own.
        if (_maxZTransform != null)
        {
            if (pos.z > _maxZTransform.position.z)
            {
                pos.z = _maxZTransform.position.z;
            }
            GameModel.MaxZ = _maxZTransform.position.z;
        }
        if (_minZTransform != null)
        {
            if (pos.z < _minZTransform.position.z )
            {
                pos.z = _minZTransform.position.z;
            }
            GameModel.MinZ = _minZTransform.position.z;
        }

        // The spawner itself moves to the chosen point, so the item and its trigger end up sitting
        // at the spawner's position.
        transform.position = pos;

        GameObject item = Instantiate(_items[itemToSpawn], pos, Quaternion.identity);
        // Renames the spawner after the spawned item.
        this.gameObject.name = "RoadItems = " + item.name;
        RoadItem roadItem = item.GetComponent<RoadItem>();
        Transform transparentTrigger = null;
        bool limitRotationNearScreen = false;
        if (roadItem != null)
        {
            if (roadItem.TransparentTrigger != null)
            {
                transparentTrigger = roadItem.TransparentTrigger;
                // The trigger is moved under the spawner before the item rotates, so the random
                // rotation does not turn it.
                transparentTrigger.parent = transform;
            }
            limitRotationNearScreen = roadItem.LimitRotationNearScreen;
        }
        if (_randomRotation)
        {
            // Restricted items face one of four whole-degree ranges, each with 25 percent odds:
            // 160 to 189, 333 to 379, 64 to 89, or 250 to 269. For example, two draws above 0.5
            // pick 160 to 189.
            if (limitRotationNearScreen)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        item.transform.Rotate(0, UnityEngine.Random.Range(160, 190), 0);
                    }
                    else
                    {
                        item.transform.Rotate(0, UnityEngine.Random.Range(333, 380), 0);
                    }
                }
                else
                {
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        item.transform.Rotate(0, UnityEngine.Random.Range(64, 90), 0);
                    } else
                    {
                        item.transform.Rotate(0, UnityEngine.Random.Range(250, 270), 0);
                    }
                }
            } else
            {
                // Otherwise the item gets any whole degree from 0 to 359.
                item.transform.Rotate(0, UnityEngine.Random.Range(0, 360), 0);
            }
        }

        item.transform.parent = transform;
        if (transparentTrigger != null)
        {
            transparentTrigger.parent = transform;
        }
        if (_isBarricade)
        {
            _spawnNextSegments.fencesList = item.GetComponent<FencesList>();    // next segment will spawn from here
        }
    }

    void Update ()
    {
    }
}
