/*
 * Drives the main menu: Start resets per-scene state, shows the mode select panel and sets default
 * uniform colours once, and each button handler plays a click sound, fades, then swaps panels or
 * loads a scene. Panel swaps go through DisableUI so only one panel shows at a time, and most run
 * through Invoke so they happen under the white fade. Invoke finds methods by name, so its string
 * arguments must match the method names exactly. Static fields on GameModel and csGameManager
 * carry the chosen mode, difficulty and points limit into the next scene.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	[SerializeField]
	private GameObject _blackFade;
	
	[SerializeField]
	private GameObject _uiModeSelect;
	
	[SerializeField]
	private GameObject _uiSettings;

	[SerializeField]
	private GameObject _uiPrivacyPolicy;

	[SerializeField]
	private QuickMatchSettingsUI _uiQUickMatchSettings;
	
	[SerializeField]
	private Animator _fadeWhiteInOut;

	/// <summary>
	/// Must match the state name in the fade Animator; PlayWhiteFade restarts that state from time
	/// 0 on layer 0.
	/// </summary>
	private string FADE_ANIM_NAME = "FadeWhiteInOut";


	[SerializeField]
	private GameObject _uiTournamentStartContinue;


	[SerializeField]
	private PrivacyPolicy _privacyPolicy;

	/// <summary>
	/// Static, so it outlives scene reloads and "App Start" is logged once per run even when the
	/// menu is entered again.
	/// </summary>
	private static bool _loggedAppStart = false;
	
	[SerializeField]
	private AudioSource _buttonSound;

	void Start()
	{
		OpponentNames.Init();

		GameModel.StartedFromGameScene = false;
		
		_blackFade.SetActive(false);
		
		_uiPrivacyPolicy.SetActive(true);
		
		SetUIMainMenu();
		
		if (!_loggedAppStart)
		{
			AnalyticsIntegration.LogEvent("App Start");
			_loggedAppStart = true;
		}
		
		// GameModel.SetDefaultColors guards this block, so colours picked later are not
		// overwritten when the menu loads again.
		if (!GameModel.SetDefaultColors)
		{
			CharacterCustomizationRegistry.SetColor(CharacterCustomizationTypes.Shirt, new Color(1f, 0.454f, 0.0f, 1f), 0.573f);
			
			CharacterCustomizationRegistry.SetColor(CharacterCustomizationTypes.Shorts, new Color(0.0f, 0.301f, 1f, 1f), 0.143f);
			
			CharacterCustomizationRegistry.SetColor(CharacterCustomizationTypes.Shoes, new Color(1f, 0.454f, 0.0f, 1f), 0.573f);
			
			GameModel.SetDefaultColors = true;
		}
		
	}

	void Update()
	{
		
	}

	public void PlayButtonSound()
	{
		_buttonSound.Play();
	}
	
	private void DisableFadeWhite()
	{
		_fadeWhiteInOut.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides every panel the SetUI methods switch between; the privacy policy panel and the fade
	/// objects are left alone.
	/// </summary>
	private void DisableUI()
	{
		_uiSettings.SetActive(false);
		_uiModeSelect.SetActive(false);
		_uiQUickMatchSettings.gameObject.SetActive(false);
		_uiTournamentStartContinue.gameObject.SetActive(false);
	}
	
	private void SetUIMainMenu()
	{
		DisableUI();
		
		_uiModeSelect.SetActive(true);
		
		_privacyPolicy.ActivateBanner();
	}
	
	
	private void SetUISettings()
	{
		AnalyticsIntegration.LogEvent("Main Menu Button: Settings");
		DisableUI();
		
		_uiSettings.SetActive(true);
	}
	
	/// <summary>
	/// Shown instead of the intro when a tournament is already in progress; it sets the mode but
	/// loads no scene.
	/// </summary>
	private void SetUIStartContinueTournament()
	{

		DisableUI();
		PlayButtonSound();
		AnalyticsIntegration.LogEvent("Main Menu Button: StartContinueTournament");
		_uiTournamentStartContinue.gameObject.SetActive(true);
		
		GameModel.TennisGameMode = TennisGameMode.Tournament;
		_privacyPolicy.ClosePolicyBannerGUI();
		
		DisableWhiteLater();
	}
	
	private void SetUIQuickMatchSettings()
	{
		DisableUI();
		
		AnalyticsIntegration.LogEvent("Main Menu Button: QuickMatchSettings");
		_uiQUickMatchSettings.gameObject.SetActive(true);
		
		GameModel.TennisGameMode = TennisGameMode.QuickMatch;
		
		_privacyPolicy.ClosePolicyBannerGUI();
		//Quick match standart
		csGameManager.MaxPointsPerGame = 25;
		// In the editor the limit drops to 5 points, replacing the 25 set just above.
		if (Application.isEditor)
		{
			csGameManager.MaxPointsPerGame = 5;
		}
		// The delay counts from this call, so after OnButtonQuickMatch the fade turns off at 0.2 +
		// 0.4 = 0.6 s.
		DisableWhiteLater();
	}
	
	public void OnButtonTournament()
	{		
		PlayButtonSound();
		AnalyticsIntegration.LogEvent("Main Menu Button: Tournament");
		TennisBackground.SelectRandom();
		
		// With no tournament in progress the intro scene loads at once; otherwise the
		// start/continue panel is shown.
		if (!TournamentRegistry.TournamentInProgress)
		{
			StartLoadTournamentIntro();
		}
		else
		{
			SetUIStartContinueTournament();
		}
	}

	public void OnNewTournament ()
	 {
		csGameManager.MaxPointsPerGame = GameModel.MaxPointsPerGame;
		PlayButtonSound();
		// Ending and then re-initialising discards the saved tournament; LoadTournamentIntro calls
		// InitTournament again 0.15 s later.
		TournamentRegistry.EndTournament();
		TournamentRegistry.InitTournament();
		
		StartLoadTournamentIntro();
	}
	
	private void DisableWhiteLater()
	{
		// 0.4 s keeps the fade object active past the 0.2 s panel switch.
		Invoke("DisableFadeWhite", 0.4f);
	}
	
	public void StartLoadTournamentIntro()
	{
		csGameManager.MaxPointsPerGame = GameModel.MaxPointsPerGame;
		PlayWhiteFade();
		PlayButtonSound();
		GameModel.TennisGameMode = TennisGameMode.Tournament;
		
		// Tournaments always start at this fixed middle difficulty, whatever the quick match
		// settings chose.
		GameModel.Difficulty = 0.5f;
		
		// The scene load waits 0.15 s, so the fade has already started before the level changes.
		Invoke("LoadTournamentIntro", 0.15f);
	}
	
	private void LoadTournamentIntro()
	{
		TournamentRegistry.InitTournament();
		Application.LoadLevel("TournamentIntro");
	}
	
	public void OnButtonQuickMatch()
	{
		PlayButtonSound();
		AnalyticsIntegration.LogEvent("Main Menu Button: QuickMatch");
		TennisBackground.SelectRandom();
		
		PlayWhiteFade();
		Invoke("SetUIQuickMatchSettings", 0.2f);
	}
	
	public void OnButtonBack()
	{
		PlayButtonSound();
		PlayWhiteFade();
		// The panel swaps at 0.2 s and DisableWhiteLater hides the fade at 0.4 s.
		Invoke("SetUIMainMenu", 0.2f);
		
		DisableWhiteLater();
	}
	
	public void OnButtonSettings()
	{
		PlayButtonSound();
		
		PlayWhiteFade();
		
		Invoke("SetUISettings", 0.2f);
		
		DisableWhiteLater();
	}
	
	
	private void PlayWhiteFade()
	{
		_fadeWhiteInOut.gameObject.SetActive(true);
		_fadeWhiteInOut.Play(FADE_ANIM_NAME, 0, 0);
	}
	
	
	public void OnButtonTraining()
	{
		PlayButtonSound();
		TennisBackground.SelectIndex(0);
		// Training uses the black fade instead of the white one and loads the game scene 0.4 s
		// later.
		_blackFade.SetActive(true);
		
		_privacyPolicy.ClosePolicyBannerGUI();
		
		GameModel.TennisGameMode = TennisGameMode.Training;
		
		Invoke("LoadGame", 0.4f);
	}
	
	public void LoadGame ()
	 {
		Application.LoadLevel("GameVolleyball");
	}

	public void LoadCharacterCustomization ()
	 {
		Application.LoadLevel("CharacterCustomization");
	}

	public void OnButtonLoadCharacterCustomization ()
	 {
		PlayButtonSound();
		
		// Customization is entered in quick match mode with a newly created opponent info object.
		GameModel.TennisGameMode = TennisGameMode.QuickMatch;
		GameModel.OpponentInfo = new EnemyTennisPlayerInfo();
		
		PlayWhiteFade();
		
		Invoke("LoadCharacterCustomization", 0.14f);
	}
}
