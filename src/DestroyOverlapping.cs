/*
 * A MonoBehaviour with no members, so adding it changes nothing on its own.
 */
using UnityEngine;

public class DestroyOverlapping : MonoBehaviour
{
}
