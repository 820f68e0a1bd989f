/*
 * Update runs every frame but performs no work.
 */
using UnityEngine;

public class SetAmbientColors : MonoBehaviour
{
	void Update ()
    {
    }
}
