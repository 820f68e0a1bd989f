using UnityEngine;
using System;

public enum BallStates
{
    MovingToPoints,
    MovingToVelocity
}

/// <summary>
/// Moves the tennis ball and judges where it lands. Update calls whichever method _action holds:
/// NoAction after Reset, ActionFlyTrajectory after OnPlayerHitBall, and ActionRigidbodyPhysics once
/// the trajectory ends, the ball leaves the court area or there is no trajectory. During flight it
/// steps through the trajectory points, plays the bounce sound and marks the bounce. After 0.6 s it
/// also checks for an out or a landing after the bounce; the round-ending methods set RoundOver and
/// schedule OnPlayer1Win or OnPlayer2Win two seconds later to add the point. Collisions under
/// gravity also score directly.
/// </summary>
public class TennisBall : MonoBehaviour
{
    /// <summary>
    /// Set in Start; TennisBallServeContainer copies this ball's material through it.
    /// </summary>
    public static TennisBall Instance = null;

    private int _pointIndex = 0;
    /// <summary>
    /// Per-frame behaviour called by Update; Reset, OnPlayerHitBall and EnableRigidbodyPhysics swap
    /// it.
    /// </summary>
    private Action _action = null;

    private BallTrajectory _trajectory = null;

    [SerializeField]
    private Rigidbody _rigidbody;

    /// <summary>
    /// Set by each round-ending call. It stops CheckOutOfBounds from firing again and lets the
    /// delayed OnPlayer1Win or OnPlayer2Win add the point despite RoundOver.
    /// </summary>
    public static bool OutOfBounds = false;

    /// <summary>
    /// Seconds since the last Reset; the out-of-bounds and leave-area checks stay off for the first
    /// 0.6 s.
    /// </summary>
    private float _ballFlyTime = 0f;

    [SerializeField]
    private Renderer _renderer;

    [SerializeField]
    private ShadowTennisBall _tennisBallShadow = null;

    private bool _ballHasBounced = false;

    private bool _playedBounceSound = false;

    public bool BallHasBounced
    {
        get { return _ballHasBounced; }
    }

    [SerializeField]
    private ParticleSystem _trailParticles = null;

    [SerializeField]
    private TrailRenderer _trailRenderer = null;

    /// <summary>
    /// The ground test fires below 0.4, this height plus 0.1.
    /// </summary>
    private float _minBallHeight = 0.3f;
    private float _ballScale = 1.7691f;

    [SerializeField]
    private GameObject _outCube = null;

    void Start ()
    {
        Instance = this;
        float skill = GameModel.Difficulty;
        float skillInverted = 1f - skill;
        // Lower difficulty slows the ball: difficulty 1 keeps 0.55, 0.5 gives 0.45 and 0 gives
        // 0.35.
        _speed -= skillInverted * 0.2f;

        if (GameModel.BallPassesThroughPlayer)
        {
            // Layer 18 is used only when the pass-through setting is on; what it collides with
            // depends on the project's layer collision matrix.
            gameObject.layer = 18;
        }

        Reset();
    }

    public void TempMakeInvisible(float time)
    {
        _renderer.enabled = false;
        Invoke("SetVisible", time);
    }

    private void SetVisible()
    {
        _renderer.enabled = true;
    }

    public void SetTrailEnabled(bool enabled)
    {
        // BallTrail 0 drives the particle emitter and 1 the trail renderer, which is cleared so
        // old positions are not drawn; 2 touches neither.
        if (GameModel.BallTrail == 0)
        {
            _trailParticles.enableEmission = enabled;
        }   

        if (GameModel.BallTrail == 1)
        {
            _trailRenderer.enabled = enabled;
            _trailRenderer.Clear();
        }
    }

    public bool IsTrailEnabled ()
    {
        if (GameModel.BallTrail == 0)
        {
            return _trailParticles.enableEmission;
        }

        if (GameModel.BallTrail == 1)
        {
            return _trailRenderer.enabled;
        }

        // Value 2 means no trail, so it reports off.
        return false;
    }

    public void Reset()
    {
        // Returns the ball to a still, kinematic state with no behaviour, a hidden shadow, normal
        // scale, the trail off and both bounce flags cleared; _outCube must be assigned.
        _action = NoAction;
        _rigidbody.isKinematic = true;
        _rigidbody.useGravity = false;
        OutOfBounds = false;
        _ballFlyTime = 0f;

        if (_tennisBallShadow != null)
        {
            _tennisBallShadow.SetShadowActive(false);
        }

        ResetScale();

        SetTrailEnabled(false);

        _ballHasBounced = false;
        _playedBounceSound = false;

        _outCube.gameObject.SetActive(false);
    }

    private void ResetScale()
    {
        transform.localScale = new Vector3(_ballScale, _ballScale, _ballScale);
    }

    void Update ()
    {
        _action();
	}

