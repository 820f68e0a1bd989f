using UnityEngine;

/// <summary>
/// The match scene's start and flow: inits the HUD and whichever opponents, partner and training
/// machine the scene holds, serves, and after each point counts games and ends the match.
/// </summary>
public class csGameManager : MonoBehaviour
{
    public static int MaxPointsPerGame = 25;

    [SerializeField]
    private GameUI _gameUI;

    [SerializeField]
    private GameUIManager _gameUIManager;

    [SerializeField]
    private TennisTrainingMachine _trainingMachine;

    [SerializeField]
    private Transform _trainingMachineTargetCube;

    [SerializeField]
    private TennisOpponentAI _opponent;

    [SerializeField]
    private Transform _opponentTargetCube;

    [SerializeField]
    private TennisOpponentAI _secondOpponent;

    [SerializeField]
    private Transform _secondOpponentTargetCube;

    [SerializeField]
    private TennisFriendAI _friend;

    [SerializeField]
    private Transform _friendTargetCube;

    private void OnEnable()
    {
        GameModel.OnTennisScoreChanged += OnPointScored;
    }

    private void OnDisable()
    {
        GameModel.OnTennisScoreChanged -= OnPointScored;
    }

    private void Start()
    {
        GameModel.TennisGameScoring = new TennisScore();
        GameModel.SetStatistics.Clear();

        _gameUI.Init();

        if (_trainingMachine != null)
        {
            _trainingMachine.Init(_trainingMachineTargetCube);
        }

        if (_opponent != null)
        {
            _opponent.Init(_opponentTargetCube, true);
        }

        if (_secondOpponent != null)
        {
            _secondOpponent.Init(_secondOpponentTargetCube, false);
        }

        if (_friend != null)
        {
            _friend.Init(_friendTargetCube, false);
        }

        // The ball and the court register themselves in their own Start, so the serve waits a
        // moment.
        Invoke("Serve", 0.5f);
    }

    private void Serve()
    {
        TennisBall.Instance.Reset();
        GameModel.Player1Lost = false;
        GameModel.BallOut = false;
        GameModel.TennisGameState = TennisGameState.OpponentServe;

        Transform serveTarget = TennisCourtVisuals.Instance.OpponentNormalServeCenter;
        GameModel.BallTarget = serveTarget;

        if (GameModel.TennisGameMode == TennisGameMode.Training)
        {
            TennisBall.Instance.transform.position = _trainingMachine.transform.position;
            _trainingMachine.SetActionServeToPlayer(serveTarget);
        }
        else
        {
            TennisBall.Instance.transform.position = _opponent.transform.position;
            _opponent.SetActionServeToPlayer(serveTarget);
        }
    }

    /// <summary>
    /// Ends the round, so later collisions of the same ball score nothing, and serves again after
    /// the 2 s pop-up unless the point ended the match.
    /// </summary>
    private void OnPointScored()
    {
        GameModel.TennisGameState = TennisGameState.RoundOver;

        TennisScore score = GameModel.TennisGameScoring;

        if (GameModel.TennisGameMode != TennisGameMode.Training)
        {
            if (score.PointsPlayer1 >= MaxPointsPerGame)
            {
                OnGameWon(true);
                return;
            }

            if (score.PointsPlayer2 >= MaxPointsPerGame)
            {
                OnGameWon(false);
                return;
            }
        }

        Invoke("Serve", 2f);
    }

    private void OnGameWon(bool player1won)
    {
        TennisScore score = GameModel.TennisGameScoring;

        if (player1won)
        {
            score.GamesPlayer1++;
        }
        else
        {
            score.GamesPlayer2++;
        }

        score.GamesCount++;
        score.ResetPoints();
        // The score panel was told of the point before the game was counted.
        FindObjectOfType<TennisScoreUI>().UpdateScore();
        NotificationUI.Instance.DisplayPlayerWonGame(player1won);

        int winnerGames = player1won ? score.GamesPlayer1 : score.GamesPlayer2;

        if (winnerGames * 2 > GameModel.GamesInMatch)
        {
            OnMatchWon(player1won);
        }
        else
        {
            Invoke("Serve", 2f);
        }
    }

    private void OnMatchWon(bool player1won)
    {
        TennisScore score = GameModel.TennisGameScoring;

        GameModel.SetStatistics.Add(new SetStatistic(score.GamesPlayer1, score.GamesPlayer2));
        NotificationUI.Instance.DisplayPlayerWonMatch(player1won);
        _gameUIManager.SetMatchOverUI(player1won);

        if (GameModel.TennisGameMode == TennisGameMode.Tournament)
        {
            if (player1won)
            {
                TournamentRegistry.CurrentStage++;
            }
            else
            {
                GameModel.LostTournamentMatch = true;
            }
        }
    }
}
