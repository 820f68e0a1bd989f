/*
 * Holds star sprites, star images and an objectives text, and on every enable hands the current
 * GameModel.LocationInfo to SetObjectives.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LocationObjectivesInGame : MonoBehaviour
{
  [SerializeField]
  private bool _gameFinishedUI;

  [SerializeField]
  private Sprite _starOn;
  [SerializeField]
  private Sprite _starOff;

  [SerializeField]
  private Image[] _stars;

  [SerializeField]
  private TextMeshProUGUI _objectivesText;

  /// <summary>
  /// Runs on each activation, so the objectives reflect whatever location info is current at that
  /// moment.
  /// </summary>
  private void OnEnable()
  {
    SetObjectives(GameModel.LocationInfo);
  }

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void SetObjectives(LocationInfo locationInfo)
  {
  }

}
