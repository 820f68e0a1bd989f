/*
 * Shows short full-screen pop-ups during a tennis match: point scores, ball-out calls, game, set
 * and match results, tie breaks and court invasions. Each public method sets the award icon (or
 * hides it), sets the animator to half speed, and may log an analytics event and play a sound. It
 * then passes the text and font size to ShowNotification. ShowNotification opens the score panel,
 * plays the FullScreenScore animation and schedules Deactivate two seconds later. In Training mode
 * the Display methods and BallOut return at once, and ShowNotification itself shows nothing, so
 * DisplayTieBreakStart and OnCourtInvasion only hide the icon and change animator speed there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NotificationUI : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private GameObject _scoreUI;

    [SerializeField]
    private Text _scoreText;

    /// <summary>
    /// Static handle set in Start. It is null until the first Start runs, and if several components
    /// exist, the last one to start wins.
    /// </summary>
    public static NotificationUI Instance;

    [SerializeField]
    private Image _imageAward;

    [SerializeField]
    private Sprite _spriteWonPoint;

    [SerializeField]
    private Sprite _spriteWonGame;

    [SerializeField]
    private Sprite _spriteWonSet;

    [SerializeField]
    private Sprite _spriteWonMatch;

    [SerializeField]
    private Sprite _spriteCheckmark;

    [SerializeField]
    private Sprite _spriteFailedMark;

    void Start ()
    {
        _scoreUI.SetActive (false);
        Instance = this;
    }

    public void DisplayTieBreakStart ()
    {
        _imageAward.gameObject.SetActive (false);
        _animator.speed = 0.5f;
        ShowNotification ("Tie Break!", 30);
    }
    /// <summary>
    /// Re-enables the award image with the given sprite, so the image is visible whenever this is
    /// called.
    /// </summary>
    private void SetAwardImage(Sprite sprite)
    {
        _imageAward.gameObject.SetActive(true);
        _imageAward.sprite = sprite;
    }

    public void DisplayPlayerWonGame (bool player1won)
    {
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        String notificationText = String.Empty;
        Debug.Log("GameModel.TennisGameScoring.PointsPlayer1 =" + GameModel.TennisGameScoring.PointsPlayer1);
        Debug.Log("GameModel.TennisGameScoring.PointsPlayer2 =" + GameModel.TennisGameScoring.PointsPlayer2);
        // The image is hidden first, so when the opponent wins there is no icon; only the player
        // branch turns it back on.
        _imageAward.gameObject.SetActive (false);
        if (player1won)
        {
            AnalyticsIntegration.LogEvent("Player Won Game");
            GameModel.SoundsController.WonRound ();
            SetAwardImage(_spriteWonGame);
            // The message is split over two lines, for example "<PlayerName> Won" followed by "the
            // Game!".
            notificationText = GameModel.PlayerName + " Won " + Environment.NewLine + "the Game!";
        }
        else
        {
            AnalyticsIntegration.LogEvent("Player Lost Game");
            notificationText = GameModel.OpponentInfo.Name + " Won " + Environment.NewLine + "the Game!";
        }
        // Every message path sets half speed before showing a pop-up, and nothing here sets it
        // back.
        _animator.speed = 0.5f;
		ShowNotification (notificationText, 30);
	}

	public void DisplayPlayerWonSet (bool player1won)
	{
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        String notificationText = String.Empty;
		_imageAward.gameObject.SetActive (false);
		if (player1won) {
            AnalyticsIntegration.LogEvent("Player Won Set");
            GameModel.SoundsController.WonRound ();
            SetAwardImage(_spriteWonSet);
            notificationText = GameModel.PlayerName + " Won " + Environment.NewLine + "the Set!";
        }
        else
        {
            AnalyticsIntegration.LogEvent("Player Lost Set");
            notificationText = GameModel.OpponentInfo.Name + " Won " + Environment.NewLine + "the Set!";
        }
		_animator.speed = 0.5f;
		ShowNotification (notificationText, 30);
	}

	public void DisplayPlayerWonMatch (bool player1won)
	{
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        String notificationText = String.Empty;
        _imageAward.gameObject.SetActive (false);
        if (player1won) {
            AnalyticsIntegration.LogEvent("Player Won Match");
            GameModel.SoundsController.WonRound ();
            SetAwardImage(_spriteWonMatch);
            notificationText = GameModel.PlayerName + " Won " + Environment.NewLine + "the Match!";
        }
        else
        {
            AnalyticsIntegration.LogEvent("Player Lost Match");
            notificationText = GameModel.OpponentInfo.Name + " Won " + Environment.NewLine + "the Match!";
        }
		_animator.speed = 0.5f;
		ShowNotification (notificationText, 30);
	}
	public void DisplayScore (bool player1won)
	{
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        _scoreText.fontSize = 66;
		_animator.speed = 0.5f;
        if (player1won)
        {
            GameModel.SoundsController.WonPoint();
            SetAwardImage(_spriteCheckmark);
        }
        else
            SetAwardImage(_spriteFailedMark);
		// Shows the running score as the two players' point strings joined by a colon, at font
		// size 60 rather than the 30 used for text messages.
		ShowNotification (GameModel.TennisGameScoring.GetPointsStringPlayer1 + ":" + GameModel.TennisGameScoring.GetPointsStringPlayer2, 60);
	}

	public void ShowNotification (string text, int fontSize)
	{
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        _scoreUI.SetActive (true);
		_scoreText.fontSize = fontSize;
		// The animation state and the new text are applied in the same call, so a new pop-up takes
		// over from a visible one at once.
		_animator.Play ("FullScreenScore");

		_scoreText.text = text;
		// An earlier pending Deactivate is cancelled, so the new pop-up stays its full 2 seconds.
		CancelInvoke ("Deactivate");
		Invoke ("Deactivate", 2);
	}

	/// <summary>
	/// Runs only by name through Invoke and CancelInvoke, so renaming it breaks the timeout without
	/// a compile error.
	/// </summary>
	private void Deactivate ()
	{
		_scoreUI.SetActive (false);
	}


	/// <summary>
	/// The text names the side whose ball went out. If player 1 won the point, the opponent is
	/// named, with the checkmark and point sound; otherwise the player is named, with the failed
	/// mark.
	/// </summary>
	public void BallOut (bool player1won)
	{
        if (GameModel.TennisGameMode == TennisGameMode.Training)
            return;
        String text = string.Empty;
        if (player1won) {
            text = "Out " + GameModel.OpponentInfo.Name;
            GameModel.SoundsController.WonPoint ();
            SetAwardImage (_spriteCheckmark);
        } else {
            text = "Out " + GameModel.PlayerName;
            SetAwardImage(_spriteFailedMark);
        }
        _animator.speed = 0.5f;
        ShowNotification (text, 30);
	}
    /// <summary>
    /// Has no Training check of its own; the check in ShowNotification still stops the pop-up in
    /// that mode.
    /// </summary>
    public void OnCourtInvasion ()
    {
        _imageAward.gameObject.SetActive(false);
        string text = "Court Invasion!";
        _animator.speed = 0.5f;
        ShowNotification(text, 30);
    }

}
