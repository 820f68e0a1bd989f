/*
 * Loads a prefab by its Resources path and places a copy of it, with no rotation when none is
 * given.
 */
using UnityEngine;

public static class GameFactory
{
    public static GameObject CreateGameObject(string path, Vector3 position)
    {
        return CreateGameObject(path, position, Quaternion.identity);
    }

    public static GameObject CreateGameObject(string path, Vector3 position, Quaternion rotation)
    {
        // Resources.Load gives null for a missing path or for an asset that is not a GameObject,
        // and Instantiate then throws ArgumentException.
        return Object.Instantiate(Resources.Load(path) as GameObject, position, rotation);
    }
}
