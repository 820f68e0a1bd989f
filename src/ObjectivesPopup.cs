/*
 * Holds serialized references to a popup object and its objective text and icon; Start and Update
 * are empty.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ObjectivesPopup : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _objectiveText;

    [SerializeField]
    private GameObject _popup;

    [SerializeField]
    private Image _objectiveIcon;

    void Start ()
    {
    }

    void Update()
    {
    }

}
