/*
 * On start, turns the object 180 degrees about Y with even odds.
 */
using System;
using UnityEngine;

public class RandomRotate180 : MonoBehaviour
{
    void Start ()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            transform.Rotate(0, 180f, 0);
            
        }
    }
}
