/*
 * Registers itself as GameModel.PlayerHealth in Start and turns damage into a health drop and two
 * events.
 */
using UnityEngine;

public class csPlayerHealth : MonoBehaviour
{
    void Start()
    {
        GameModel.PlayerHealth = this;
    }

    public void PlayerHealth(float damage)
    {
        // Damage is subtracted as it is, with no floor at 0; the change event fires before the
        // flash event.
        GameModel.Health -= damage;
        GameModel.OnHealthChangeInvoke();
        GameModel.OnHealthbarFlashDamageInvoke();
    }
}
