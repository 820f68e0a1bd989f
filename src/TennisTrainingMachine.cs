/*
 * Drives the training opponent as a small state machine held in _action, which Update runs each
 * frame once 1.5 s of the level have passed. It waits, starts chasing when GameModel reports a
 * player serve, moves sideways to the ball and hits it back, waits 0.3 s, then chases again. Round
 * end events park it in an idle state. SetActionServeToPlayer starts a serve aimed at a given
 * target. Each hit spawns a trajectory object, aims it using the difficulty taken from GameModel
 * in Init, and hands it to TennisBall.
 */
using UnityEngine;

/// <summary>
/// Training machine: _action holds the current per-frame behaviour and is swapped by events,
/// serve setup and the hit/run cycle.
/// </summary>
public class TennisTrainingMachine : MonoBehaviour
{
	[SerializeField]
	private System.Action _action;

	private GameObject _currentTrajectory;

	private bool _isInMotion;

	[SerializeField]
	private Transform _targetCube;

	[SerializeField]
	private Transform _ballPoint;

	public static TennisTrainingMachine Instance;

	/// <summary>
	/// -5 puts the first hit outside the 3 s cooldown in ActionHitBall, so the machine can hit
	/// right after the level loads.
	/// </summary>
	private float _lastServeTime = -5;

	public TennisTrainingMachine()
	{
	}
	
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
	
	private float _difficulty;

	
	/// <summary>
	/// Must run before Update calls _action; it sets the waiting state, takes the difficulty from
	/// GameModel and starts the motion check.
	/// </summary>
	public void Init(Transform targetCube)
	{
		_targetCube = targetCube;
		Instance = this;
		_difficulty = GameModel.Difficulty;
		
		_action = ActionWaitForServe;
		_oldPos = transform.position;
		
		InvokeRepeating("CheckIsInMotion", 0f, 0.1f);
	}

	private Vector3 _oldPos;
	/// <summary>
	/// Runs every 0.1 s; moving more than 0.13 units in that time, about 1.3 units per second,
	/// counts as in motion.
	/// </summary>
	private void CheckIsInMotion()
	{
		float distance = Vector3.Distance(transform.position, _oldPos);
		_isInMotion = distance > 0.13f;
		_oldPos = transform.position; 
	}
	
	void Update ()
	{
		if (Time.timeSinceLevelLoad > 1.5f)
		{
			_action();
		}
	}
	
	private void OnPlayerHitBall()
	{
		// Serve events that arrive after the rally has ended are ignored, so the machine does not
		// start chasing.
		if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut )
			return;
		
		Debug.Log("Opponent Hit Ball");
		
