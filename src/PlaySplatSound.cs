/*
 * Plays the splat sound through the shared sounds controller once, when the object starts.
 */
using UnityEngine;

public class PlaySplatSound : MonoBehaviour
{
    void Start()
    {
        GameModel.SoundsController.PlaySplat();
    }

    void Update()
    {

    }
}
