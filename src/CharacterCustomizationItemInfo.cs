/*
 * Price and percent for one customization item, set only through the constructor.
 */
using UnityEngine;

public class CharacterCustomizationItemInfo
{
    public CharacterCustomizationItemInfo(float price, float percent)
    {
        Price = price;
        Percent = percent;
    }

    public float Price { get; private set; }
    public float Percent { get; private set; }
}
