/*
 * Data component that marks a pickup with its type and gold details.
 */
using UnityEngine;
using lib.Core;

public class Pickup : MonoBehaviour
{
    public PickupTypes PickupType;

    public GoldPickup GoldPickupInfo;
}