    public void OnPlayerHitBall(Transform playerHitPoint, BallTrajectory trajectory, float speedMultiplier)
    {
        // Starts flight at trajectory point 0 with the trail off; the trail turns on when point 1
        // is reached. The shadow reference must be set here, although Reset tolerates null.
        _pointIndex = 0;
        _action = ActionFlyTrajectory;
        _trajectory = trajectory;
        _rigidbody.isKinematic = true;
        _rigidbody.useGravity = false;
        _tennisBallShadow.SetShadowActive(true);

        SetTrailEnabled(false);

        _ballHasBounced = false;

        SetSpeedMultiplier(speedMultiplier);
        _playedBounceSound = false;
    }

    private void NoAction()
    {
    }

    private void CheckOutOfBounds()
    {
        if (OutOfBounds)
        {
            return;
        }

        // Only a ball within 0.1 of the minimum height is judged. Past FieldCenter in z, a landing
        // beyond CourtTopLeft's z or outside the x span is out and costs player 1, and an in-court
        // landing after a bounce calls OnBallHitGroundPlayer2. On the other half the same tests
        // use CourtBottomRight's z and cost player 2, and an in-court landing after a bounce ends
        // the round only when difficulty exceeds 0.1.
        if (transform.position.y < _minBallHeight + 0.1f)
        {
            if (transform.position.z > TennisCourtVisuals.Instance.FieldCenter.position.z)
            {
                if (transform.position.z > TennisCourtVisuals.Instance.CourtTopLeft.position.z)
                {
                    OnBallOutPlayer1();
                }
                else if (transform.position.x > TennisCourtVisuals.Instance.CourtBottomRight.position.x)
                {
                    OnBallOutPlayer1();
                }
                else if (transform.position.x < TennisCourtVisuals.Instance.CourtTopLeft.position.x)
                {
                    OnBallOutPlayer1();
                }
                else if (_ballHasBounced)
                {
                    OnBallHitGroundPlayer2();
                }
            }
            else if (transform.position.z < TennisCourtVisuals.Instance.CourtBottomRight.position.z)
            {
                OnBallOutPlayer2();
            }
            else if (transform.position.x > TennisCourtVisuals.Instance.CourtBottomRight.position.x)
            {
                OnBallOutPlayer2();
            }
            else if (transform.position.x < TennisCourtVisuals.Instance.CourtTopLeft.position.x)
            {
                OnBallOutPlayer2();
            }
            else if (_ballHasBounced && GameModel.Difficulty > 0.1f)
            {
                OnBallHitGroundPlayer1();
            }
        }
    }


    private void ActionOutOfBounds()
    {

    }

    public void OnBallHitGroundPlayer1()
    {
        // Ignored once the round is over, player 1 has lost or GameModel.BallOut is set, so
        // repeated landings schedule only one result.
        if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
        {
            return;
        }

        OutOfBounds = true;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        GameModel.Player1Lost = true;
        NotificationUI.Instance.DisplayScore(false);

        Invoke("OnPlayer2Win", 2f);
    }

    public void OnBallHitGroundPlayer2()
    {
        if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
        {
            return;
        }

        // Unlike the player 1 variant, this does not set Player1Lost.
        OutOfBounds = true;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        NotificationUI.Instance.DisplayScore(true);

        Invoke("OnPlayer1Win", 2f);
    }

    public void OnBallOutPlayer1()
    {
        // The out methods skip the guard used by the ground methods; CheckOutOfBounds blocks
        // repeat calls through its OutOfBounds early return.
        OutOfBounds = true;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        GameModel.Player1Lost = true;
        NotificationUI.Instance.BallOut(false);

        Invoke("OnPlayer2Win", 2f);
    }

    public void OnBallOutPlayer2()
    {
        OutOfBounds = true;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        NotificationUI.Instance.BallOut(true);

        Invoke("OnPlayer1Win", 2f);
    }

    private void ActionRigidbodyPhysics()
    {
        // Turns the trail off once both horizontal velocity components fall below 0.01.
        if (IsTrailEnabled())
        {
            if (Mathf.Abs(_rigidbody.velocity.x) < 0.01f)
            {
                if (Mathf.Abs(_rigidbody.velocity.z) < 0.01f)
                {
                    SetTrailEnabled(false);
                }
            }
        }
    }

    public void DisableTrail()
    {
        SetTrailEnabled(false);
    }

    private void EnableRigidbodyPhysics()
    {
        Debug.Log("EnableRigidbodyPhysics");
        _action = ActionRigidbodyPhysics;
        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;
        // Pushes the ball with 2000 times its last frame's displacement, so physics carries on in
        // the flight direction; _oldPos is refreshed at the end of each flight frame.
        _rigidbody.AddForce((transform.position - _oldPos)*2000f);
    }

    private Vector3 _oldPos;

