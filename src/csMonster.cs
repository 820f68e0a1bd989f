/*
 * Counts hits down from 100 life and destroys its GameObject once life reaches 0 or less; a
 * negative damage value adds life.
 */
using UnityEngine;

public class csMonster : MonoBehaviour
{
    [SerializeField]
    private int _life = 100;

    public void MonsterLife(int damage)
    {
        _life -= damage;

        if (_life <= 0)
        {
            Destroy(gameObject);
        }
    }
}
