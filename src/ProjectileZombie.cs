/*
 * Explodes a zombie after 2 or 3 seconds of being on screen, because the timer advances only while
 * a camera renders it. It then spawns an explosion effect half a unit up, updates GameModel's
 * zombie count and enemy list, and destroys itself.
 */
using System;
using UnityEngine;

public class ProjectileZombie : MonoBehaviour
{
    private float _timer = 0;
    private float _timerMax = 1;

    [SerializeField]
    private Renderer _renderer;

	void Start ()
    {
        // Integer Range excludes 4, so the limit is 2 or 3 seconds.
        _timerMax = UnityEngine.Random.Range(2, 4);
	}

	void Update ()
    {
		if (_renderer.isVisible)
        {
            _timer += Time.deltaTime;
            if (_timer > _timerMax)
            {
                Vector3 pos = transform.position;
                pos.y += 0.5f;
                GameFactory.CreateGameObject("Game/ZombieExplodeFx", pos);
                GameModel.ActiveZombieCount--;
                GameModel.RemoveEnemy(transform);
                Destroy(gameObject);
            }
        }
	}
}
