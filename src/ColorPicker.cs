using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hue slider for one uniform type: its value becomes the type's colour, shown on the chosen
/// image and told to the items of that type.
/// </summary>
public class ColorPicker : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;

    [SerializeField]
    private CharacterCustomizationTypes _type;

    private Image _image;

    private void Awake()
    {
        _slider.onValueChanged.AddListener(SetValue);
    }

    public void SetImageToColor(Image image)
    {
        _image = image;
    }

    public void SetType(CharacterCustomizationTypes type)
    {
        _type = type;
    }

    /// <summary>
    /// Moves the slider to the stored value without recolouring: the stored colour (such as the
    /// main menu's defaults) stays as it is.
    /// </summary>
    public void ReloadSliderValue()
    {
        _slider.SetValueWithoutNotify(CharacterCustomizationRegistry.GetColorValue(_type));
    }

    public void SetValue(float value)
    {
        Color color = Color.HSVToRGB(value, 1f, 1f);
        CharacterCustomizationRegistry.SetColor(_type, color, value);

        // Only the uniform colour panel gives the picker an image.
        if (_image != null)
        {
            _image.color = color;
        }

        CharacterCustomizationRegistry.OnChangeItemColorInvoke(_type);
    }
}
