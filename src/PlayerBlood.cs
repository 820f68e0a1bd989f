/*
 * Spawns the blood prefab at this object's position whenever GameModel raises
 * OnHealthbarFlashDamage. It listens only while enabled, so the static event never calls a
 * disabled object.
 */
using UnityEngine;

public class PlayerBlood : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefabBlood;

    private void OnEnable ()
    {
        GameModel.OnHealthbarFlashDamage += CreatePlayerBlood;
    }

    private void OnDisable ()
    {
        GameModel.OnHealthbarFlashDamage -= CreatePlayerBlood;
    }

    private void CreatePlayerBlood ()
    {
        Instantiate(_prefabBlood, this.transform.position, Quaternion.identity);
    }
}
