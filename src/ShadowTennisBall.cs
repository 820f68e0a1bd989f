/*
 * Each frame places the shadow under the ball at the court's shadow height and shrinks it as the
 * ball rises: scale is (5 − ball y) × 0.3, so y 1 gives 1.2 and y 5 gives 0.
 */
using UnityEngine;

public class ShadowTennisBall : MonoBehaviour
{
    [SerializeField]
    public Transform TennisBall;

    [SerializeField]
    private Renderer _renderer;

	void Start ()
    {
		
	}


	void Update ()
    {
        transform.position = new Vector3(TennisBall.position.x, TennisCourtVisuals.Instance.ShadowPosY.position.y, TennisBall.position.z);

        float scale = (5f - TennisBall.position.y) * 0.3f;

        transform.localScale = new Vector3(scale,scale,scale);
    }

    public void SetShadowActive(bool isActive)
    {
        _renderer.enabled = isActive;
    }
}
