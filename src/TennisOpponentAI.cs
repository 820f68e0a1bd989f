/*
 * Controls a computer opponent kept on the high-z side of the court, at or beyond FieldCenter.z +
 * 2, with Update calling the state delegate _action every frame. After Init, an OnPlayerServe
 * event starts ActionRunToBall, and reaching the ball within 1.5 units starts StartActionHitBall.
 * ActionHitBall then launches one trajectory in a single frame, and ActionSuccessHitBall resumes
 * chasing after 0.3 s. Score changes send it to a standing pose, and SetActionServeToPlayer
 * schedules a serve after a random delay. Init registers the instance as GameModel's main or
 * secondary opponent.
 */
using UnityEngine;

public class TennisOpponentAI : MonoBehaviour
    {
        [SerializeField] public CharacterCustomizationVisuals Visuals;
        /// <summary>
        /// The active state; reassigning it is the only way state changes, and Init must set it
        /// before Update runs.
        /// </summary>
        [SerializeField] private System.Action _action;
        [SerializeField] private Animation _animation;
        /// <summary>
        /// The last spawned trajectory, destroyed when the next hit creates another.
        /// </summary>
        private GameObject _currentTrajectory;

        private bool _isInMotion;
        [SerializeField] private Transform _targetCube;
        [SerializeField] public Transform _zoneCenter;
        [SerializeField] private ArrowBleep _arrowBleep;
        private float _difficulty;
        /// <summary>
        /// Position at the previous CheckIsInMotion sample, used to measure movement over 0.1 s.
        /// </summary>
        private Vector3 _oldPos;
        private Vector3 _startPos;
        private Transform _serveTarget;

        private const string PLAYER_RUN = "PlayerRun";
        private const string PLAYER_STAND = "PlayerStand";
        private bool targetIsBall;
        /// <summary>
        /// Chase speed in units per second. One 0.1 s motion sample at this speed covers 0.7 units,
        /// far above the 0.13 movement threshold.
        /// </summary>
        private const int speed = 7;
        private float _timerWait;
        private float _hitSpeedMultiplier = 1f;
        [SerializeField] private string _stargetNameDebug = string.Empty;

        /// <summary>
        /// Unsubscribed in OnDisable, so the events no longer reach a disabled opponent.
        /// </summary>
        private void OnEnable()
        {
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
        /// Each call starts another CheckIsInMotion loop, so call it once per instance.
        /// isMainOpponent picks the GameModel slot, and a later instance with the same flag
        /// overwrites the earlier one there.
        /// </summary>
        public void Init(Transform targetCube, bool isMainOpponent)
        {
            _targetCube = targetCube;
            // _startPos is recorded here but never read.
            _startPos = transform.position;
            // Read once here; a later difficulty change takes effect only through another Init.
            _difficulty = GameModel.Difficulty; //range 0-1
            Visuals.Refresh();

            _action = ActionWaitForServe;
            _oldPos = transform.position;
            InvokeRepeating("CheckIsInMotion", 0, 0.1f);

            if (isMainOpponent)
            {
                GameModel.OpponentMain = this;
            }
            else
            {
                GameModel.OpponentSecondary = this;
            }
        }

        /// <summary>
        /// Sampled every 0.1 s; more than 0.13 units since the last sample, or 1.3 units per
        /// second, counts as moving.
        /// </summary>
        private void CheckIsInMotion()
        {
            var distance = Vector3.Distance(transform.position, _oldPos);
            _isInMotion = distance > 0.13f;
            _oldPos = transform.position;
        }

        private void Update()
        {
            _action();
        }

        /// <summary>
        /// Handles GameModel.OnPlayerServe, starting the chase unless the round is over, player 1
        /// has lost or the ball is out.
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
        /// Yaw 180 faces -z, from the high-z half toward the centre.
        /// </summary>
        public void ResetRotation()
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }

        /// <summary>
        /// The hit fires 0.8 to 1.8 s later via Invoke. Until then ActionServeToPlayer does
        /// nothing, so the opponent stands still while the arrow effect plays at its position.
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
        /// Triggered by each score change; SecondReset repeats the state and rotation 0.2 s later,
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
        /// Restarts the stand cross-fade only if nothing plays or another clip is current, so it
        /// does not rerun every frame.
        /// </summary>
        private void ActionRoundEnd()
        {
            if (_animation.isPlaying == false || _animation.clip != _animation[PLAYER_STAND].clip)
            {
                _animation.CrossFade(PLAYER_STAND);
                _animation.clip = _animation[PLAYER_STAND].clip;
            }
        }

        /// <summary>
        /// Each frame this chooses a target, steps toward it and clamps the step to the opponent's
        /// half and the inset x range. It then sets the run or stand animation and starts a hit
        /// when the ball is within 1.5 units.
        /// </summary>
        private void ActionRunToBall()
        {
            targetIsBall = true;

            var target = TennisBall.Instance.transform.position;
            _stargetNameDebug = TennisBall.Instance.name;

            // Boundary 2 units past the field centre on the high-z side; the opponent stays at or
            // beyond it.
            var middleLine = TennisCourtVisuals.Instance.FieldCenter.position.z + 2f;

            var zoneRespect = -1f;

            float middleLineBonus = -1f;

            // When the ball is short of this boundary, the opponent moves toward
            // GameModel.BallTarget instead. Setting targetIsBall to false rules out a hit.
            if (target.z < middleLine)
            {
                targetIsBall = false;
                target = GameModel.BallTarget.position;
                _stargetNameDebug = _zoneCenter.name;
            }

            // Zone split on x: an opponent whose zone centre is left of the field centre returns
            // to it whenever the ball is right of centre, and the reverse. Example: zone x 3,
            // field centre 0 and ball x -1 make the zone centre the target. _zoneCenter must be
            // assigned, in the inspector or through SetZoneCenter, before the first chase.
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


            // Moves at most 7 * deltaTime toward the target at constant height. The z clamp below
            // then keeps it on its side even when the target lies across the boundary.
            var pos = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            pos.y = transform.position.y;

            if (pos.z < middleLine)
            {
                pos.z = middleLine;
            }

            // x stays 3 units inside the top corners; corners at x -10 and 10 give a range of -7
            // to 7.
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

            // Switches clip only when the clip changes or has stopped; coming to a stop also
            // restores yaw 180.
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


            // In the gap between 1.5 and 2 units the facing stays as it is near the ball. A
            // distance of 1000 means non-ball targets never trigger a hit and always allow turning
            // while moving.
            const float hitRange = 1.5f;
            const float distanceMargin = 0.5f;
            var distance = 1000f;

            if (targetIsBall)
            {
                distance = Vector3.Distance(transform.position, TennisBall.Instance.transform.position);
            }

            if (distance < hitRange && targetIsBall)
            {
                // Squares up to face -z before the swing.
                transform.eulerAngles = new Vector3(0, 180, 0);

                StartActionHitBall();
            }
            else if (distance > hitRange + distanceMargin && _isInMotion)
            {
                transform.LookAt(target);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }

            // Moves the marker to the chosen target.
            _targetCube.position = target;
        }

        /// <summary>
        /// A serve scheduled by Invoke is dropped if the round ended in the meantime. Otherwise the
        /// next Update runs ActionHitBall while the lob animation plays.
        /// </summary>
        private void StartActionHitBall()
        {
            if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
                return;

            _action = ActionHitBall;
            _animation.Play("PlayerAttackLob");
        }

        /// <summary>
        /// One-frame state: it replaces the trajectory, plays sound and effects and places the ball
        /// on the opponent. It then aims the new trajectory, passes it to the ball and switches to
        /// ActionSuccessHitBall.
        /// </summary>
        private void ActionHitBall()
        {
            GameModel.PlayerWasLastToServe = false;
            
            if (_currentTrajectory != null)
            {
                Destroy(_currentTrajectory);
            }
            
            GameModel.SoundsController.PlayTennisBallHit();
            

            // On a serve only, the ball is hidden for 0.5 s and the serve container plays at the
            // ball.
            if (GameModel.TennisGameState == TennisGameState.OpponentServe)
            {
                TennisBall.Instance.TempMakeInvisible(0.5f);
                TennisBallServeContainer.Instance.Play(TennisBall.Instance.transform.position, transform.eulerAngles);
            }

            var spawnPos = transform.position;

            // The trajectory starts at shadow height, on the court plane under the opponent.
            spawnPos.y = TennisCourtVisuals.Instance.ShadowPosY.position.y;

            _currentTrajectory = GameFactory.CreateGameObject("Game/TennisBallPoints/" + BallHitTypes.Slice + "Points", spawnPos);
            
            // A 50% chance of Expl0 or Expl1 at the body (integer Random.Range excludes 2);
            // otherwise the directional effect plays at Visuals.BallHitPoint. Both are lifted 0.3
            // units.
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

            TennisBall.Instance.transform.position = transform.position;
            TennisBall.Instance.transform.parent = TennisCourtVisuals.Instance.transform;

            // 1 at difficulty 0, falling to 0 at difficulty 1; it scales the random spread below.
            var recieveDifficulty = 1 - _difficulty;

            var courtZLength = TennisCourtVisuals.Instance.PointTopLeft.position.z -
                               TennisCourtVisuals.Instance.FieldCenter.position.z;
            var currentPosition = transform.position.z - TennisCourtVisuals.Instance.FieldCenter.position.z;

            // Example: courtZLength 10 and currentPosition 8 give 0.16 + 0.5 + 0–0.3, a range of
            // 0.66 to 0.96.
            var trajectoryLengthFactor = (currentPosition / courtZLength) * 0.2f + 0.5f + Random.value * 0.3f;
            Debug.Log("trajectoryLengthFactor = " + trajectoryLengthFactor);

            // Only the serve aims at the serve target, which is then cleared so rallies use the
            // difficulty-based aim. trajectoryLengthFactor is set to 1 only after the scale step is
            // skipped.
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

                // The probability of the centre shot equals recieveDifficulty / 2, for example 0.5
                // at difficulty 0 and 0 at difficulty 1. Its spread is ±(10 + 10 *
                // recieveDifficulty) degrees.
                var randomLineChance = recieveDifficulty * Random.value;

                if (randomLineChance > Random.value)
                {
                    _currentTrajectory.transform.LookAt(TennisCourtVisuals.Instance.FieldCenter.position);

                    var shootAngle = 10 + recieveDifficulty * 10;

                    _currentTrajectory.transform.Rotate(0, Random.Range(-shootAngle, shootAngle), 0);
                }
                else
                {
                    // Other shots aim at OpponentNormalServeCenter, with a random x over the court
                    // width widened by 2 * recieveDifficulty per side.
                    Vector3 target = TennisCourtVisuals.Instance.OpponentNormalServeCenter.position;

                    var randomRange = recieveDifficulty * 2f;
                    target.x = Random.Range(TennisCourtVisuals.Instance.CourtTopLeft.position.x - randomRange,
                        TennisCourtVisuals.Instance.CourtBottomRight.position.x + randomRange);

                    // A target within 1.4 + difficulty of the player shifts 0.5 + 4 * difficulty
                    // toward the side away from the player. At difficulty 1 those values are 2.4
                    // and 4.5.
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




            // Flattens the trajectory to yaw only.
            _currentTrajectory.transform.eulerAngles = new Vector3(0, _currentTrajectory.transform.eulerAngles.y, 0);

            

            GameModel.TennisGameState = TennisGameState.BallFlyToPlayer;

            // The ball takes over the flight with this opponent as hitter and the BallTrajectory
            // of the new object.
            TennisBall.Instance.OnPlayerHitBall(transform, _currentTrajectory.GetComponent<BallTrajectory>(), 1f);

            _action = ActionSuccessHitBall;
            _timerWait = 0;
        }


        /// <summary>
        /// Pauses 0.3 s before chasing. The ball sits on the opponent right after the hit, so
        /// chasing at once would trigger another hit at distance 0.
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
