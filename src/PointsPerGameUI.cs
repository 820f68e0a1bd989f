/*
 * Links three toggles to GameModel.MaxPointsPerGame values of 5, 15 and 25. On each enable it
 * copies the stored value onto the toggles, and OnValueChanged writes back the value of the first
 * toggle that is on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PointsPerGameUI : MonoBehaviour
{
    [SerializeField]
    private Toggle[] _pointsToggles;

    private void OnEnable ()
    {
        Debug.Log("OnEnable MaxPointsPerGame = " + GameModel.MaxPointsPerGame);
        RefreshUI();
    }

    void Start ()
    {

    }

    void Update ()
    {

    }

    private void RefreshUI()
    {
        // A stored value other than 5, 15 or 25 leaves all three toggles off.
        _pointsToggles[0].isOn = GameModel.MaxPointsPerGame == 5;
        _pointsToggles[1].isOn = GameModel.MaxPointsPerGame == 15;
        _pointsToggles[2].isOn = GameModel.MaxPointsPerGame == 25;
        Debug.Log("MaxPointsPerGame = " + GameModel.MaxPointsPerGame);
    }


    public void OnValueChanged()
    {
        // If no toggle is on, the stored value stays unchanged.
        if (_pointsToggles[0].isOn)
        {
            GameModel.MaxPointsPerGame = 5;
        }
        else if (_pointsToggles[1].isOn)
        {
            GameModel.MaxPointsPerGame = 15;
        }
        else if (_pointsToggles[2].isOn)
        {
            GameModel.MaxPointsPerGame = 25;
        }
        Debug.Log("MaxPointsPerGame = " + GameModel.MaxPointsPerGame);
    }
}
