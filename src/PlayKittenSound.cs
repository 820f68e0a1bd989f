/*
 * Plays the kitten sound through the shared sounds controller once, when the object starts.
 */
using UnityEngine;

public class PlayKittenSound : MonoBehaviour
{
    void Start()
    {
        GameModel.SoundsController.PlayKitten();
    }

    void Update()
    {

    }
}
