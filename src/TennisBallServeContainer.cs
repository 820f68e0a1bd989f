/*
 * Plays the serve animation with a separate ball model. Start registers Instance and hides the
 * ball and trail. Play moves it to the given position and Euler angles, gives it the live
 * TennisBall's material, shows it and restarts TennisServe from time 0 on layer 0.
 */
using UnityEngine;

public class TennisBallServeContainer : MonoBehaviour
{
    public static TennisBallServeContainer Instance;
    [SerializeField]
    private Renderer _ballRenderer;
    [SerializeField]
    private TrailRenderer _trailerRenderer;

    [SerializeField]
    private Animator _animator;

    void Start()
    {
        Instance = this;
        SetInactive();
    }

    public void SetInactive()
    {
        _ballRenderer.enabled = false;
        _trailerRenderer.enabled = false;
    }

    public void Play(Vector3 startPosition, Vector3 lookRotation)
    {
        transform.position = startPosition;
        transform.eulerAngles = lookRotation;

        _ballRenderer.enabled = true;
        _ballRenderer.material = TennisBall.Instance.gameObject.GetComponent<Renderer>().material;

        _trailerRenderer.enabled = true;

        _animator.Play("TennisServe", 0, 0);
    }
}
