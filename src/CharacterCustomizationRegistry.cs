/*
 * Keeps the store's state in static arrays, indexed by each type's enum value and, for items, by
 * an item index from 0 to 4. Init must run before GetItemInfo returns anything but null. The get
 * and set methods read and write the arrays directly, and setting a colour tells no listener until
 * OnChangeItemColorInvoke is called.
 */
using System;
using UnityEngine;

/// <summary>
/// The store's state per type: items, what is bought, the active item, the item the store shows
/// and the uniform colour with its picker value. It lasts while the game runs.
/// </summary>
public static class CharacterCustomizationRegistry
{
    private const int TypeCount = 3;
    private const int ItemCount = 5;

    private static readonly CharacterCustomizationItemInfo[,] _items = new CharacterCustomizationItemInfo[TypeCount, ItemCount];
    private static readonly bool[,] _purchased = new bool[TypeCount, ItemCount];
    private static readonly int[] _activeIndex = new int[TypeCount];
    private static readonly int[] _menuSelectedIndex = new int[TypeCount];

    private static readonly bool[] _colorSet = new bool[TypeCount];
    private static readonly Color[] _colors = new Color[TypeCount];
    private static readonly float[] _colorValues = new float[TypeCount];

    public static event Action<CharacterCustomizationTypes> OnChangeColor;

    /// <summary>
    /// Item i is level i * 20; item 0 is free and owned. What was bought is kept.
    /// </summary>
    public static void Init()
    {
        for (int type = 0; type < TypeCount; type++)
        {
            for (int i = 0; i < ItemCount; i++)
            {
                // Items are made again on every Init: the first value is i * 25 (0, 25 ... 100)
                // and the level is i * 20 (0 ... 80).
                _items[type, i] = new CharacterCustomizationItemInfo(i * 25f, i * 20f);
            }

            _purchased[type, 0] = true;
            // The item the store shows snaps back to the active one, which is item 0 until
            // SetActiveItemIndex changes it.
            _menuSelectedIndex[type] = _activeIndex[type];
        }
    }

    public static int GetItemCount(CharacterCustomizationTypes type)
    {
        // Every type holds the same five items, so the count does not depend on the type.
        return ItemCount;
    }

    public static CharacterCustomizationItemInfo GetItemInfo(CharacterCustomizationTypes type, int index)
    {
        // (int)type follows the enum order Shirt, Shorts, Shoes; an index outside 0 to 4 throws
        // IndexOutOfRangeException.
        return _items[(int)type, index];
    }

    public static bool GetIsItemPurchased(CharacterCustomizationTypes type, int index)
    {
        return _purchased[(int)type, index];
    }

    public static void PurchaseItem(CharacterCustomizationTypes type, int index)
    {
        // Buying only sets the flag; nothing here checks or spends gold.
        _purchased[(int)type, index] = true;
    }

    public static int GetActiveItemIndex(CharacterCustomizationTypes type)
    {
        return _activeIndex[(int)type];
    }

    public static void SetActiveItemIndex(CharacterCustomizationTypes type, int index)
    {
        _activeIndex[(int)type] = index;
    }

    public static int GetMenuSelectedIndex(CharacterCustomizationTypes type)
    {
        return _menuSelectedIndex[(int)type];
    }

    public static void SetMenuSelectedIndex(CharacterCustomizationTypes type, int index)
    {
        _menuSelectedIndex[(int)type] = index;
    }

    public static bool GetIsColorSet(CharacterCustomizationTypes type)
    {
        return _colorSet[(int)type];
    }

    public static Color GetItemColor(CharacterCustomizationTypes type)
    {
        return _colors[(int)type];
    }

    public static float GetColorValue(CharacterCustomizationTypes type)
    {
        return _colorValues[(int)type];
    }

    public static void SetColor(CharacterCustomizationTypes type, Color color, float value)
    {
        // Until SetColor first runs for a type, GetIsColorSet is false and GetItemColor returns
        // the default Color.
        _colorSet[(int)type] = true;
        _colors[(int)type] = color;
        _colorValues[(int)type] = value;
    }

    public static void OnChangeItemColorInvoke(CharacterCustomizationTypes type)
    {
        // Callers raise this after SetColor; it does nothing when no listener is attached.
        OnChangeColor?.Invoke(type);
    }
}
