/*
 * Drives a computer player kept on the low-z side of the court, at or below FieldCenter.z - 2,
 * through a state delegate _action that Update calls every frame. Init sets the waiting state,
 * starts a 0.1 s motion sample and registers the instance as GameModel.Friend. The OnPlayerServe
 * event switches to chasing, and ActionRunToBall hands over to StartActionHitBall once the ball is
 * within reach. ActionHitBall then launches a trajectory in a single frame, and
 * ActionSuccessHitBall returns to chasing after 0.3 s. Score changes send it to a standing pose,
 * and SetActionServeToPlayer schedules a serve.
 */
using UnityEngine;

public class TennisFriendAI : MonoBehaviour
    {
        [SerializeField] public CharacterCustomizationVisuals Visuals;
        /// <summary>
        /// Current state; Update calls it each frame, and every state change is made by reassigning
        /// it.
        /// </summary>
        [SerializeField] private System.Action _action;
        [SerializeField] private Animation _animation;
        /// <summary>
        /// Trajectory object from the last hit; it is destroyed before the next one is created, so
        /// at most one exists per instance.
        /// </summary>
        private GameObject _currentTrajectory;

        /// <summary>
        /// Set by CheckIsInMotion every 0.1 s rather than every frame, so it can lag actual
        /// movement by up to one sample.
        /// </summary>
        private bool _isInMotion;
        [SerializeField] private Transform _targetCube;
        [SerializeField] public Transform _zoneCenter;
        [SerializeField] private ArrowBleep _arrowBleep;
        private float _difficulty;
        private Vector3 _oldPos;
        private Transform _serveTarget;
        private const string PLAYER_RUN = "PlayerRun";
        private const string PLAYER_STAND = "PlayerStand";
        private bool targetIsBall;
        /// <summary>
        /// Units per second passed to Vector3.MoveTowards; at 60 frames per second each step is
        /// about 0.117 units.
        /// </summary>
        private const int speed = 7;
        private float _timerWait;
        private float _hitSpeedMultiplier = 1f;
        /// <summary>
        /// Name of the object currently chased, written each frame by ActionRunToBall so it can be
        /// watched in the inspector.
        /// </summary>
        [SerializeField] private string _stargetNameDebug = string.Empty;

        private void OnEnable()
        {
            // Subscribed while enabled and removed in OnDisable, so these events stop reaching a
            // disabled instance.
            GameModel.OnPlayerServe += OnPlayerHitBall;
            GameModel.OnTennisScoreChanged += OnRoundEnd;
        }


        private void OnDisable()
        {
            GameModel.OnPlayerServe -= OnPlayerHitBall;

            GameModel.OnTennisScoreChanged -= OnRoundEnd;
        }
        public void SetZoneCenter(Transform zoneCenter)
        {
            _zoneCenter = zoneCenter;
        }

        /// <summary>
        /// Call once per instance, because each call starts another InvokeRepeating loop of
        /// CheckIsInMotion. isMainOpponent is not read here; the instance always registers as
        /// GameModel.Friend.
        /// </summary>
        public void Init(Transform targetCube, bool isMainOpponent)
        {
            _targetCube = targetCube;

            // Copied once, so later changes to GameModel.Difficulty do not reach this instance
            // until Init runs again.
            _difficulty = GameModel.Difficulty; //range 0-1
            Visuals.Refresh();

            _action = ActionWaitForServe;
            _oldPos = transform.position;
            InvokeRepeating("CheckIsInMotion", 0, 0.1f);

            GameModel.Friend = this;
        }

        /// <summary>
        /// Moving means more than 0.13 units since the sample 0.1 s earlier, which is faster than
        /// 1.3 units per second. Full-speed chasing covers about 0.7 units per sample, well above
        /// that threshold.
        /// </summary>
        private void CheckIsInMotion()
        {
            var distance = Vector3.Distance(transform.position, _oldPos);
            _isInMotion = distance > 0.13f;
            _oldPos = transform.position;
        }

        /// <summary>
        /// Init must have set _action before the first frame, since the delegate has no other
        /// default.
        /// </summary>
        private void Update()
        {
            _action();
        }

        /// <summary>
        /// Handles GameModel.OnPlayerServe. It is ignored once the round is over, player 1 has lost
        /// or the ball is out, so a late event cannot restart chasing.
        /// </summary>
        private void OnPlayerHitBall()
        {
            if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
                return;

            Debug.Log("Opponent Hit Ball");
            _action = ActionRunToBall;
        }

        public void PlayAttackSound()
        {
        }

        /// <summary>
        /// Yaw 0 faces +z, from this low-z half toward the centre; the opponent uses 180 for the
        /// opposite direction.
        /// </summary>
        public void ResetRotation()
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// The serve hit fires 0.8 to 1.8 s later (Random.value is 0 to 1). Until then the empty
        /// ActionServeToPlayer keeps the character still, and the stored target is used by the next
        /// ActionHitBall.
        /// </summary>
        public void SetActionServeToPlayer(Transform serveTarget)
        {
            ResetRotation();
            _action = ActionServeToPlayer;
            _serveTarget = serveTarget;

            ArrowBleep.Instance.PlayAnimation();
            ArrowBleep.Instance.transform.position = transform.position;
            Invoke("StartActionHitBall", 0.8f + Random.value);
        }

        private void ActionServeToPlayer()
        {
        }


        private void ActionWaitForServe()
        {
        }

        private void ActionRecieveServe()
        {
        }

        /// <summary>
        /// Runs on every score change. SecondReset repeats the same state and rotation 0.2 s later,
        /// so anything set in between is overwritten.
        /// </summary>
        private void OnRoundEnd()
        {
            _action = ActionRoundEnd;
            ResetRotation();
            Invoke("SecondReset", 0.2f);
        }

        private void SecondReset()
        {
            _action = ActionRoundEnd;
            ResetRotation();
        }

        /// <summary>
        /// The clip test keeps CrossFade from restarting every frame; it fires only when nothing
        /// plays or another clip is current.
        /// </summary>
        private void ActionRoundEnd()
        {
            if (_animation.isPlaying == false ||
                _animation.clip != _animation[PLAYER_STAND].clip)
            {
                _animation.CrossFade(PLAYER_STAND);
                _animation.clip = _animation[PLAYER_STAND].clip;
            }
        }

        /// <summary>
        /// Each frame this picks a target, steps toward it and clamps the step to this half and the
        /// inset x range. It then chooses the run or stand animation and starts a hit when the ball
        /// itself is within 1.5 units.
        /// </summary>
        private void ActionRunToBall()
        {
            targetIsBall = true;

            var target = TennisBall.Instance.transform.position;
            _stargetNameDebug = TennisBall.Instance.name;
            
            // The friend never crosses this boundary, 2 units short of the field centre on the
            // low-z side.
            var middleLine = TennisCourtVisuals.Instance.FieldCenter.position.z - 2f;

            var zoneRespect = -1f;

            float middleLineBonus = -1f;

            // A ball beyond the boundary is not chased directly; the character heads for
            // GameModel.BallTarget instead and cannot hit from there, because targetIsBall becomes
            // false.
            if (target.z > middleLine)
            {
                targetIsBall = false;
                target = GameModel.BallTarget.position;
                _stargetNameDebug = GameModel.BallTarget.name;
            }

            // Each character covers the half of the x range where its zone centre lies, and this
            // check overrides the one above. Example: with the zone centre at x -3 and the field
            // centre at 0, a ball at x 2 sends the friend back to its zone centre.
            if (_zoneCenter != null)
            {
                if (_zoneCenter.position.x < TennisCourtVisuals.Instance.FieldCenter.position.x)
                {
                    if (TennisBall.Instance.transform.position.x > TennisCourtVisuals.Instance.FieldCenter.position.x)
                    {
                        targetIsBall = false;
                        target = _zoneCenter.position;
                        _stargetNameDebug = _zoneCenter.name;
                    }
                }
                else
                {
                    if (TennisBall.Instance.transform.position.x < TennisCourtVisuals.Instance.FieldCenter.position.x)
                    {
                        targetIsBall = false;
                        target = _zoneCenter.position;
                        _stargetNameDebug = _zoneCenter.name;
                    }
                }
            }
            
            // MoveTowards never overshoots, so the step ends exactly on the target when it is
            // closer than speed * deltaTime. Keeping the old height holds the character on the
            // ground.
            var pos = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            pos.y = transform.position.y;

            if (pos.z > middleLine)
            {
                pos.z = middleLine;
            }
            
            // The x range is inset 3 units from each top corner; with corners at x -10 and 10,
            // positions clamp to -7 through 7.
            var minXLimit = TennisCourtVisuals.Instance.PointTopLeft.position.x + 3f;
            if (pos.x < minXLimit)
            {
                pos.x = minXLimit;
            }

            var maxXLimit = TennisCourtVisuals.Instance.PointTopRight.position.x - 3f;
            if (pos.x > maxXLimit)
            {
                pos.x = maxXLimit;
            }

            transform.position = pos;

            // Each branch switches clip only when the clip changes or has stopped. Coming to a
            // stop also resets facing to yaw 0.
            if (_isInMotion)
            {
                if (_animation.clip != _animation[PLAYER_RUN].clip || !_animation.isPlaying)
                {
                    _animation.CrossFade(PLAYER_RUN);
                    _animation.clip = _animation[PLAYER_RUN].clip;
                }
            }
            else
            {
                if (_animation.clip != _animation[PLAYER_STAND].clip || !_animation.isPlaying)
                {
                    _animation.CrossFade(PLAYER_STAND);
                    _animation.clip = _animation[PLAYER_STAND].clip;
                    ResetRotation();
                }
            }


            // Between 1.5 and 2 units the facing is left unchanged, so the character does not
            // swing back and forth near the ball. The default of 1000 keeps non-ball targets out
            // of the hit branch.
            const float hitRange = 1.5f;
            const float distanceMargin = 0.5f;
            var distance = 1000f;

            if (targetIsBall)
            {
                distance = Vector3.Distance(transform.position, TennisBall.Instance.transform.position);
            }

            // The character squares up to yaw 0 before the swing, and that rotation is later
            // passed to the serve container.
            if (distance < hitRange && targetIsBall)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);

                StartActionHitBall();
            }
            else if (distance > hitRange + distanceMargin && _isInMotion)
            {
                transform.LookAt(target);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }

            // Moves the marker to the chosen target; _targetCube must have been assigned by Init.
            _targetCube.position = target;
        }

        /// <summary>
        /// This is also the target of the delayed Invoke from SetActionServeToPlayer, so a serve
        /// scheduled before the round ended is dropped. Otherwise the next Update runs
        /// ActionHitBall while the lob animation plays.
        /// </summary>
        private void StartActionHitBall()
        {
            if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
                return;

            _action = ActionHitBall;
            _animation.Play("PlayerAttackLob");
        }

        /// <summary>
        /// Runs for a single frame and ends by switching to ActionSuccessHitBall. In that frame it
        /// replaces the trajectory, plays sound and effects, places the ball on the hitter, aims
        /// the new trajectory and hands it to the ball.
        /// </summary>
        private void ActionHitBall()
        {
            GameModel.PlayerWasLastToServe = false;
            
            if (_currentTrajectory != null)
            {
                Destroy(_currentTrajectory);
            }

            GameModel.SoundsController.PlayTennisBallHit();

            // Only a serve hides the ball for 0.5 s and plays the serve container; rally hits skip
            // this.
            if (GameModel.TennisGameState == TennisGameState.OpponentServe)
            {
                TennisBall.Instance.TempMakeInvisible(0.5f);
                TennisBallServeContainer.Instance.Play(TennisBall.Instance.transform.position, transform.eulerAngles);
            }


            var spawnPos = transform.position;

            // Spawned at the shadow height, so the trajectory starts on the court plane rather
            // than at body height.
            spawnPos.y = TennisCourtVisuals.Instance.ShadowPosY.position.y;

            _currentTrajectory = GameFactory.CreateGameObject("Game/TennisBallPoints/" + BallHitTypes.Slice + "Points", spawnPos);


            // Half the time this plays Expl0 or Expl1 at the body (integer Random.Range excludes
            // the upper bound 2). Otherwise it plays the directional effect at the hit point, with
            // both lifted 0.3 units.
            if (Random.value > 0.5f)
            {
                var ex = Random.Range(0, 2);
                var explosionPrefab = Resources.Load(
                    $"TennisFx/Expl{ex}") as GameObject;

                var pos = transform.position;
                pos.y += 0.3f;

                Instantiate(explosionPrefab, pos,
                    Quaternion.identity);
            }
            else
            {
                var explosionPrefab = Resources.Load(
                    $"TennisFx/ExplDirectional") as GameObject;

                var pos = Visuals.BallHitPoint.position;
                pos.y += 0.3f;

                Instantiate(explosionPrefab, pos,
                    Quaternion.identity);
            }

            // The ball is moved onto the hitter and reparented to the court before its new flight
            // starts.
            TennisBall.Instance.transform.position = transform.position;
            TennisBall.Instance.transform.parent = TennisCourtVisuals.Instance.transform;

            // Runs from 1 at difficulty 0 down to 0 at difficulty 1, and widens the random aim
            // below.
            var recieveDifficulty = 1 - _difficulty;

            var courtZLength = TennisCourtVisuals.Instance.PointTopLeft.position.z -
                               TennisCourtVisuals.Instance.FieldCenter.position.z;
            var currentPosition = transform.position.z - TennisCourtVisuals.Instance.FieldCenter.position.z;

            // Length scale for rally shots: 0.2 times the relative depth, plus 0.5, plus up to 0.3
            // random. Example: courtZLength 10 and currentPosition -8 give -0.16 + 0.5 + 0–0.3, a
            // range of 0.34 to 0.64.
            var trajectoryLengthFactor = (currentPosition / courtZLength) * 0.2f + 0.5f + Random.value * 0.3f;
            Debug.Log("trajectoryLengthFactor = " + trajectoryLengthFactor);

            // Only the serve aims at the serve target, which is then cleared so later hits use the
            // rally logic. The 1 assigned below comes after the scale would have been applied, so it
            // has no effect.
            if (_serveTarget != null)
            {
                _currentTrajectory.transform.LookAt(_serveTarget.position);
                _currentTrajectory.transform.Rotate(0, Random.Range(-1f, 1f), 0);
                trajectoryLengthFactor = 1;
                _serveTarget = null;
            }
            else
            {
                _currentTrajectory.transform.localScale =
                    new Vector3(_currentTrajectory.transform.localScale.x, _currentTrajectory.transform.localScale.y,
                        _currentTrajectory.transform.localScale.z * trajectoryLengthFactor);

                // The chance of a centre shot equals recieveDifficulty / 2: 50% at difficulty 0,
                // 25% at 0.5 and none at 1. That shot is turned by up to ±20° at difficulty 0, or
                // ±10° at difficulty 1.
                var randomLineChance = recieveDifficulty * Random.value;

                if (randomLineChance > Random.value)
                {
                    _currentTrajectory.transform.LookAt(TennisCourtVisuals.Instance.FieldCenter.position);

                    var shootAngle = 10 + recieveDifficulty * 10;

                    _currentTrajectory.transform.Rotate(0, Random.Range(-shootAngle, shootAngle), 0);
                }
                else
                {
                    // Other shots aim at PlayerServeCenter, with x drawn across the court widened
                    // by 2 * recieveDifficulty on each side.
                    Vector3 target = TennisCourtVisuals.Instance.PlayerServeCenter.position;

                    var randomRange = recieveDifficulty * 2f;
                    target.x = Random.Range(TennisCourtVisuals.Instance.CourtTopLeft.position.x - randomRange,
                        TennisCourtVisuals.Instance.CourtBottomRight.position.x + randomRange);

                    // A target that lands too near the player is shifted away from the player's
                    // side of the centre. Example: difficulty 0.5 gives minDistance 1.9, and with
                    // the player left of centre target.x grows by 2.5.
                    var minDistance = 1.4f + _difficulty;
                    if (Vector3.Distance(target, GameModel.Player.transform.position) < minDistance)
                    {
                        Debug.Log("Too close to player!");

                        if (GameModel.Player.transform.position.x < TennisCourtVisuals.Instance.FieldCenter.position.x)
                        {
                            target.x += 0.5f + _difficulty * 4;
                        }
                        else
                        {
                            target.x -= 0.5f + _difficulty * 4;
                        }


                    }

                    _currentTrajectory.transform.LookAt(target);
                }
            }

            // Keeps only the yaw, so aiming at a point at another height does not tilt the
            // trajectory.
            _currentTrajectory.transform.eulerAngles = new Vector3(0, _currentTrajectory.transform.eulerAngles.y, 0);

            

            GameModel.TennisGameState = TennisGameState.BallFlyToPlayer;

            // The ball takes over the flight with this transform as hitter and the BallTrajectory
            // on the new object, which the prefab is expected to carry.
            TennisBall.Instance.OnPlayerHitBall(transform, _currentTrajectory.GetComponent<BallTrajectory>(), 1f);

            _action = ActionSuccessHitBall;
            _timerWait = 0;
        }


        /// <summary>
        /// Waits 0.3 s, about 18 frames at 60 fps, before chasing again. The ball was just placed
        /// on this transform, so chasing at once would find it at distance 0, inside the 1.5 hit
        /// range, and hit again.
        /// </summary>
        private void ActionSuccessHitBall()
        {
            _timerWait += Time.deltaTime;

            if (_timerWait > 0.3f)
            {
                _action = ActionRunToBall;
            }
        }
    }
