/*
 * On start, adds one random amount between -_variation and +_variation to all three scale axes.
 * With the default of 0.5, a scale of 1 becomes anything from 0.5 to 1.5.
 */
using System;
using UnityEngine;

public class ScaleVariation : MonoBehaviour
{
    [SerializeField]
    private float _variation = 0.5f;

    void Start ()
    {
        float value = UnityEngine.Random.Range(-_variation, _variation);
        transform.localScale = new Vector3(transform.localScale.x + value, transform.localScale.y + value, transform.localScale.z + value);
    }

}
