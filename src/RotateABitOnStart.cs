/*
 * On start, with even odds, turns the object about Y by a whole number of degrees from -20 to 19.
 */
using System;
using UnityEngine;


public class RotateABitOnStart : MonoBehaviour
{
    void Start()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
			transform.Rotate(0, UnityEngine.Random.Range(-20, 20), 0);
        }
    }
}
