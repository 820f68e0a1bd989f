/*
 * Switches between the game's full-screen UI panels so that one is shown at a time: each Set
 * method first hides every panel and closes the privacy banner, then activates its own panel.
 * Start opens the in-game HUD, and only the pause screen brings the privacy banner back.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour
{
  [SerializeField]
  private GameUI _gameUI;

  [SerializeField]
  private GamePausedUI _gamePausedUI;

  [SerializeField]
  private GameObject _missionCompleteUI;

  [SerializeField]
  private GameObject _youDiedUI;

  [SerializeField]
  private GameObject _uiGameComplete;

  [SerializeField]
  private MatchOverUI _matchOverUI;

  [SerializeField]
  private PrivacyPolicy _privacyPolicy;

  /// <summary>
  /// Shared reset for every Set method; new panels have to be added here or they stay visible when
  /// another panel opens.
  /// </summary>
  private void DisableUI()
  {
    _gameUI.gameObject.SetActive(false);
    _gamePausedUI.gameObject.SetActive(false);
    _missionCompleteUI.gameObject.SetActive(false);
    _youDiedUI.gameObject.SetActive(false);
    _matchOverUI.gameObject.SetActive(false);
    _uiGameComplete.gameObject.SetActive(false);
    _privacyPolicy.ClosePolicyBannerGUI();
  }

  private void Start()
  {
    SetGameUI();
  }

  public void SetMatchOverUI(bool player1won)
  {
    DisableUI();
    _matchOverUI.gameObject.SetActive(true);
    // Init runs after activation, so the panel's text objects are switched on a live hierarchy.
    _matchOverUI.Init(player1won);
  }

  public void SetGameUI()
  {
    DisableUI();
    _gameUI.gameObject.SetActive(true);
  }

  public void SetGamePausedUI()
  {
    DisableUI();
    _gamePausedUI.gameObject.SetActive(true);
    // Opened after DisableUI, because DisableUI closes the banner.
    _privacyPolicy.ActivateBanner();
  }

  public void SetMissionCompleteUI()
  {
    DisableUI();
    _missionCompleteUI.gameObject.SetActive(true);
  }

  public void SetYouDiedUI()
  {
    DisableUI();
    _youDiedUI.gameObject.SetActive(true);
  }

  public void SetGameCompleteUI()
  {
    DisableUI();
    _uiGameComplete.gameObject.SetActive(true);
  }
}