		_action = ActionRunToBall;
	}
	
	public void PlayAttackSound()
	{
	}
	
	public void ResetRotation()
	{
		transform.eulerAngles = new Vector3(0f, 0f, 0f);
	}

	public void SetActionServeToPlayer(Transform serveTarget)
	{
		Init(_targetCube);
		Debug.Log("TennisTrainingMachine SetActionServeToPlayer!");
		
		ResetRotation();
		_action = ActionServeToPlayer;
		_serveTarget = serveTarget;
		// The serve hit fires after a random delay of 0.8 to 1.8 s.
		Invoke("StartActionHitBall", 0.8f + Random.value);
	}

	private Transform _serveTarget;

	private void ActionServeToPlayer()
	{}
	
	private void ActionWaitForServe()
	{}

	private void ActionRecieveServe()
	{}
	
	
	private void OnRoundEnd()
	{
		_action = ActionRoundEnd;
		ResetRotation();
		// Repeats the idle state and the rotation reset 0.2 s later.
		Invoke("SecondReset", 0.2f);
	}

	private void SecondReset()
	{
		_action = ActionRoundEnd;
		ResetRotation();
	}

	private void ActionRoundEnd()
	{

	}

	private const string PLAYER_RUN = "PlayerRun";
	private const string PLAYER_STAND = "PlayerStand";
	private const int speed = 7;

	private void ActionRunToBall()
	{
		bool willHit = true;


		Vector3 targetPos = TennisBall.Instance.transform.position;

		float halfCourtZDistance = TennisCourtVisuals.Instance.FieldCenter.position.z + 1f;
		if (targetPos.z < halfCourtZDistance)
		{
			targetPos.z = halfCourtZDistance + 5;
			willHit = false;
		}

		// Moves at most 7 units per second toward the target.
		Vector3 moveNextPosition = Vector3.MoveTowards(
			transform.position, targetPos, speed * Time.deltaTime);
		
		// Only x really changes: y is kept, z is pinned to the court's top edge, and x is clamped
		// to 3 units inside each side line.
		moveNextPosition.y = transform.position.y;

		moveNextPosition.z = TennisCourtVisuals.Instance.CourtTopLeft.position.z;

		float xMin = TennisCourtVisuals.Instance.CourtTopLeft.position.x + 3f;
		if (moveNextPosition.x < xMin)
		{
			moveNextPosition.x = xMin;
		}
		float xMax = TennisCourtVisuals.Instance.CourtBottomRight.position.x - 3f;
		if (moveNextPosition.x > xMax)
		{
			moveNextPosition.x = xMax;
		}

		transform.position = moveNextPosition;
		float desiredHitDistance = 0.5f;
		float desiredStopDistance = 0.5f;
		
		float ballDistance = 1000;
		if (willHit) ballDistance = Vector3.Distance(transform.position, TennisBall.Instance.transform.position);
		
		
		// Hits when within 0.5 units of the ball; the stop branch below has no body.
		if (ballDistance < desiredHitDistance && willHit)
		{	
				transform.eulerAngles = new Vector3(0f, 0f, 0f);
				StartActionHitBall();
		}
		else if (ballDistance > desiredHitDistance + desiredStopDistance && _isInMotion)
		{
		}

		_targetCube.position = targetPos;
	}

	private void StartActionHitBall()
	{
		_action = ActionHitBall;
	}
	
	private void ActionHitBall()
	{
		// At most one hit every 3 seconds; inside that window the machine goes back to chasing,
		// which tries again while the ball is in reach.
		if (Time.timeSinceLevelLoad - 3f < _lastServeTime)
		{
			_action = ActionRunToBall;
			return;
		}
		_lastServeTime = Time.timeSinceLevelLoad;
		
		Debug.Log("ActionHitBall");
		
		GameModel.PlayerWasLastToServe = false;
		if (_currentTrajectory != null)
		{
			Destroy(_currentTrajectory);
		}


		if (GameModel.TennisGameState == TennisGameState.OpponentServe)
		{
			TennisBall.Instance.TempMakeInvisible(0.5f);
			TennisBallServeContainer.Instance.Play(TennisBall.Instance.transform.position, transform.eulerAngles);
		}

		
		
		// The trajectory prefab spawns under the machine at the court's shadow height; its
		// resource path is built from BallHitTypes.Slice.
		Vector3 spawnPos = transform.position;
		spawnPos.y = TennisCourtVisuals.Instance.ShadowPosY.position.y;
		
		_currentTrajectory = GameFactory.CreateGameObject("Game/TennisBallPoints/" + BallHitTypes.Slice + "Points", spawnPos);

		TennisBall.Instance.transform.position = transform.position;
		TennisBall.Instance.transform.parent = TennisCourtVisuals.Instance.transform;
		
		float invertedDifficulty = 1f - _difficulty;
	
		float depthMax = TennisCourtVisuals.Instance.PointTopLeft.position.z - TennisCourtVisuals.Instance.FieldCenter.position.z;
		float depth = transform.position.z - TennisCourtVisuals.Instance.FieldCenter.position.z;
		// Maps the machine's depth to 0.5..1: at the far point depth equals depthMax and gives 1,
		// at the field centre it gives 0.5.
		float depthFactor = 0.5f * (depth / depthMax) + 0.5f;
		

		if (_serveTarget != null)
		{
			_currentTrajectory.transform.LookAt(_serveTarget.position);
			_currentTrajectory.transform.Rotate(0, Random.Range(-1f, 1f), 0);
			depthFactor = 1f;
			// Only the serve aims at the serve target; later hits use the rally aim.
			_serveTarget = null;
		}
		else
		{
			_currentTrajectory.transform.localScale = new Vector3(_currentTrajectory.transform.localScale.x, _currentTrajectory.transform.localScale.y, _currentTrajectory.transform.localScale.z * depthFactor);
			
			// A central shot happens when invertedDifficulty times one random value beats another;
			// at difficulty 0.5 that is a 25% chance, and at difficulty 1 it never happens.
			float chanceToCentralDirection = invertedDifficulty * Random.value; 
			if (chanceToCentralDirection > Random.value)
			{
				_currentTrajectory.transform.LookAt(TennisCourtVisuals.Instance.FieldCenter.position);
				// The spread grows as difficulty drops: plus or minus 15 degrees at difficulty 0.5
				// and 20 at difficulty 0.
				float maxAngle = 10f + invertedDifficulty * 10f;
				_currentTrajectory.transform.Rotate(0, Random.Range(-maxAngle, maxAngle), 0);
			}
			else
			{
				Vector3 target = TennisCourtVisuals.Instance.OpponentNormalServeCenter.position;
				
				float maxOffset = invertedDifficulty * 2f;
				// Random x across the court, widened by up to 2 units on each side at difficulty
				// 0.
				target.x = Random.Range(TennisCourtVisuals.Instance.CourtTopLeft.position.x - maxOffset, TennisCourtVisuals.Instance.CourtBottomRight.position.x + maxOffset);

				// An aim point within 1.4 + difficulty of the player moves away from the player's
				// half by 0.5 + 4 × difficulty, for example 2.5 units at difficulty 0.5.
				float playerMinDist = 1.4f + _difficulty;
				if (Vector3.Distance(target, GameModel.Player.transform.position) < playerMinDist)
				{
					Debug.Log("Too close to player!");
					if (GameModel.Player.transform.position.x < TennisCourtVisuals.Instance.FieldCenter.position.x)
					{
						target.x += 0.5f + _difficulty * 4f;
					}
					else
					{
						target.x -= 0.5f + _difficulty * 4f;
					}

				}
			

				_currentTrajectory.transform.LookAt(target);
			}
		}


		// Keeps only the yaw, so the trajectory stays level.
		_currentTrajectory.transform.eulerAngles = new Vector3(0f, _currentTrajectory.transform.eulerAngles.y, 0f);
		
		
		TennisBall.Instance.OnPlayerHitBall(transform, _currentTrajectory.GetComponent<BallTrajectory>(), 1f);
		
		_action = ActionSuccessHitBall;
		// ActionSuccessHitBall counts this timer up to 0.3 s before chasing again.
		_timerWait = 0f;
	}
	
	private float _timerWait;
	
	private void ActionSuccessHitBall()
	{		
		_timerWait += Time.deltaTime;
		if (_timerWait > 0.3f)
		{
			_action = ActionRunToBall;
		}
	}
}
