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
        // The multiplier is 0 to 4, and 4 equals 0, so no turn has double the odds. The delay of
        // 0.2 seconds lets the spawner's own rotation run first.
        transform.Rotate(0, 90 * UnityEngine.Random.Range(0, 5), 0);
    }
}
