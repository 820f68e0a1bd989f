/*
 * Holds serialized references to an objective's icon, text, checkmark image and failed-mark
 * sprite; Start and LateUpdate have empty bodies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using lib.Core;

public class ObjectiveIcon : MonoBehaviour
{
    [SerializeField]
    private Image _objectiveIcon;

    [SerializeField]
    private TextMeshProUGUI _objectiveText;

    private Action _action;

    [SerializeField]
    private Image _checkmark;

    [SerializeField]
    private Sprite _failedMark;

    private void Start()
    {
    }

    private void LateUpdate()
    {
    }
}
