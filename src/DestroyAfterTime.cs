/*
 * Destroys its GameObject once the scaled time since its first Update reaches TimerMax; a TimerMax
 * of 0 destroys it in the first frame.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float TimerMax;

    private float _timer;

    void Update()
    {
        _timer += Time.deltaTime;

        if (_timer >= TimerMax)
        {
            Destroy(gameObject);
        }
    }
}
