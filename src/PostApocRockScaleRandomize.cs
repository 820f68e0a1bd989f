/*
 * Varies the rock's scale once on start. X and Z each grow by 0 to 50 percent. Y changes by -50 to
 * +30 percent of its own size, so a Y of 2 becomes anything from 1 to 2.6.
 */
using System;
using UnityEngine;

public class PostApocRockScaleRandomize : MonoBehaviour
{
    void Start ()
    {
        transform.localScale = 
            new Vector3(transform.localScale.x + transform.localScale.x * UnityEngine.Random.value * 0.5f,
            transform.localScale.y + UnityEngine.Random.Range(-transform.localScale.y * 0.5f, transform.localScale.y * 0.3f),
            transform.localScale.z + transform.localScale.z * UnityEngine.Random.value * 0.5f);
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
