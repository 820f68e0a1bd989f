using UnityEngine;

public class KittenAI : MonoBehaviour
{
  [SerializeField]
  private Animation _animation;

  [SerializeField]
  private SkinnedMeshRenderer _renderer;

  [SerializeField]
  private Material[] _materials;

  // Use this for initialization
  void Start()
  {
    // Walk plays at 60 percent speed.
    _animation["Walk"].speed = 0.6f;
    int index = UnityEngine.Random.Range(0, _materials.Length);
    // Assigning renderer.material makes a per-instance material copy.
    _renderer.material = _materials[index];
  }

  // Update is called once per frame
  void Update()
  {

  }
}
