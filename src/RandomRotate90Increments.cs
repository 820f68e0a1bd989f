using System;
using UnityEngine;

public class RandomRotate90Increments : MonoBehaviour
{
    private int[] rotations;
    void Start ()
    {
        Invoke("Rotate", 0.2f);
    }

    private void Rotate()
    {
        // The multiplier is 0 to 3, one of the four facings with equal odds. The delay of
        // 0.2 seconds lets the spawner's own rotation run first.
        transform.Rotate(0, 90 * UnityEngine.Random.Range(0, 4), 0);
    }
}
