/*
 * Loads the TextMeshPro font at Fonts/<language>_FONT for the current language (RU loads
 * Fonts/RU_FONT) and applies it; for RU it also sets the top margin to 15.
 */
using TMPro;
using UnityEngine;

public class SetTMProFontOnLocalization : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _textMesh;


    void Start()
    {
        string lang = Language.CurrentLanguage().ToString();
        string resString = "Fonts/" + lang + "_FONT";
        TextMeshProFont fontAsset = Resources.Load(resString) as TextMeshProFont;
        Debug.Log("fontAsset = " + fontAsset);
        _textMesh.font = fontAsset;

        if (lang == "RU")
        {
            Vector4 margin = _textMesh.margin;
            margin.y = 15f;
            _textMesh.margin = margin;
        }
    }
    void Update()
    {
        
    }
}
