/*
 * Checks the main menu. Each test loads the MainMenu scene, clicks buttons by handler name through
 * Program.Click and runs a second of frames. It then checks which panels are active, which scene
 * loaded, and what the menu wrote into GameModel, csGameManager and TournamentRegistry. UiTest
 * adds ActiveScene so tests can compare scene names. Panels are looked up by their
 * MainMenuController field names, and Shown accepts a field holding either a GameObject or a
 * component.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base for tests that compare the active scene's name after a click.
/// </summary>
public abstract class UiTest : GameTest
{
    protected static string ActiveScene
    {
        get { return SceneManager.GetActiveScene().name; }
    }
}

public class MenuTests : UiTest
{
    /// <summary>
    /// For a GameObject field it reads activeSelf directly; for a component it reads its owning
    /// object. A null field or one of another type throws rather than returning false.
    /// </summary>
    private static bool Shown(string panel)
    {
        object value = Field<object>(Find<MainMenuController>(), panel);
        return (value as GameObject ?? ((Component)value).gameObject).activeSelf;
    }

    private static bool BannerShown()
    {
        // The banner is reached through the controller's _privacyPolicy component, not through the
        // controller itself.
        return Field<GameObject>(Field<PrivacyPolicy>(Find<MainMenuController>(), "_privacyPolicy"), "_banner").activeSelf;
    }

    /// <summary>
    /// Reloads MainMenu each time so the click starts from the mode-select screen, then gives the
    /// handler one second of frames before the checks.
    /// </summary>
    private static void Open(string button)
    {
        Load("MainMenu");
        Program.Click(button);
        Host.Run(1f);
    }

    [Fact]
    public void MenuLogsAppStartOncePerRunAndSwitchesToQuickMatchAndBack()
    {
        // A fresh run of the app.
        typeof(MainMenuController).GetField("_loggedAppStart", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // Starting at 5 shows that entering quick match is what sets 25.
        csGameManager.MaxPointsPerGame = 5;
        Load("MainMenu");
        Assert.True(Shown("_uiModeSelect"));
        Assert.False(Shown("_uiQUickMatchSettings"));
        Assert.True(BannerShown());

        // Entering quick match hides mode select, the white fade and the banner, and sets the
        // QuickMatch mode.
        Program.Click("OnButtonQuickMatch");
        Host.Run(1f);
        Assert.True(Shown("_uiQUickMatchSettings"));
        Assert.False(Shown("_uiModeSelect"));
        Assert.False(Shown("_fadeWhiteInOut"));
        Assert.False(BannerShown());
        Assert.Equal(TennisGameMode.QuickMatch, GameModel.TennisGameMode);
        Assert.Equal(25, csGameManager.MaxPointsPerGame);

        Program.Click("OnButtonBack");
        Host.Run(1f);
        Assert.True(Shown("_uiModeSelect"));
        Assert.False(Shown("_uiQUickMatchSettings"));

        // The flag was cleared above and MainMenu has now loaded twice, yet "App Start" must be
        // logged exactly once, because the static flag survives scene loads.
        Load("MainMenu");
        Assert.Single(Host.AnalyticsEvents, e => e == "App Start");
    }

    [Fact]
    public void TrainingLoadsTheMatchOnBeachZeroAndTheStoreButtonTheStore()
    {
        // Background 4 is selected first, yet Training still loads the scene with Beach0.
        TennisBackground.SelectIndex(4);
        Open("OnButtonTraining");
        Assert.Equal("GameVolleyball", ActiveScene);
        Assert.Equal(TennisGameMode.Training, GameModel.TennisGameMode);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "TennisBackgrounds/Beach0");

        // The store button resets the mode to QuickMatch and replaces OpponentInfo; NotSame
        // compares against the instance set here.
        EnemyTennisPlayerInfo opponent = GameModel.OpponentInfo = new EnemyTennisPlayerInfo();
        Open("OnButtonLoadCharacterCustomization");
        Assert.Equal("CharacterCustomization", ActiveScene);
        Assert.Equal(TennisGameMode.QuickMatch, GameModel.TennisGameMode);
        Assert.NotSame(opponent, GameModel.OpponentInfo);
    }

    [Fact]
    public void TournamentWithoutOneInProgressGoesStraightToTheIntro()
    {
        TournamentRegistry.EndTournament();
        // With no tournament running, difficulty 0.9 is overridden to 0.5 and the stage starts at
        // 0. The 15 points set on GameModel carry through to csGameManager.
        GameModel.Difficulty = 0.9f;
        GameModel.MaxPointsPerGame = 15;
        Open("OnButtonTournament");
        Assert.Equal("TournamentIntro", ActiveScene);
        Assert.True(TournamentRegistry.TournamentInProgress);
        Assert.Equal(0, TournamentRegistry.CurrentStage);
        Assert.Equal(0.5f, GameModel.Difficulty);
        Assert.Equal(TennisGameMode.Tournament, GameModel.TennisGameMode);
        Assert.Equal(15, csGameManager.MaxPointsPerGame);
    }

    [Fact]
    public void TournamentInProgressAsksToContinueItOrStartANewOne()
    {
        TournamentRegistry.EndTournament();
        TournamentRegistry.InitTournament();
        // A tournament at stage 2 keeps the menu up and shows the continue-or-new panel instead of
        // mode select.
        TournamentRegistry.CurrentStage = 2;
        Open("OnButtonTournament");
        Assert.Equal("MainMenu", ActiveScene);
        Assert.True(Shown("_uiTournamentStartContinue"));
        Assert.False(Shown("_uiModeSelect"));

        // Continuing keeps stage 2; the second round shows OnNewTournament resets it to 0, and
        // both paths load TournamentIntro.
        Program.Click("StartLoadTournamentIntro");
        Host.Run(1f);
        Assert.Equal("TournamentIntro", ActiveScene);
        Assert.Equal(2, TournamentRegistry.CurrentStage);

        Open("OnButtonTournament");
        Program.Click("OnNewTournament");
        Host.Run(1f);
        Assert.Equal("TournamentIntro", ActiveScene);
        Assert.Equal(0, TournamentRegistry.CurrentStage);
    }

    [Fact]
    public void QuickMatchSettingsRestoreAndChangeMatchTypeAndDifficulty()
    {
        // Match type 1 and difficulty 0.456 must come back when the panel opens. The middle arrow
        // is lit, 3 games are set, and the label truncates to 45% rather than rounding to 46%.
        GameModel.QuickMatchType = 1;
        GameModel.Difficulty = 0.456f;
        Open("OnButtonQuickMatch");
        QuickMatchSettingsUI ui = Find<QuickMatchSettingsUI>();
        GameObject[] arrows = Field<GameObject[]>(ui, "_gameModeArrows");
        Assert.Equal(new[] { false, true, false }, arrows.Select(a => a.activeSelf));
        Assert.Equal(3, GameModel.GamesInMatch);
        Assert.Equal("45%", Field<TextMeshProUGUI>(ui, "_textAIDifficultyValue").text);

        // Types 0, 1 and 2 give 1, 3 and 5 games and move the lit arrow; index 3 throws
        // IndexOutOfRangeException and leaves the type at 0.
        Program.Click("OnSelectMatchType 2");
        Assert.Equal(new[] { false, false, true }, arrows.Select(a => a.activeSelf));
        Assert.Equal(QuickMatchType.BestOf5, GameModel.QuickMatchTypeEnum);
        Assert.Equal(5, GameModel.GamesInMatch);
        Program.Click("OnSelectMatchType 0");
        Assert.Equal(QuickMatchType.SingleMatch, GameModel.QuickMatchTypeEnum);
        Assert.Equal(1, GameModel.GamesInMatch);
        Assert.Throws<System.IndexOutOfRangeException>(() => ui.OnSelectMatchType(3));
        Assert.Equal(0, GameModel.QuickMatchType);

        // The handler reads the slider itself, so setting its value then clicking is enough. 0.999
        // is stored unchanged and shown as 99%, truncated again.
        Field<Slider>(ui, "_difficultySlider").value = 0.999f;
        Program.Click("OnDifficultySliderValueChanged");
        Assert.Equal("99%", Field<TextMeshProUGUI>(ui, "_textAIDifficultyValue").text);
        Assert.Equal(0.999f, GameModel.Difficulty);
    }

    [Fact]
    public void PointsTogglesMapInIndexOrderAndNoneOnKeepsTheValue()
    {
        // 15 points turns on toggle 1; toggles 0, 1 and 2 stand for 5, 15 and 25.
        GameModel.MaxPointsPerGame = 15;
        Open("OnButtonSettings");
        Toggle[] toggles = Field<Toggle[]>(Find<PointsPerGameUI>(), "_pointsToggles");
        Assert.Equal(new[] { false, true, false }, toggles.Select(t => t.isOn));

        // Only toggle 2 on gives 25. With toggles 0 and 2 both on, the lower index wins and gives
        // 5. With none on, the last value, 5, is kept.
        toggles[1].isOn = false;
        toggles[2].isOn = true;
        Program.Click("OnValueChanged");
        Assert.Equal(25, GameModel.MaxPointsPerGame);
        toggles[0].isOn = true;
        Program.Click("OnValueChanged");
        Assert.Equal(5, GameModel.MaxPointsPerGame);
        foreach (Toggle toggle in toggles)
            toggle.isOn = false;
        Program.Click("OnValueChanged");
        Assert.Equal(5, GameModel.MaxPointsPerGame);
    }

    [Fact]
    public void SettingsPanelShowsTheModelAndSavesBothToggles()
    {
        // Opening the panel mirrors the model: bird on, pass-through off, and trail 1 shown as
        // "Type B".
        GameModel.BirdEnabled = true;
        GameModel.BallPassesThroughPlayer = false;
        GameModel.BallTrail = 1;
        Open("OnButtonSettings");
        Assert.True(Shown("_uiSettings"));
        Assert.False(Shown("_uiModeSelect"));
        SettingsPanelUI settings = Find<SettingsPanelUI>();
        Toggle bird = Field<Toggle>(settings, "_toggleBirdEnabled");
        Toggle passThrough = Field<Toggle>(settings, "_toggleBallPassThroughPlayer");
        Assert.True(bird.isOn);
        Assert.False(passThrough.isOn);
        Assert.Equal("Ball Trail: Type B", Field<TextMeshProUGUI>(settings, "_textBallTrail").text);

        bird.isOn = false;
        passThrough.isOn = true;
        // One OnTogglePressed call saves both toggles' states back to GameModel.
        Program.Click("OnTogglePressed");
        Assert.False(GameModel.BirdEnabled);
        Assert.True(GameModel.BallPassesThroughPlayer);
    }

    [Fact]
    public void TrailButtonCyclesToOffThenBackToTheFirstMode()
    {
        // The trail button cycles 0 "Type A", 1 "Type B", 2 "Off", then wraps to 0.
        GameModel.BallTrail = 1;
        Open("OnButtonSettings");
        TextMeshProUGUI text = Field<TextMeshProUGUI>(Find<SettingsPanelUI>(), "_textBallTrail");
        Program.Click("OnPressButtonTrail");
        Assert.Equal(2, GameModel.BallTrail);
        Assert.Equal("Ball Trail: Off", text.text);
        Program.Click("OnPressButtonTrail");
        Assert.Equal(0, GameModel.BallTrail);
        Assert.Equal("Ball Trail: Type A", text.text);
    }
}
