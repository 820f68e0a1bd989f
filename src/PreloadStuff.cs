/*
 * Holds a serialized array of objects; Start and Update have empty bodies.
 */
using UnityEngine;

public class PreloadStuff : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _preloadObjects;
    void Start ()
    {
    }

    void Update ()
    {

    }
}
