/*
 * On start, with even odds, turns the object about Y by a whole number of degrees from 0 to 359.
 */
using System;
using UnityEngine;

public class RotateOnStart : MonoBehaviour
{
    void Start ()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            transform.Rotate(0, UnityEngine.Random.Range(0, 360), 0);
        }
    }
}
