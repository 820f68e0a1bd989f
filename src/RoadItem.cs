/*
 * A destructible road obstacle. Trigger contact with the attacking player or a PowerAttack object
 * calls OnDamage. Once Health falls below zero, Destroy runs a single time and turns the item into
 * physics debris: it removes the helper components, widens the transparency trigger, spawns an
 * explosion effect and launches the rigidbody. It also swaps in destroyed materials, counts the
 * item in GameModel and retags it Debris. Shortly afterwards FinalDestroy removes only this
 * script, so the debris object stays in the scene.
 */
using System;
using UnityEngine;

public class RoadItem : MonoBehaviour
{
    /// <summary>
    /// Optional transparency trigger. Start looks up its TransparentItemTrigger, and
    /// RoadItemSpawner reparents it under the spawner.
    /// </summary>
    public Transform TransparentTrigger;
    private TransparentItemTrigger _transparentRoadItemTrigger;

    public bool LimitRotationNearScreen;

    /// <summary>
    /// Health must fall strictly below zero. With the default of 1, one hit of 2 leaves -1 and
    /// destroys the item.
    /// </summary>
    public float Health = 1;

    

    [SerializeField]
    private Material _materialDestroyed;

    [SerializeField]
    private Renderer[] _renderers; // including TransparentTrigger.

	[SerializeField]
	private Rigidbody _rigidBody;

    [SerializeField]
    private DestroyOverlapping _destroyOverlapping;

    [SerializeField]
    private DestroyObjectsNearScreen _destroyObjectsNearScreen;

    [SerializeField]
    private RoadItemTypes _roadItemType;

    [SerializeField]
    private bool _addDestroyTimerToDebris = false;

    [SerializeField]
    private float _debrisDestroyTime = 0.5f;

    [SerializeField]
    private bool _destructible = true;

    /// <summary>
    /// Guards Destroy against a second run, since OnTriggerStay can keep delivering damage every
    /// physics step.
    /// </summary>
    private bool _destroyed;


    /// <summary>
    /// Base force for the debris launch: X and Z each get 0 to 170, and Y gets 0 to 510.
    /// </summary>
    private int explForce = 170;
    // Use this for initialization
    void Start ()
    {
        if (TransparentTrigger != null)
        {
            _transparentRoadItemTrigger = TransparentTrigger.GetComponent<TransparentItemTrigger>();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnDamage (float amount)
    {
        if (_destructible)
        {
            Health -= amount;
            if (Health < 0)
            {
                Destroy();
            }
        }
    }

    /// <summary>
    /// This parameterless Destroy belongs to the class; the calls with an argument inside it go to
    /// Unity's Object.Destroy.
    /// </summary>
    private void Destroy ()
    {
        if (_destroyed)
            return;
        _destroyed = true;
        if (_destroyOverlapping != null)
        {
            Destroy(_destroyOverlapping);
        }
        if (_destroyObjectsNearScreen != null)
        {
            Destroy(_destroyObjectsNearScreen);
        }
        if (TransparentTrigger != null)
        {
            if (_transparentRoadItemTrigger != null)
            {
                _transparentRoadItemTrigger.SetMaterialsDestroyed();
                _transparentRoadItemTrigger.gameObject.AddComponent<UpdateTransparentTriggerPosition>().Init(transform);
            }
            // Triples the trigger's X scale around the debris.
            TransparentTrigger.localScale = new Vector3(TransparentTrigger.localScale.x * 3, TransparentTrigger.localScale.y, TransparentTrigger.localScale.z);
        }
		GameFactory.CreateGameObject ("Game/ExplosionVisualOnly", transform.position, Quaternion.identity);
        _rigidBody.mass = 2f;
		// With kinematic off, gravity and the added force can move the debris.
		_rigidBody.isKinematic = false;
		_rigidBody.useGravity = true;
		_rigidBody.AddForce(explForce * UnityEngine.Random.value, explForce * UnityEngine.Random.value * 3, explForce * UnityEngine.Random.value);

        SetDestroyedMaterial();
        GameModel.IncreaseDestroyedItemCount(_roadItemType);
        transform.gameObject.tag = "Debris";
        if (_addDestroyTimerToDebris)
        {
            gameObject.AddComponent<DestroyAfterTime>().TimerMax = _debrisDestroyTime;
        }
        // After 0.02 seconds, FinalDestroy applies the destroyed material again and then removes
        // only this script.
        Invoke("FinalDestroy", 0.02f);
    }

    void FinalDestroy()
    {
        SetDestroyedMaterial();
        Destroy(this);
    }

    private void SetDestroyedMaterial ()
    {
        bool isTransparent = false;
        // Uses the transparent destroyed material if the trigger reports the item as transparent
        // at that moment, and the opaque one otherwise.
        if (_transparentRoadItemTrigger != null)
        {
            isTransparent = _transparentRoadItemTrigger.IsTransparent;
        }
        if (isTransparent == false)
        {
            for (var i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                {
                    _renderers[i].material = MaterialRefrences.Instance.MaterialDestroyed;
                }
            }
        }
        else
        {
            for (var i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                {
                    _renderers[i].material = MaterialRefrences.Instance.MaterialDestroyedTransparent;
                }
            }
        }
    }

    private void OnTriggerEnter (Collider other)
    {
        ProcessTrigger(other);
    }

    /// <summary>
    /// Damage also comes from Stay, so an object that was already overlapping when the attack began
    /// still breaks the item.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        ProcessTrigger(other);
    }

    private void ProcessTrigger(Collider other)
    {
        if (GameModel.PlayerAttacking && other.gameObject.tag == "Player")
        {
            // A damage of 2 is enough to break an item at its default Health in one hit.
            OnDamage(2f);
        }
        // For Hammer power
        if (other.gameObject.tag == "PowerAttack")
        {
            OnDamage(2f);
        }
    }
}
