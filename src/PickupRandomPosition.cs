/*
 * On start, moves the object along its local Z by a random whole number from -7 to 6.
 */
using System;
using UnityEngine;

public class PickupRandomPosition : MonoBehaviour
{
    void Start ()
    {
        transform.Translate (0, 0, UnityEngine.Random.Range (-7, 7));
    }

    void Update ()
    {

    }
}
