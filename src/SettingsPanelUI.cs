/*
 * Binds the settings panel to GameModel. Each enable copies the bird and pass-through flags into
 * the toggles and shows the trail label. The button handlers write changes back and play a click
 * sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelUI : MonoBehaviour
{
    [SerializeField]
    private Toggle _toggleBirdEnabled;

    [SerializeField]
    private Toggle _toggleBallPassThroughPlayer;

    [SerializeField]
    private TextMeshProUGUI _textBallTrail;



    [SerializeField]
    private AudioSource _buttonSound;

    public void PlayButtonSound()
    {
        _buttonSound.Play();
    }

    private void OnEnable()
    {
        RefreshSettings();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void RefreshSettings()
    {
        // Label order matches GameModel.BallTrail values 0, 1 and 2, which TennisBall maps to
        // particles, trail renderer and no trail.
        string[] names = new string[] { "Ball Trail: Type A", "Ball Trail: Type B", "Ball Trail: Off" };
        _textBallTrail.text = names[GameModel.BallTrail];

        _toggleBirdEnabled.isOn = GameModel.BirdEnabled;
        _toggleBallPassThroughPlayer.isOn = GameModel.BallPassesThroughPlayer;
    }

    public void OnTogglePressed()
    {
        PlayButtonSound();
        GameModel.BirdEnabled = _toggleBirdEnabled.isOn;
        GameModel.BallPassesThroughPlayer = _toggleBallPassThroughPlayer.isOn;
    }


    public void OnPressButtonTrail()
    {
        PlayButtonSound();
        // Cycles 0 → 1 → 2 → 0, then refreshes the label.
        GameModel.BallTrail++;

        if (GameModel.BallTrail > 2)
        {
            GameModel.BallTrail = 0;
        }

        RefreshSettings();
    }
}
