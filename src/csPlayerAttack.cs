using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The player's return shots, fired by the HUD's Slice, Lob and Volley buttons while the ball is
/// within hitting range. Each sends the ball along its trajectory towards PlayerServeCenter.
/// </summary>
public class csPlayerAttack : MonoBehaviour
{
    private const float HitRange = 1.5f;

    private GameObject _currentTrajectory;

    private void Start()
    {
        GameModel.Player = gameObject;
        GameModel.PlayerTransform = transform;
    }

    private void Update()
    {
        float distance = Vector3.Distance(transform.position, TennisBall.Instance.transform.position);
        GameModel.GameUI.SetAttackRangeButtonEnabled(distance < HitRange);
    }

    public void SliceAttack(BaseEventData eventData)
    {
        HitBall(BallHitTypes.Slice);
    }

    public void LobAttack(BaseEventData eventData)
    {
        HitBall(BallHitTypes.Lob);
    }

    public void VolleyAttack(BaseEventData eventData)
    {
        HitBall(BallHitTypes.Volley);
    }

    private void HitBall(BallHitTypes hitType)
    {
        if (!GameModel.GameUI.CanAttackRange)
            return;

        if (GameModel.TennisGameState == TennisGameState.RoundOver || GameModel.Player1Lost || GameModel.BallOut)
            return;

        GameModel.PlayerWasLastToServe = true;

        if (_currentTrajectory != null)
        {
            Destroy(_currentTrajectory);
        }

        GameModel.SoundsController.PlayTennisBallHit();

        // As for the opponents, the trajectory starts at shadow height under the hitter and keeps
        // only its yaw.
        Vector3 spawnPos = transform.position;
        spawnPos.y = TennisCourtVisuals.Instance.ShadowPosY.position.y;

        _currentTrajectory = GameFactory.CreateGameObject("Game/TennisBallPoints/" + hitType + "Points", spawnPos);
        _currentTrajectory.transform.LookAt(TennisCourtVisuals.Instance.PlayerServeCenter.position);
        _currentTrajectory.transform.eulerAngles = new Vector3(0f, _currentTrajectory.transform.eulerAngles.y, 0f);

        BallTrajectory trajectory = _currentTrajectory.GetComponent<BallTrajectory>();
        // The opponents run to where the ball will bounce while it is still on the player's side.
        GameModel.BallTarget = trajectory.Points[trajectory.PointOfFirstBounce];

        TennisBall.Instance.transform.position = transform.position;
        TennisBall.Instance.transform.parent = TennisCourtVisuals.Instance.transform;
        TennisBall.Instance.OnPlayerHitBall(transform, trajectory, 1f);

        GameModel.TennisGameState = TennisGameState.BallFlyToOpponent;
        GameModel.OnPlayerServeInvoke();
    }
}