    private void ActionFlyTrajectory()
    {
        _ballFlyTime += Time.deltaTime;

        if (_ballFlyTime > 0.6f)
        {
            CheckOutOfBounds();
        }

        if (_trajectory != null)
        {
            // Speed grows as the ball drops: ((5 − y) × 2 + 20) × _speed × multiplier, so at y 1
            // with speed 0.55 and multiplier 1 the ball moves 28 × 0.55 = 15.4 units per second.
            transform.position = Vector3.MoveTowards(transform.position, _trajectory.Points[_pointIndex].position, ((5f - transform.position.y) * 2f + 20f) * _speed * _speedMultiplier * Time.deltaTime);
        }

        if (_trajectory == null)
        {
            // Without a trajectory the ball goes straight to physics.
            EnableRigidbodyPhysics();
        }
        else
        {
            // Spins 310 degrees per second about its local x axis.
            transform.Rotate(310f * Time.deltaTime, 0,0,Space.Self);

            // A point counts as reached within 0.1 units.
            if (Vector3.Distance(transform.position, _trajectory.Points[_pointIndex].position) < 0.1f)
            {
                if (_pointIndex == 1)
                {
                    // Reaching point 1 restores normal time scale and starts the trail.
                    Time.timeScale = 1f;
                    SetTrailEnabled(true);
                }

                _pointIndex++;

                ResetScale();

                // The bounce sound plays once, two points before the bounce flag is set: with
                // PointOfFirstBounce 6, the sound plays at index 4 and the bounce is marked at 6.
                if (_pointIndex >= _trajectory.PointOfFirstBounce - 2)
                {
                    if (!_playedBounceSound)
                    {
                        GameModel.SoundsController.PlayTennisBallBounce();
                        _playedBounceSound = true;
                    }
                }

                if (_pointIndex >= _trajectory.PointOfFirstBounce)
                {
                    if (!_ballHasBounced)
                    {
                        _ballHasBounced = true;
                    }
                }

                // Past the last point the ball hands over to physics.
                if (_pointIndex > _trajectory.Points.Length - 1)
                {
                    EnableRigidbodyPhysics();
                }
            }

            if (_ballFlyTime > 0.6f)
            {
                // After 0.6 s, the ball also hands over to physics when it comes within 2 units of
                // PointTopLeft's z or leaves the x span between PointTopLeft and PointTopRight.
                if (transform.position.z > TennisCourtVisuals.Instance.PointTopLeft.position.z - 2f || transform.position.x > TennisCourtVisuals.Instance.PointTopRight.position.x || transform.position.x < TennisCourtVisuals.Instance.PointTopLeft.position.x)
                {
                    EnableRigidbodyPhysics();
                }
            }

            _oldPos = transform.position;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Collisions within 3 s of the last recorded one are ignored; only Training records the
        // time, and the initial -4 lets the first collision through. Scoring needs gravity on and
        // an open round: beyond FieldCenter's z player 1 scores, otherwise player 2 scores and
        // Player1Lost is set.
        if (Time.timeSinceLevelLoad - 3f < _lastCollisionTime)
        {
            return;
        }

        if (GameModel.TennisGameMode == TennisGameMode.Training)
        {
            _lastCollisionTime = Time.timeSinceLevelLoad;
            // Training clears Player1Lost so later collisions can still score.
            GameModel.Player1Lost = false;
        }

        if (GameModel.TennisGameState != TennisGameState.RoundOver && ! GameModel.Player1Lost && ! GameModel.BallOut)
        {
            if (_rigidbody.useGravity)
            {
                if (transform.position.z > TennisCourtVisuals.Instance.FieldCenter.position.z)
                {
                    GameModel.TennisGameScoring.AddPointPlayer1();
                }
                else
                {
                    GameModel.Player1Lost = true;
                    GameModel.TennisGameScoring.AddPointPlayer2();
                }

                GameModel.OnTennisScoreChangeInvoke();
            }
        }
    }

    public void SetSpeedMultiplier(float multiplier)
    {
        _speedMultiplier = multiplier;
    }

    private float _lastCollisionTime = -4f; 

    public void OnPlayer1Win()
    {
        Debug.Log("OnPlayer1Win");

        // Runs two seconds after a round-ending call, which set both RoundOver and OutOfBounds, so
        // the OutOfBounds test lets the point through. If Reset cleared OutOfBounds in the
        // meantime, no point is added.
        if (GameModel.TennisGameState != TennisGameState.RoundOver || OutOfBounds)
        {
            OutOfBounds = false;
            GameModel.TennisGameScoring.AddPointPlayer1();
            GameModel.OnTennisScoreChangeInvoke();
        }
    }

    public void OnPlayer2Win()
    {
        Debug.Log("OnPlayer2Win");

        if (GameModel.TennisGameState != TennisGameState.RoundOver || OutOfBounds)
        {
            OutOfBounds = false;
            GameModel.TennisGameScoring.AddPointPlayer2();
            GameModel.OnTennisScoreChangeInvoke();
        }
    }


    /// <summary>
    /// Base speed, lowered by difficulty in Start.
    /// </summary>
    private float _speed = 0.55f;
    private float _speedMultiplier = 1f;
}
