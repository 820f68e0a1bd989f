/*
 * Switches rain particle emission between wet and dry spells. Start begins with rain 30 percent of
 * the time. Update then runs whichever state delegate is current. Each state adds frame time and,
 * past its limit, starts the other state, which resets the timer and draws a new limit.
 */
using System;
using UnityEngine;

public class RainController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] _particles;

    private Action _action;

    private float _timer = 0;
    private float _timerNext = 0;

    // Use this for initialization
    void Start()
    {
        if (UnityEngine.Random.value > 0.7f)
        {
            StartActionRain();
        }
        else
        {
            StartActionNoRain();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        _action();
    }

    private void ActionRainEnabled()
    {
        _timer += Time.deltaTime;
        if (_timer > _timerNext)
        {
            StartActionNoRain();
        }
    }
    private void ActionNoRain()
    {
        _timer += Time.deltaTime;
        if (_timer > _timerNext)
        {
            StartActionRain();
        }
    }
    private void StartActionRain()
    {
        _action = ActionRainEnabled;
        _timer = 0;
        // Integer Range excludes 80, so each spell lasts 40 to 79 whole seconds.
        _timerNext = UnityEngine.Random.Range(40, 80);
        SetRainEnabled(true);
    }
    private void StartActionNoRain()
    {
        _action = ActionNoRain;
        _timer = 0;
        _timerNext = UnityEngine.Random.Range(40, 80);
        SetRainEnabled(false);
    }
    private void SetRainEnabled (bool isEnabled)
    {
        // Applies the same on or off setting to every listed particle system.
        for (var i = 0; i < _particles.Length; i++)
        {
            _particles[i].enableEmission = isEnabled;
        }
    }
}
