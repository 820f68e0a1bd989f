/*
 * Drives tennis matches through the Play and Host helpers and checks the game model, score panel,
 * notifications and end-of-match panel against the rules of each mode. Some tests play real frames
 * until a condition holds. Others push points straight into GameModel.TennisGameScoring and then
 * call GameModel.OnTennisScoreChangeInvoke so listeners redraw. UI objects are reached by their
 * field names through Field and Find, so renaming one of those fields breaks the lookup here.
 * Every test first calls Play.Match or Play.QuietCourt and reads fields only after that call.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// Text and Shown are shorthands for Field typed as Text or GameObject, keyed by the owner's
    /// field name.
    /// </summary>
    private static Text Text(object owner, string field) => Field<Text>(owner, field);

    private static GameObject Shown(object owner, string field) => Field<GameObject>(owner, field);

    /// <summary>
    /// The end-of-match panel comes from GameUIManager's _matchOverUI field; tests watch its
    /// activeSelf to know the match ended.
    /// </summary>
    private static MatchOverUI MatchOver() => Field<MatchOverUI>(Find<GameUIManager>(), "_matchOverUI");

    [Fact]
    public void SliceButtonReturnsTheBallOverTheNetWhileInRangeAndTheRoundIsOn()
    {
        Play.Match(TennisGameMode.QuickMatch);
        // The three shot buttons' canvas groups, in slice, lob, volley order; their alpha shows
        // whether a shot can be made.
        CanvasGroup[] buttons = new[] { "_buttonSliceCanvasGroup", "_buttonLobCanvasGroup", "_buttonVolleyCanvasGroup" }
            .Select(name => Field<CanvasGroup>(GameModel.GameUI, name)).ToArray();
        Play.Until(TennisGameState.BallFlyToPlayer);
        // A press before the ball is in attack range does nothing: the state stays BallFlyToPlayer
        // and all buttons stay dimmed at 0.3.
        Play.PressSlice();
        Assert.Equal(TennisGameState.BallFlyToPlayer, GameModel.TennisGameState);
        Assert.All(buttons, button => Assert.Equal(0.3f, button.alpha));

        // Once CanAttackRange holds, the buttons go fully opaque and the next press returns the
        // ball and marks the player as last to serve.
        Play.Until(() => GameModel.GameUI.CanAttackRange);
        Assert.All(buttons, button => Assert.Equal(1f, button.alpha));
        Play.PressSlice();
        Assert.Equal(TennisGameState.BallFlyToOpponent, GameModel.TennisGameState);
        Assert.True(GameModel.PlayerWasLastToServe);
        // The return target lands on the far side, with z between 1 and the z of the court's
        // top-left corner.
        Assert.InRange(GameModel.BallTarget.position.z, 1f, TennisCourtVisuals.Instance.CourtTopLeft.position.z);
        // After 1.5 seconds of flight the ball itself has passed z 5.
        Host.Run(1.5f);
        Assert.True(TennisBall.Instance.transform.position.z > 5f);

        Play.Until(TennisGameState.RoundOver);
        // Putting the player on the ball after the round ends shows that a press in RoundOver
        // leaves the state unchanged even in reach.
        GameModel.Player.transform.position = TennisBall.Instance.transform.position;
        Host.RunFrame(0.02f);
        Play.PressSlice();
        Assert.Equal(TennisGameState.RoundOver, GameModel.TennisGameState);
    }

    [Fact]
    public void QuickMatchIsLostByAnUnmovingPlayer()
    {
        // Five points to a game and one game, so the idle player loses the match once the opponent
        // takes five points.
        Play.Match(TennisGameMode.QuickMatch, maxPoints: 5, games: 1);
        TennisScoreUI score = Find<TennisScoreUI>();
        // After the opponent's first point the panel reads 0 and 1, and the serve arrow is still
        // on player 1.
        Play.Until(() => Play.Points()[1] == 1);
        Assert.Equal("0", Text(score, "_pointsPlayer1").text);
        Assert.Equal("1", Text(score, "_pointsPlayer2").text);
        Assert.True(Shown(score, "_arrowPlayer1Serve").activeSelf);

        MatchOverUI matchOver = MatchOver();
        Play.Until(() => matchOver.gameObject.activeSelf, 60f);
        Assert.True(Shown(matchOver, "_textYouLost").activeSelf);

        MatchStatisticsVisuals statistics = matchOver.GetComponentInChildren<MatchStatisticsVisuals>();
        // _winsPlayer2 holds one Text per game; with one game only the first row is active, and it
        // records the win.
        Text[] player2 = Field<Text[]>(statistics, "_winsPlayer2");
        Assert.Equal("1", player2[0].text);
        Assert.True(player2[0].transform.parent.gameObject.activeSelf);
        Assert.False(player2[1].transform.parent.gameObject.activeSelf);

        NotificationUI notification = NotificationUI.Instance;
        Assert.True(Shown(notification, "_scoreUI").activeSelf);
        // The notification joins the opponent's name, " Won ", Environment.NewLine and "the
        // Match!", so the expected text follows the platform's line ending.
        Assert.Equal(GameModel.OpponentInfo.Name + " Won " + Environment.NewLine + "the Match!", Text(notification, "_scoreText").text);
    }

    [Fact]
    public void MatchGoesOnUntilMoreThanHalfTheGamesAreWon()
    {
        // One point per game and two games: winning one of two games is not more than half, so the
        // opponent needs both.
        Play.Match(TennisGameMode.QuickMatch, maxPoints: 1, games: 2);
        MatchOverUI matchOver = MatchOver();
        Play.Until(() => GameModel.TennisGameScoring.GamesPlayer2 == 1);
        // Taking a game resets both point counts to 0 and shows a "the Game!" notification while
        // the match-over panel stays hidden.
        Assert.Equal(new[] { 0, 0 }, Play.Points());
        Assert.Equal(GameModel.OpponentInfo.Name + " Won " + Environment.NewLine + "the Game!", Text(NotificationUI.Instance, "_scoreText").text);
        Assert.False(matchOver.gameObject.activeSelf);
        Assert.Equal("1", Text(Find<TennisScoreUI>(), "_gamesPlayer2").text);

        Play.Until(() => matchOver.gameObject.activeSelf, 20f);
        Assert.Equal(2, GameModel.TennisGameScoring.GamesPlayer2);
        Assert.Equal(2, GameModel.TennisGameScoring.GamesCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TournamentWinMovesTheStageOnAndALossIsKept(bool won)
    {
        // EndTournament then InitTournament starts a fresh tournament at stage 0, whatever an
        // earlier test left behind.
        TournamentRegistry.EndTournament();
        TournamentRegistry.InitTournament();
        Play.Match(TennisGameMode.Tournament, maxPoints: 1, games: 1);
        TennisScore score = GameModel.TennisGameScoring;
        (won ? (Action)score.AddPointPlayer1 : score.AddPointPlayer2)();
        // Score changes reach the UI and tournament state only through OnTennisScoreChangeInvoke,
        // so every assertion below depends on this call.
        GameModel.OnTennisScoreChangeInvoke();

        // A win moves CurrentStage to 1 and shows the won text and award image; a loss keeps stage
        // 0 and sets LostTournamentMatch.
        Assert.Equal(won ? 1 : 0, TournamentRegistry.CurrentStage);
        Assert.Equal(!won, GameModel.LostTournamentMatch);
        Assert.Equal(won, Shown(MatchOver(), "_textYouWon").activeSelf);
        Assert.Equal(won, Field<Image>(NotificationUI.Instance, "_imageAward").gameObject.activeSelf);
    }

    [Fact]
    public void TrainingNeverEndsAGameAndShowsNoPopUps()
    {
        // One point per game, yet two opponent points below credit no game in Training.
        Play.Match(TennisGameMode.Training, maxPoints: 1);
        for (int i = 0; i < 2; i++)
        {
            GameModel.TennisGameScoring.AddPointPlayer2();
            GameModel.OnTennisScoreChangeInvoke();
        }

        // Points keep counting past the limit (0 and 2), no game is credited, and neither the
        // notification nor the match-over panel appears.
        Assert.Equal(new[] { 0, 2 }, Play.Points());
        Assert.Equal(0, GameModel.TennisGameScoring.GamesPlayer2);
        Assert.False(Shown(NotificationUI.Instance, "_scoreUI").activeSelf);
        Assert.False(MatchOver().gameObject.activeSelf);
    }

    [Fact]
    public void SecondPopUpKeepsItsFullTwoSeconds()
    {
        Play.QuietCourt();
        NotificationUI notification = NotificationUI.Instance;
        GameObject panel = Shown(notification, "_scoreUI");
        // The second notification, shown at 1.5 s, restarts the timer. At 3.4 s (1.9 s after it)
        // "Second" is still up, although the first one's two seconds ended at 2 s. By 3.6 s (2.1 s
        // after it) the panel is hidden.
        notification.ShowNotification("First", 30);
        Host.Run(1.5f);
        notification.ShowNotification("Second", 30);
        Host.Run(1.9f);
        Assert.True(panel.activeSelf);
        Assert.Equal("Second", Text(notification, "_scoreText").text);
        Host.Run(0.2f);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PanelsShowOneAtATime()
    {
        Play.QuietCourt();
        GameUIManager manager = Find<GameUIManager>();
        GameObject banner = Shown(Field<PrivacyPolicy>(manager, "_privacyPolicy"), "_banner");
        // Two other panels are opened first so SetGameUI has something to clear; the paused panel
        // also brings up the privacy banner.
        manager.SetGameCompleteUI();
        manager.SetGamePausedUI();
        Assert.True(banner.activeSelf);
        manager.SetGameUI();
        Assert.True(GameModel.GameUI.gameObject.activeSelf);
        Assert.False(banner.activeSelf);
        Assert.False(Field<GamePausedUI>(manager, "_gamePausedUI").gameObject.activeSelf);
        Assert.False(MatchOver().gameObject.activeSelf);
        // Every panel that GameUIManager holds must be hidden after SetGameUI, not only the last
        // one opened.
        Assert.All(new[] { "_missionCompleteUI", "_youDiedUI", "_uiGameComplete" }, panel => Assert.False(Shown(manager, panel).activeSelf));
    }

    [Fact]
    public void TieBreakPointsGoToTheirOwnCounterOnTheScorePanel()
    {
        Play.QuietCourt();
        TennisScoreUI panel = Find<TennisScoreUI>();
        // A fresh TennisScore with TieBreak on and one game played replaces the model's score, so
        // the panel reads from it on the change event.
        TennisScore score = new TennisScore { TieBreak = true, GamesCount = 1 };
        GameModel.TennisGameScoring = score;
        score.AddPointPlayer1();
        score.AddPointPlayer1();
        score.AddPointPlayer2();
        GameModel.OnTennisScoreChangeInvoke();

        // In a tie-break the raw counts show (2 and 1), and after three points the serve arrow has
        // moved to player 2.
        Assert.Equal("2", Text(panel, "_pointsPlayer1").text);
        Assert.Equal("1", Text(panel, "_pointsPlayer2").text);
        Assert.True(Shown(panel, "_arrowPlayer2Serve").activeSelf);
    }
}
