using UnityEngine;

/// <summary>
/// The character model: per type, one model per store item, of which only the item the store
/// shows is on.
/// </summary>
public class CharacterCustomizationVisuals : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _shirts;

    [SerializeField]
    private GameObject[] _shorts;

    [SerializeField]
    private GameObject[] _shoes;

    [SerializeField]
    public Transform BallHitPoint;

    public void Refresh()
    {
        ShowItem(_shirts, CharacterCustomizationTypes.Shirt);
        ShowItem(_shorts, CharacterCustomizationTypes.Shorts);
        ShowItem(_shoes, CharacterCustomizationTypes.Shoes);
    }

    private void ShowItem(GameObject[] items, CharacterCustomizationTypes type)
    {
        int index = CharacterCustomizationRegistry.GetMenuSelectedIndex(type);

        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(i == index);
        }
    }
}
