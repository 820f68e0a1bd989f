/*
 * At start, puts the field into one of three equally likely states: partly cut, untouched, or
 * fully cut. Cut stalks are hidden and replaced by a cut prefab at the same position, parented to
 * the field.
 */
using UnityEngine;

public class MythicalWheatField : MonoBehaviour
{
  [SerializeField]
  private GameObject[] _wheat;

  [SerializeField]
  private GameObject _wheatCutPrefab;
    
  // Use this for initialization
  void Start()
  {
    switch(UnityEngine.Random.Range(0, 3))
    {
      case 0:
        SetWheatSemiCut();
        break;
      case 1:
        SetWheatNormal();
        break;
      case 2:
        SetWheatCut();
        break;
      default:
        SetWheatCut();
        break;

    }
  }

  private void SetWheatSemiCut()
  {
    // Stalks below the random index are replaced. With 5 stalks and index 3, stalks 0 to 2 are cut
    // and 3 to 4 remain; index 0 cuts none, so this state can look untouched.
    int index = UnityEngine.Random.Range(0, _wheat.Length);
    for(int i = 0; i < _wheat.Length; i ++)
    {
      if(i < index)
      {
        _wheat[i].SetActive(false);
        // The cut piece is spawned with no rotation, whatever the stalk's rotation was.
        GameObject go = GameObject.Instantiate(_wheatCutPrefab, _wheat[i].transform.position, Quaternion.identity);
        go.transform.parent = transform;

      }
    }
  }

  private void SetWheatNormal()
  {

  }

  private void SetWheatCut()
  {
    for (int i = 0; i < _wheat.Length; i++)
    {
      _wheat[i].SetActive(false);
      GameObject go = GameObject.Instantiate(_wheatCutPrefab, _wheat[i].transform.position, Quaternion.identity);
      go.transform.parent = transform;
    }
  }
}
