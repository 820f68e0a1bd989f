/*
 * Drives the in-game HUD: attack buttons, gold counter, health and armor bars, energy and cyber
 * glows, and the white and black screen fades. It listens to static GameModel events while
 * enabled, and Init must run to reset fades and popups, wire the attack buttons and size the armor
 * bar. Gold events only move a target value, and Update eases the displayed amount toward it each
 * frame. Start publishes the component through the static Instance, and Init registers it as
 * GameModel.GameUI.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameUI : MonoBehaviour
{
  [SerializeField]
  private Button _buttonSlice;
  [SerializeField]
  private CanvasGroup _buttonSliceCanvasGroup;

  [SerializeField]
  private Button _buttonLob;
  [SerializeField]
  private CanvasGroup _buttonLobCanvasGroup;

  [SerializeField]
  private Button _buttonVolley;
  [SerializeField]
  private CanvasGroup _buttonVolleyCanvasGroup;

  [SerializeField]
  private Button _buttonEnergyAttack;
  [SerializeField]
  private Image _buttonEnergyAttackImage;

  [SerializeField]
  private TextMeshProUGUI _goldText;
  [SerializeField]
  private Image _healthBar;
  [SerializeField]
  private Animator _healthBarAnimation;
  [SerializeField]
  private Animator _goldGlow;

  /// <summary>
  /// Displayed and target gold: UpdateGoldText moves the first toward the second every frame.
  /// </summary>
  float _activeGoldCount;
  float _finalGoldCount;

  [SerializeField]
  private Image _armorBar;
  [SerializeField]
  private Image _armorFrame;
  [SerializeField]
  private Animator _armorBarAnimation;

  [SerializeField]
  private GameObject _uiReachTheExit;

  [SerializeField]
  private Animator _uiFadeBlack;
  [SerializeField]
  private GameObject _uiGameComplete;

  [SerializeField]
  private Image _powerEnergyFillImage;
  [SerializeField]
  private GameObject _energyBarFillGlow;
  [SerializeField]
  private Animator _energyBarIconExplAnim;
  [SerializeField]
  private GameObject _energyAttackButton;

  [SerializeField]
  private Image _cyberEnergyFillImage;
  [SerializeField]
  private GameObject _cyberBarFillGlow;
  [SerializeField]
  private Animator _cyberBarIconExplAnim;
  [SerializeField]
  private Image _buttonCyberAttackImage;

  [SerializeField]
  private Animator _fadeOutWhite;

  [SerializeField]
  public GameObject ScoreUI;

  [SerializeField]
  private Text _debugText;

  public static GameUI Instance;

  /// <summary>
  /// Subscriptions are paired one for one with OnDisable; the events are static, so leaving one
  /// attached would keep calling into a disabled or destroyed HUD.
  /// </summary>
  private void OnEnable()
  {
    GameModel.OnCollectCoins += UpdateGoldCount;
    GameModel.OnHealthChanged += UpdateHealthBar;
    GameModel.OnHealthbarFlash += FlashHealthBar;
    GameModel.OnGoldFlash += FlashGold;

    GameModel.OnHealthbarFlashDamage += FlashHealthBarDamage;
  }

  private void OnDisable()
  {
    GameModel.OnCollectCoins -= UpdateGoldCount;
    GameModel.OnHealthChanged -= UpdateHealthBar;
    GameModel.OnHealthbarFlash -= FlashHealthBar;
    GameModel.OnGoldFlash -= FlashGold;

    GameModel.OnHealthbarFlashDamage -= FlashHealthBarDamage;
  }

  public void SetEnergyBarGlow(bool active)
  {
    _energyBarFillGlow.SetActive(active);
    // The glow object and the icon animator are switched together, so the animator stops when the
    // glow is hidden.
    _energyBarIconExplAnim.enabled = active;
  }

  public void SetCyberBarGlow(bool active)
  {
    _cyberBarFillGlow.SetActive(active);
    _cyberBarIconExplAnim.enabled = active;
  }

  private void Start()
  {
    Instance = this;

    // In tournament mode, writes the stage followed by the names for opponent indices 0 to 3, one
    // per line.
    if (GameModel.TennisGameMode == TennisGameMode.Tournament)
    {
      string newline = Environment.NewLine;

      _debugText.text = "Stage " + TournamentRegistry.CurrentStage + newline;
      _debugText.text += "0." + OpponentNames.GetNameStringByIndex(TournamentRegistry.GetOpponentNameIndex(0)) + newline;
      _debugText.text += "1. " + OpponentNames.GetNameStringByIndex(TournamentRegistry.GetOpponentNameIndex(1)) + newline;
      _debugText.text += "2. " + OpponentNames.GetNameStringByIndex(TournamentRegistry.GetOpponentNameIndex(2)) + newline;
      _debugText.text += "3. " + OpponentNames.GetNameStringByIndex(TournamentRegistry.GetOpponentNameIndex(3)) + newline;
    }
  }

  public void PlayFadeToWhite()
  {
    _fadeOutWhite.gameObject.SetActive(true);
    _fadeOutWhite.Play("FadeToWhite");
    _fadeOutWhite.speed = 1f;
  }

  public void PlayFadeFromWhite()
  {
    _fadeOutWhite.gameObject.SetActive(true);
    _fadeOutWhite.Play("FadeFromWhite");
    _fadeOutWhite.speed = 1f;
    // Invoke finds the method by its name string, so renaming DisableFadeFromWhite stops the
    // overlay from being hidden without any compile error.
    Invoke("DisableFadeFromWhite", 0.5f);
  }

  /// <summary>
  /// Plays the same clip at 0.15 speed and hides the overlay after 1.2 seconds, giving a slower and
  /// shorter-lived fade than PlayFadeFromWhite's 1.0 speed and 0.5 seconds.
  /// </summary>
  public void PlayFadeFromWhiteAfterLooseTournamentMatch()
  {
    _fadeOutWhite.gameObject.SetActive(true);
    _fadeOutWhite.Play("FadeFromWhite");
    Invoke("DisableFadeFromWhite", 1.2f);
    _fadeOutWhite.speed = 0.15f;
  }

  private void DisableFadeFromWhite()
  {
    _fadeOutWhite.gameObject.SetActive(false);
  }

  private void AddListenerSlice(csPlayerAttack playerAttack)
  {
    // Adds a new EventTrigger component on every call, so listeners accumulate if this runs more
    // than once; PointerDown fires on press instead of on release, as a Button click would.
    EventTrigger trigger = _buttonSlice.gameObject.AddComponent<EventTrigger>();
    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = EventTriggerType.PointerDown;
    // The callback is a UnityEvent of BaseEventData, so the attack method must accept a
    // BaseEventData argument.
    entry.callback.AddListener(playerAttack.SliceAttack);
    trigger.triggers.Add(entry);
  }

  private void AddListenerLob(csPlayerAttack playerAttack)
  {
    EventTrigger trigger = _buttonLob.gameObject.AddComponent<EventTrigger>();
    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = EventTriggerType.PointerDown;
    entry.callback.AddListener(playerAttack.LobAttack);
    trigger.triggers.Add(entry);
  }

  private void AddListenerVolley(csPlayerAttack playerAttack)
  {
    EventTrigger trigger = _buttonVolley.gameObject.AddComponent<EventTrigger>();
    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = EventTriggerType.PointerDown;
    entry.callback.AddListener(playerAttack.VolleyAttack);
    trigger.triggers.Add(entry);
  }

  public void Init()
  {
    SetEnergyBarGlow(false);
    SetCyberBarGlow(false);
    
    // The lost-match flag is read and cleared here, so only the first Init after a tournament loss
    // gets the slow fade.
    if (GameModel.LostTournamentMatch)
    {
      PlayFadeFromWhiteAfterLooseTournamentMatch();
      GameModel.LostTournamentMatch = false;
    }
    else
    {
      PlayFadeFromWhite();
    }

    _uiGameComplete.SetActive(false);
    _uiReachTheExit.SetActive(false);
    GameModel.GameUI = this;

    // If no csPlayerAttack exists in the scene, the three buttons get no press handlers.
    csPlayerAttack playerAttack = FindObjectOfType<csPlayerAttack>();

    if (playerAttack != null)
    {
      AddListenerSlice(playerAttack);
      AddListenerLob(playerAttack);
      AddListenerVolley(playerAttack);
    }

    // Both values start at the current gold, so the counter shows the real amount at once instead
    // of counting up from zero.
    _activeGoldCount = GameModel.Gold;
    _finalGoldCount = GameModel.Gold;
    UpdateGoldCount();

    UpdateHealthBar();

    _armorBar.gameObject.SetActive(false);
    _armorFrame.gameObject.SetActive(false);

    int armorMax = GameModel.ArmorMax;
    if(armorMax > 0)
    {
      _armorBar.gameObject.SetActive(true);
      _armorFrame.gameObject.SetActive(true);

      // Width scales with maximum armor, with a floor of 0.8. For example, ArmorMax 100 gives 0.7,
      // which is raised to 0.8, while 200 gives 1.4. The current width is multiplied, not a stored
      // base width.
      float armorScaleFactor = armorMax * 0.007f;
      Debug.Log("armorScaleFactor = " + armorScaleFactor);
      if (armorScaleFactor < 0.8f)
        armorScaleFactor = 0.8f;
      _armorBar.rectTransform.sizeDelta = new Vector2(_armorBar.rectTransform.sizeDelta.x * armorScaleFactor, _armorBar.rectTransform.sizeDelta.y);
      _armorFrame.rectTransform.sizeDelta = new Vector2(_armorFrame.rectTransform.sizeDelta.x * armorScaleFactor, _armorFrame.rectTransform.sizeDelta.y);
    }
  }

  private void Update()
  {
    UpdateGoldText();
  }

  public void ActivateReachTheExitPopup()
  {
    _uiReachTheExit.SetActive(true);
  }

  /// <summary>
  /// True while the slice Button is enabled; all three Set*ButtonEnabled methods write that flag.
  /// </summary>
  public bool CanAttackRange
  {
    get
    {
      return _buttonSlice.enabled;
    }
  }

  /// <summary>
  /// Only the slice Button's enabled state changes; lob and volley stay clickable and are only
  /// dimmed to 0.3 alpha through their canvas groups.
  /// </summary>
  public void SetAttackRangeButtonEnabled(bool isActive)
  {
    if (_buttonSlice != null)
    {
      _buttonSlice.enabled = isActive;

      if (isActive)
      {
        _buttonSliceCanvasGroup.alpha = 1f;
        _buttonLobCanvasGroup.alpha = 1f;
        _buttonVolleyCanvasGroup.alpha = 1f;
      }
      else
      {
        _buttonSliceCanvasGroup.alpha = 0.3f;
        _buttonLobCanvasGroup.alpha = 0.3f;
        _buttonVolleyCanvasGroup.alpha = 0.3f;
      }
    }
  }

  public void SetEnergyAttackRangeButtonEnabled(bool isActive)
  {
    if (_buttonSlice != null)
    {
      _buttonSlice.enabled = isActive;

      // Only the alpha channel of the image changes, so its tint stays as it is.
      if (isActive)
      {
        _buttonEnergyAttackImage.color = new Color(
          _buttonEnergyAttackImage.color.r,
          _buttonEnergyAttackImage.color.g,
          _buttonEnergyAttackImage.color.b,
          1f);
      }
      else
      {
        _buttonEnergyAttackImage.color = new Color(
          _buttonEnergyAttackImage.color.r,
          _buttonEnergyAttackImage.color.g,
          _buttonEnergyAttackImage.color.b,
          0.3f);
      }
    }
  }

  public void SetCyberAttackRangeButtonEnabled(bool isActive)
  {
    if (_buttonSlice != null)
    {
      _buttonSlice.enabled = isActive;

      if (isActive)
      {
        _buttonCyberAttackImage.color = new Color(
          _buttonCyberAttackImage.color.r,
          _buttonCyberAttackImage.color.g,
          _buttonCyberAttackImage.color.b,
          1f);
      }
      else
      {

        _buttonCyberAttackImage.color = new Color(
          _buttonCyberAttackImage.color.r,
          _buttonCyberAttackImage.color.g,
          _buttonCyberAttackImage.color.b,
          0.3f);
      }
    }
  }

  public void UpdateGoldCount()
  {

    _finalGoldCount = GameModel.Gold;
  }

  private void UpdateGoldText()
  {

    // The rate per second is 0.14 plus half the displayed-to-target ratio, so counting speeds up
    // as it nears the target. For target 10, it is 0.14 at 0 and 0.39 at 5.
    if (_activeGoldCount < _finalGoldCount)
    {
      _activeGoldCount += Time.deltaTime * (0.14f + (_activeGoldCount / _finalGoldCount) * 0.5f);
    }
    else if (_activeGoldCount >= _finalGoldCount)
    {
      _activeGoldCount = _finalGoldCount;

    }

    _goldText.text = _activeGoldCount.ToString("0.00") + " " + Language.Get("KG");


    // The string is the two-decimal amount, a space and the localized unit; once it is longer than
    // 8 characters, the font drops from 26 to 17.
    _goldText.fontSize = 26;
    if (_goldText.text.Length > 8)
    {
      _goldText.fontSize = 17;
    }
  }

  public void FlashHealthBar()
  {
    _healthBarAnimation.Play("HealthCollectFx", 0, 0f);
  }

  public void FlashHealthBarDamage()
  {
    // A damage flash is started only when the current state has passed one full play, so repeated
    // hits do not keep restarting a clip that is still running.
    if (!IsHealthBarPlaying())
    {
      _healthBarAnimation.Play("Damage", 0, 0f);
    }

    if (!IsArmorBarPlaying())
    {
      _armorBarAnimation.Play("Damage", 0, 0f);
    }
  }

  public void FlashGold()
  {
    _goldGlow.Play("GoldGlow", 0, 0f);
  }

  public void UpdateHealthBar()
  {
    // Health is taken on a 0 to 100 scale, so 75 fills three quarters of the bar.
    _healthBar.fillAmount = GameModel.Health / 100f;
    _armorBar.fillAmount = GameModel.Armor / GameModel.ArmorMax;
  }

  private bool IsHealthBarPlaying()
  {
    // normalizedTime counts loops, so the state is still playing while it is under 1.
    return 1f >
     _healthBarAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime;
  }

  private bool IsArmorBarPlaying()
  {
    return 1f >
     _armorBarAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime;
  }

  public void StartFadeBlack()
  {
    _uiFadeBlack.gameObject.SetActive(true);
    _uiFadeBlack.Play("FadeBlack");
  }

  public void StartGameComplete()
  {
    _uiGameComplete.SetActive(true);
  }
}
