/*
 * Runs the store screen. Start publishes the singleton and initialises the registry. It then fills
 * the gold label, calls Init on each row button, refreshes the preview, fades in from black and
 * loads the player name. The Play and Map buttons, and the Escape key, fade to black and then load
 * a scene one second later through Invoke. Row buttons call back through Instance for sound, the
 * gold label, the upgrade light and the preview.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterCustomizationController : MonoBehaviour
{
    public static CharacterCustomizationController Instance;


    [SerializeField]
    private Animator _fadeToBlack;

    [SerializeField]
    private CharacterCustomizationButton[] _customizationButtons;

    [SerializeField]
    private TextMeshProUGUI _textGoldCount;

    [SerializeField]
    public CharacterCustomizationVisuals characterCustomizationVisuals;

    [SerializeField]
    private AudioSource _buttonSound;

    [SerializeField]
    private Transform _upgradeLightPosition;

    public UnityEngine.UI.Image BackgroundPanel;

    [SerializeField]
    private InputField _inputFieldName;

    public void PlayButtonSound()
    {
        _buttonSound.Play();
    }

    // Use this for initialization
    void Start()
    {
        // Row button handlers reach this object through Instance, so it is set first.
        Instance = this;
        AnalyticsIntegration.LogEvent("Loaded Store Screen");
        // Runs before Refresh because each button's Init reads the registry.
        CharacterCustomizationRegistry.Init();

        Refresh();

        characterCustomizationVisuals.Refresh();

        _fadeToBlack.gameObject.SetActive(true);
        _fadeToBlack.Play("FadeOutBlack");

        RefreshNameInput();
    }

    void Update()
    {
        // Escape behaves like the map button.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnButtonMap();
    }

    private void StartFadeBlack()
    {
        _fadeToBlack.gameObject.SetActive(true);
        // Restarts the clip at normalized time 0 on layer 0, so a second press replays the fade
        // from the beginning.
        _fadeToBlack.Play("FadeBlack", 0, 0.0f);
    }

    public void OnButtonPlay()
    {
        PlayButtonSound();

        StartFadeBlack();

        // The one-second delay lets the fade play before the scene changes; OnButtonMap does the
        // same.
        Invoke("LoadGameScene", 1.0f);
    }

    public void OnButtonMap()
    {
        PlayButtonSound();

        StartFadeBlack();

        Invoke("LoadMapScene", 1.0f);
    }

    private void LoadGameScene()
    {
        SceneManager.LoadScene("GameVolleyball");
    }

    private void LoadMapScene()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void RefreshGold()
    {
        // Gold is shown with two decimals; for example, 12.5 shows as "12.50".
        _textGoldCount.text = GameModel.Gold.ToString("0.00") + " " + Language.Get("KG") ;
    }

    private void Refresh()
    {
        RefreshGold();

        for (int i = 0; i < _customizationButtons.Length; i++)
        {
            _customizationButtons[i].Init();
        }

    }

    public void ShowUpgradeLight()
    {

        GameFactory.CreateGameObject("UpgradeLight", _upgradeLightPosition.position);

    }

    private void CreateObjectivesUI()
    {
        GameFactory.CreateGameObject("FullScreenObjectiveUI", new Vector3(100, 100, 100));
    }


    public void RefreshNameInput()
    {

        // Copies the stored name into the field; SaveNameInput writes the field back to GameModel.
        _inputFieldName.text = GameModel.PlayerName;
    }

    public void SaveNameInput()
    {
        GameModel.PlayerName = _inputFieldName.text;
    }

}
