/*
 * Plays the explosion sound through the shared sounds controller once, when the object starts.
 */
using UnityEngine;

public class PlayExplosionSound : MonoBehaviour
{
    void Start ()
    {
		GameModel.SoundsController.PlayExplosion ();
    }
}
