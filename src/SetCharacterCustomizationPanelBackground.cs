/*
 * After a 0.02 s Invoke delay, sets the shared customization controller's background panel to the
 * inspector color.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCharacterCustomizationPanelBackground : MonoBehaviour
{
    [SerializeField]
    private Color _color;

    void Start()
    {
        Invoke("Init", 0.02f);
    }

    private void Init()
    {
        CharacterCustomizationController.Instance.BackgroundPanel.color = _color;
    }
}
