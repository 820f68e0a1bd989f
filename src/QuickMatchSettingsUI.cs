/*
 * Quick-match settings screen that writes each choice straight into GameModel. Start sets the mode
 * to QuickMatch, then replays the saved match type and difficulty through the same handlers the UI
 * calls. This way the arrows, the percentage label and the model agree from the first frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class QuickMatchSettingsUI : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI _textAIDifficultyValue;

    [SerializeField]
    private Slider _difficultySlider;

    [SerializeField]
    private GameObject[] _gameModeArrows;

	private int _selectedMode;

    [SerializeField]
    private AudioSource _buttonSound;

    public void PlayButtonSound()
    {
        _buttonSound.Play();
    }
    void Start ()
    {
        GameModel.TennisGameMode = TennisGameMode.QuickMatch;
        _difficultySlider.value = GameModel.Difficulty;
        _selectedMode = GameModel.QuickMatchType;
		OnSelectMatchType(_selectedMode);
		OnDifficultySliderValueChanged ();
	}

	void Update ()
    {
	}

	/// <summary>
	/// Index 0, 1 or 2 selects a single game, best of 3 or best of 5, and sets GamesInMatch to 1, 3
	/// or 5. The index must stay within 0 to 2 because UpdateArrowMatchType uses it to pick an
	/// arrow before this mapping runs.
	/// </summary>
	public void OnSelectMatchType (int amount)
	{
		_selectedMode = amount;

		UpdateArrowMatchType ();
        GameModel.QuickMatchType = _selectedMode;
		if (amount == 0) {
			GameModel.QuickMatchTypeEnum = QuickMatchType.SingleMatch;
            GameModel.GamesInMatch = 1;
		} else if (amount == 1) {
			GameModel.QuickMatchTypeEnum = QuickMatchType.BestOf3;
            GameModel.GamesInMatch = 3;
        } else if (amount == 2) {
            GameModel.QuickMatchTypeEnum = QuickMatchType.BestOf5;
            GameModel.GamesInMatch = 5;
        }
    }
	public void OnDifficultySliderValueChanged ()
	{
        // The label shows a truncated percentage; for example, a slider value of 0.456 gives 45.6,
        // which shows as "45%".
        int value = (int)(_difficultySlider.value * 100f);
		_textAIDifficultyValue.text = value + "%";
		GameModel.Difficulty = _difficultySlider.value;
	}

	/// <summary>
	/// Hides all three arrows, then shows only the selected one.
	/// </summary>
	private void UpdateArrowMatchType ()
	{
		_gameModeArrows [0].SetActive (false);
		_gameModeArrows [1].SetActive (false);
		_gameModeArrows [2].SetActive (false);


		_gameModeArrows [_selectedMode].SetActive (true);
	}

}
