/*
 * Spawns TennisBackgrounds/Beach<index> at the origin in Start, turned 180° about y when flagged.
 * The index is static, so a choice made with SelectRandom (0 to 5) or SelectIndex applies to every
 * later instance.
 */
using UnityEngine;
using System;

public class TennisBackground : MonoBehaviour
{
    [SerializeField]
    private bool _rotate180 = false;

    private static int _index = 0;

    void Start()
    {
        GameObject bg = GameFactory.CreateGameObject("TennisBackgrounds/Beach" + _index, Vector3.zero, Quaternion.identity);

        if (_rotate180)
        {
            bg.transform.Rotate(0f,180f,0f);
        }
    }

    public static void SelectRandom()
    {
        _index = UnityEngine.Random.Range(0, 6);
    }

    public static void SelectIndex(int index)
    {
        _index = index;
    }
}
