/*
 * Holds which set of attack sounds a boss uses.
 */
using UnityEngine;

public class csBoss : MonoBehaviour
{
    public EnemyAttackSoundTypes attackSound;
}
