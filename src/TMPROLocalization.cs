/*
 * Fills the required text component with the localized string for its key, calling
 * LocalizationRegistry.Init before the lookup.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPROLocalization : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _textMesh;

    [SerializeField]
    private string _langText;

    void Start()
    {
        LocalizationRegistry.Init();
        _textMesh.text = Language.Get(_langText);
    }
}
