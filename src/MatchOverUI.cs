/*
 * Shows exactly one of the win and loss texts, hiding both first so that repeated calls never
 * leave both visible.
 */
using UnityEngine;

public class MatchOverUI : MonoBehaviour
{
  [SerializeField]
  private GameObject _textYouWon;
  [SerializeField]
  private GameObject _textYouLost;

  public void Init(bool player1won)
  {
    _textYouWon.SetActive(false);
    _textYouLost.SetActive(false);
    if (player1won)
    {
      _textYouWon.SetActive(true);
    }
    else
    {
      _textYouLost.SetActive(true);
    }
  }
}
