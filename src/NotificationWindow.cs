/*
 * A modal message box: ShowNotification opens it with the given text, and OnButtonOk closes it.
 * Start publishes the static Instance and hides the window.
 */
using UnityEngine;
using TMPro;

public class NotificationWindow : MonoBehaviour
{
    public static NotificationWindow Instance;

    [SerializeField]
    private TextMeshProUGUI _notificationText;

    [SerializeField]
    private GameObject _window;

    public void Start ()
    {
        Instance = this;
        _window.SetActive(false);
    }

    public void ShowNotification (string text)
    {
        _window.SetActive(true);
        _notificationText.text = text;
    }


    public void OnButtonOk ()
    {
        _window.SetActive(false);
    }
}
