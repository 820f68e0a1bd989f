/*
 * On each enable, fills one row per played set with both players' games won.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchStatisticsVisuals : MonoBehaviour
{
  [SerializeField]
  private Text[] _winsPlayer1;

  [SerializeField]
  private Text[] _winsPlayer2;

  [SerializeField]
  private Text _namePlayers;

  [SerializeField]
  private Text _textNumbers;

  private void OnEnable()
  {
    UpdateStatistics();
  }

  // Use this for initialization
  void Start ()
  {
		
  }

  // Update is called once per frame
  void Update ()
  {
		
  }

  private void UpdateStatistics()
  {
    // Row i is shown only if set i exists. With 3 sets and 5 rows, rows 0 to 2 are filled and rows
    // 3 and 4 are hidden; sets beyond the row count are not shown.
    for (int i = 0; i < _winsPlayer1.Length; i++)
    {
      if (i < GameModel.SetStatistics.Count)
      {
        // The parent object is toggled, which hides the whole row and not just the text.
        // _winsPlayer2 is indexed with the same i, so it must be at least as long as _winsPlayer1.
        _winsPlayer1[i].transform.parent.gameObject.SetActive(true);
        _winsPlayer2[i].transform.parent.gameObject.SetActive(true);

        _winsPlayer1[i].text = GameModel.SetStatistics[i].Player1WonGames.ToString();
        _winsPlayer2[i].text = GameModel.SetStatistics[i].Player2WonGames.ToString();
      }
      else
      {
        _winsPlayer1[i].transform.parent.gameObject.SetActive(false);
        _winsPlayer2[i].transform.parent.gameObject.SetActive(false);
      }
    }
  }
}
