/*
 * On start, deactivates the anchor object with probability _value, which gives even odds at the
 * default of 0.5. Otherwise it sets the boss's attack sound to this object's configured sound.
 */
using System;
using UnityEngine;

public class SailorBossAnchor : MonoBehaviour
{
    [SerializeField]
    private csBoss _csBoss;

    [SerializeField]
    private float _value = 0.5f;

    [SerializeField]
    private EnemyAttackSoundTypes _soundToSet;

    void Start ()
    {
        if (UnityEngine.Random.value < _value)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            _csBoss.attackSound = _soundToSet;
        }
    }
}
