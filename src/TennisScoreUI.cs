/*
 * Shows the tennis score in UI text fields, reading GameModel.TennisGameScoring on each
 * OnTennisScoreChanged event and once 0.25 s after being enabled. While a tie-break runs, the
 * points show the tie-break counters. One of two arrows marks the server by the parity of
 * GamesCount.
 */
using UnityEngine;
using UnityEngine.UI;
public class TennisScoreUI : MonoBehaviour
{
    [SerializeField] private GameObject _arrowPlayer1Serve;
    [SerializeField] private GameObject _arrowPlayer2Serve;

    [SerializeField]
    private Text _namePlayer1;

    [SerializeField]
    private Text _namePlayer2;

    [SerializeField]
    private Text _pointsPlayer1;

    [SerializeField]
    private Text _pointsPlayer2;

    [SerializeField]
    private Text _gamesPlayer1;

    [SerializeField]
    private Text _gamesPlayer2;

    [SerializeField]
    private Text _setsPlayer1;

    [SerializeField]
    private Text _setsPlayer2;

    private void OnEnable()
    {
        Debug.Log($"GameModel.OpponentInfo  = {GameModel.OpponentInfo}");
        // Creates a default opponent record when none exists, so its Name can be shown.
        if (GameModel.OpponentInfo == null)
        {
            GameModel.OpponentInfo = new EnemyTennisPlayerInfo();
        }

        _namePlayer1.text = GameModel.PlayerName;
        _namePlayer2.text = GameModel.OpponentInfo.Name;
        GameModel.OnTennisScoreChanged += UpdateScore;
        
        _arrowPlayer1Serve.SetActive(false);
        _arrowPlayer2Serve.SetActive(false);
        
        // Fills the display once without waiting for a score change.
        Invoke("UpdateScore",0.25f);
    }


    private void OnDisable()
    {
        GameModel.OnTennisScoreChanged -= UpdateScore;
    }

    public void UpdateScore()
    {
        if (GameModel.TennisGameScoring.TieBreak)
        {
            _pointsPlayer1.text = GameModel.TennisGameScoring.TieBreakPointsPlayer1.ToString();
            _pointsPlayer2.text = GameModel.TennisGameScoring.TieBreakPointsPlayer2.ToString();
        }
        else
        {
            // Regular points are shown as plain numbers taken from the score's string properties.
            _pointsPlayer1.text = GameModel.TennisGameScoring.GetPointsStringPlayer1;
            _pointsPlayer2.text = GameModel.TennisGameScoring.GetPointsStringPlayer2;
        }

       

        _gamesPlayer1.text = GameModel.TennisGameScoring.GamesPlayer1.ToString();
        _gamesPlayer2.text = GameModel.TennisGameScoring.GamesPlayer2.ToString();


        _setsPlayer1.text = GameModel.TennisGameScoring.SetsPlayer1.ToString();
        _setsPlayer2.text = GameModel.TennisGameScoring.SetsPlayer2.ToString();        
        
        // Both arrows are hidden first, so exactly one ends up active. An even GamesCount (0, 2,
        // …) marks player 1 and an odd one marks player 2, so a GamesCount of 3 shows the player 2
        // arrow.
        _arrowPlayer1Serve.SetActive(false);
        _arrowPlayer2Serve.SetActive(false);

        if(GameModel.TennisGameScoring.GamesCount % 2 == 0)
        {
            _arrowPlayer1Serve.SetActive(true);
        }
        else
        {
            _arrowPlayer2Serve.SetActive(true);
        }
    }
}
