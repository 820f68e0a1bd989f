/*
 * Drives one customization row for a single item type. Init reads the active item and item count
 * from CharacterCustomizationRegistry. Next and Previous cycle a local selection, store it as the
 * menu selection and redraw the row. Buy spends gold and then activates the item. Each action ends
 * in RefreshButtonVisuals, which shows one of three state buttons and can also show the colour
 * picker.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CharacterCustomizationButton : MonoBehaviour
{

    [SerializeField]
    private CharacterCustomizationTypes _type;

    [SerializeField]
    private GameObject _buttonActivate;
    [SerializeField]
    private GameObject _buttonActivated;
    [SerializeField]
    private GameObject _buttonBuy;

    [SerializeField]
    private TextMeshProUGUI _percent;

    [SerializeField]
    private TextMeshProUGUI _price;

    /// <summary>
    /// The item shown in this row, which can differ from the registry's active item. It indexes
    /// _sprites, so _sprites needs at least _itemsCount entries.
    /// </summary>
    private int _selectedItemIndex;
    private int _itemsCount;
    /// <summary>
    /// Reloaded on every RefreshButtonVisuals, and OnButtonBuy reads the price from it.
    /// </summary>
    private CharacterCustomizationItemInfo _itemInfo;


    [SerializeField]
    private Image _previewImage;
    [SerializeField]
    private Sprite[] _sprites;

    [SerializeField]
    private ColorPicker _colorPicker;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
        // The row opens on the item currently in use, and the visuals are drawn from that index.
        LoadItemInfo();
        RefreshButtonVisuals();
    }

    private void LoadItemInfo()
    {
        int activeItemIndex = CharacterCustomizationRegistry.GetActiveItemIndex(_type);
        _selectedItemIndex = activeItemIndex;
        _itemsCount = CharacterCustomizationRegistry.GetItemCount(_type);
    }

    private void RefreshButtonVisuals()
    {

        // The picker starts hidden on each redraw and is shown again below only for an activated
        // item above index 0.
        if (_colorPicker != null)
            _colorPicker.gameObject.SetActive(false);

        _itemInfo = CharacterCustomizationRegistry.GetItemInfo(_type, _selectedItemIndex);

        _price.text = _itemInfo.Price + " " + Language.Get("KG");
        // The level label is the index times 20; for example, index 3 reads "LVL  60".
        _percent.text = Language.Get("LVL") + "  " + _selectedItemIndex * 20;

        bool isActivated = CharacterCustomizationRegistry.GetActiveItemIndex(_type) == _selectedItemIndex;
        bool isPurchased = CharacterCustomizationRegistry.GetIsItemPurchased(_type, _selectedItemIndex);
        Debug.Log(gameObject.name + "  " + _type + ",_selectedItemIndex = " + _selectedItemIndex + " isPurchased =" + isPurchased);
        // All three state buttons are cleared so exactly one is shown below. Activated takes
        // priority over purchased, and purchased over buy.
        _buttonActivate.SetActive(false);
        _buttonActivated.SetActive(false);
        _buttonBuy.SetActive(false);
        _previewImage.sprite = _sprites[_selectedItemIndex];

        if (isActivated)
        {
            _buttonActivated.SetActive(true);

        }
        else
        {
            if (isPurchased)
            {
                _buttonActivate.SetActive(true);
            }
            else
            {
                _buttonBuy.SetActive(true);
            }
        }

        // Index 0 never gets a colour picker. For any other activated item without a colour, the
        // picker is set to 1 and the registry's colour-change event is raised.
        if (_selectedItemIndex > 0)
        {
            if (_colorPicker != null)
            {
                if (isActivated)
                {
                    _colorPicker.gameObject.SetActive(true);

                    if (CharacterCustomizationRegistry.GetIsColorSet(_type) == false)
                    {
                        _colorPicker.SetValue(1);
                        CharacterCustomizationRegistry.OnChangeItemColorInvoke(_type);
                    }
                }
            }
        }

    }


    public void OnButtonNext()
    {
        _selectedItemIndex++;
        // Wraps around: with 5 items, index 4 moves to 0. OnButtonPrevious wraps 0 back to 4.
        if (_selectedItemIndex > _itemsCount - 1)
        {
            _selectedItemIndex = 0;
        }

        CharacterCustomizationRegistry.SetMenuSelectedIndex(_type, _selectedItemIndex);

        CharacterCustomizationController.Instance.characterCustomizationVisuals.Refresh();
        RefreshButtonVisuals();
        CharacterCustomizationController.Instance.PlayButtonSound();
    }

    public void OnButtonPrevious()
    {
        _selectedItemIndex--;
        if (_selectedItemIndex < 0)
        {
            _selectedItemIndex = _itemsCount - 1;
        }

        CharacterCustomizationRegistry.SetMenuSelectedIndex(_type, _selectedItemIndex);

        CharacterCustomizationController.Instance.characterCustomizationVisuals.Refresh();
        RefreshButtonVisuals();
        CharacterCustomizationController.Instance.PlayButtonSound();
    }

    /// <summary>
    /// Changes only the shown item. Unlike the arrow buttons, it neither stores the menu selection
    /// nor refreshes the character preview.
    /// </summary>
    public void SetIndex(int index)
    {
        _selectedItemIndex = index;

        RefreshButtonVisuals();
    }


    public void OnButtonBuy()
    {
        float cost = _itemInfo.Price;

        Debug.Log("cost = " + cost);

        // The whole price must be covered; for example, 9.5 gold cannot buy an item costing 10.
        if (GameModel.Gold >= cost)
        {
            GameModel.Gold -= cost;
            CharacterCustomizationRegistry.PurchaseItem(_type, _selectedItemIndex);
            AnalyticsIntegration.LogEvent("Purchased " + _type + " " + _percent.text);
            CharacterCustomizationController.Instance.RefreshGold();
            CharacterCustomizationController.Instance.ShowUpgradeLight();
            // A bought item is activated at once. OnButtonActivate already redraws the row, and
            // the next line redraws it again.
            OnButtonActivate();
            RefreshButtonVisuals();

        }
        else
        {
            NotificationWindow.Instance.ShowNotification("Not enough gold :(");
        }
    }

    public void OnButtonActivate()
    {
        // Makes the shown index the active item, so the redraw that follows shows the activated
        // state.
        CharacterCustomizationRegistry.SetActiveItemIndex(_type, _selectedItemIndex);

        CharacterCustomizationController.Instance.characterCustomizationVisuals.Refresh();
        RefreshButtonVisuals();
    }
}
