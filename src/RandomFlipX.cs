/*
 * On start, mirrors the object on X with even odds by negating its local X scale, and logs the
 * object's name when it flips.
 */
using System;
using UnityEngine;

public class RandomFlipX : MonoBehaviour
{
    void Start ()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            Debug.Log(gameObject.name);
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
}
