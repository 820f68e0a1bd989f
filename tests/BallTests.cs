/*
 * Drives whole matches of the tennis scene frame by frame and checks the ball's scoring, trail and
 * shadow, and how the opponent, the training machine and a friend serve, return and chase. Play
 * writes the match options into GameModel's static fields, loads the "GameVolleyball" scene with a
 * fixed random seed and steps time in 0.02-second frames. The tests then force states, fly the
 * ball along hand-made paths or call GameModel's Invoke methods, and read private fields through
 * Field. QuietCourt loads its own match and then strips the game manager from it, so it needs no
 * Match call before it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Helpers for BallTests, MatchTests and HudTests.</summary>
public static class Play
{
    /// <summary>
    /// Every option and round flag is written before the load because GameModel keeps them from one
    /// test to the next. The 0.04 seconds run afterwards let the new scene start before the caller
    /// inspects it.
    /// </summary>
    public static void Match(TennisGameMode mode, float difficulty = 0.5f, int maxPoints = 5, int games = 1)
    {
        GameModel.TennisGameMode = mode;
        GameModel.Difficulty = difficulty;
        csGameManager.MaxPointsPerGame = maxPoints;
        GameModel.GamesInMatch = games;
        GameModel.BallTrail = 0;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        GameModel.Player1Lost = GameModel.BallOut = false;
        GameModel.OpponentInfo = null;
        // A fixed seed makes every draw the scene takes from UnityEngine.Random repeat on each
        // run, so waits on states and scores stay repeatable.
        UnityEngine.Random.InitState(7);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameVolleyball");
        Host.Run(0.04f);
    }

    /// <summary>The match scene without its game manager: nothing serves; a rally is on.</summary>
    public static TennisBall QuietCourt(TennisGameMode mode = TennisGameMode.QuickMatch)
    {
        Match(mode);
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<csGameManager>().gameObject);
        // Object.Destroy takes effect at the end of a frame, so one frame runs before the rally
        // state and BallTarget are forced by hand.
        Host.RunFrame(0.02f);
        GameModel.TennisGameState = TennisGameState.BallFlyToOpponent;
        GameModel.BallTarget = TennisCourtVisuals.Instance.OpponentNormalServeCenter;
        return TennisBall.Instance;
    }

    /// <summary>Has the AI serve (its SetActionServeToPlayer) and waits for its hit.</summary>
    public static void ServeBy(Action<Transform> setActionServeToPlayer)
    {
        // The flag is set true first so the wait below can see the AI's hit clear it. If it were
        // already false, the wait would return at once, before any serve.
        GameModel.PlayerWasLastToServe = true;
        setActionServeToPlayer(TennisCourtVisuals.Instance.OpponentNormalServeCenter);
        Until(() => !GameModel.PlayerWasLastToServe);
    }

    public static void Until(TennisGameState state, float seconds = 10f)
    {
        Until(() => GameModel.TennisGameState == state, seconds);
    }

    /// <summary>
    /// Checks the condition before each 0.02-second frame and counts simulated time in t. The
    /// default 10 seconds therefore allow at most 500 frames before the timed-out assertion fails,
    /// and a condition that already holds runs no frame at all.
    /// </summary>
    public static void Until(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0f; !condition(); t += 0.02f)
        {
            Assert.True(t < seconds, "timed out");
            Host.RunFrame(0.02f);
        }
    }

    /// <summary>Presses the HUD's slice button (the first EventTrigger GameUI.Init wired).</summary>
    public static void PressSlice()
    {
        // FindObjectOfType yields a single EventTrigger, and OnPointerDown invokes every
        // PointerDown entry on it. The null EventSystem is accepted because the stub's event data
        // ignores it.
        UnityEngine.Object.FindObjectOfType<EventTrigger>().OnPointerDown(new PointerEventData(null));
    }

    /// <summary>Slices the served ball once it comes within the unmoving player's reach.</summary>
    public static void ReturnServe()
    {
        Until(() => GameModel.GameUI.CanAttackRange);
        PressSlice();
    }

    public static void Fly(TennisBall ball, int pointOfFirstBounce, params Vector3[] points)
    {
        // Each point becomes a child of a new Path object and gets its world position after
        // parenting. BallTests passes PointOfFirstBounce 1 for a ball meant to have bounced, and
        // an index past the last point (5 with two points, 9 with three) for one that has not.
        BallTrajectory path = Scenes.NewObject("Path", null).AddComponent<BallTrajectory>();
        path.Points = points.Select(p => Scenes.NewObject("Point", path.transform).transform).ToArray();
        for (int i = 0; i < points.Length; i++)
            path.Points[i].position = points[i];
        path.PointOfFirstBounce = pointOfFirstBounce;
        ball.OnPlayerHitBall(ball.transform, path, 1f);
    }

    /// <summary>
    /// Player 1's points come first, so {0, 1} is a point to the opponent and {1, 0} a point to the
    /// player.
    /// </summary>
    public static int[] Points() => new[] { GameModel.TennisGameScoring.PointsPlayer1, GameModel.TennisGameScoring.PointsPlayer2 };
}

public class BallTests : GameTest
{
    /// <summary>
    /// A served ball that is not returned must land on the player's half, z between -13 and 0, and
    /// give the opponent the point. After 2.1 seconds the score stands at 0 to 1, and the next
    /// serve again starts from the opponent's position.
    /// </summary>
    [Fact]
    public void UnreturnedServeBouncesOnThePlayersSideAndScoresForTheOpponent()
    {
        Play.Match(TennisGameMode.QuickMatch);
        TennisBall ball = TennisBall.Instance;
        Play.Until(TennisGameState.BallFlyToPlayer);
        Host.Run(0.5f);

        ShadowTennisBall shadow = Find<ShadowTennisBall>();
        Assert.True(Field<Renderer>(shadow, "_renderer").enabled);
        Vector3 under = ball.transform.position;
        under.y = TennisCourtVisuals.Instance.ShadowPosY.position.y;
        Assert.Equal(under, shadow.transform.position);
        // The shadow shrinks as the ball rises: with the ball 2 units up, its x scale is (5 - 2) *
        // 0.3 = 0.9, checked to three decimals.
        Assert.Equal((5f - ball.transform.position.y) * 0.3f, shadow.transform.localScale.x, 3);

        Play.Until(() => GameModel.Player1Lost);
        Assert.True(ball.BallHasBounced);
        Assert.InRange(ball.transform.position.z, -13f, 0f);
        Host.Run(2.1f);
        Assert.Equal(new[] { 0, 1 }, Play.Points());
        Play.Until(TennisGameState.BallFlyToPlayer);
        Assert.Equal(Find<TennisOpponentAI>().transform.position, Find<TennisBallServeContainer>().transform.position);
    }

    /// <summary>
    /// pointTo 0 means nobody scores, 1 the player and 2 the opponent. Positive z is the opponent's
    /// half: a ball landing long or wide there scores for the opponent, one that bounced in scores
    /// for the player, and one still in the air scores for nobody. On the near side the roles swap,
    /// except that at difficulty 0.1 a bounce in gives nobody the point.
    /// </summary>
    [Theory]
    [InlineData(0f, 13.5f, false, 0.5f, 2)]   // far: long, wide, bounced in, in the air
    [InlineData(-6f, 8f, false, 0.5f, 2)]
    [InlineData(0f, 8f, true, 0.5f, 1)]
    [InlineData(0f, 8f, false, 0.5f, 0)]
    [InlineData(0f, -13.5f, false, 0.5f, 1)]  // near: long, wide, bounced in, easiest level
    [InlineData(6f, -8f, false, 0.5f, 1)]
    [InlineData(0f, -8f, true, 0.5f, 2)]
    [InlineData(0f, -8f, true, 0.1f, 0)]
    public void LandingIsCalledOutOrGroundBySide(float x, float z, bool bounced, float difficulty, int pointTo)
    {
        TennisBall ball = Play.QuietCourt();
        // Set after QuietCourt because Match writes its own difficulty of 0.5.
        GameModel.Difficulty = difficulty;
        Vector3 landing = new Vector3(x, 0.3f, z);
        // The ball starts 8 units straight above the landing point, and both path points are the
        // landing point itself, so the flight is a plain drop.
        ball.transform.position = landing + new Vector3(0f, 8f, 0f);
        Play.Fly(ball, bounced ? 1 : 5, landing, landing);

        Host.Run(3.5f);

        Assert.Equal(new[] { pointTo == 1 ? 1 : 0, pointTo == 2 ? 1 : 0 }, Play.Points());
    }

    /// <summary>
    /// Once the ball touches the opponent's ground the round is the player's. A later ground touch
    /// on the player's side and a direct OnPlayer1Win change neither the lost flag nor the 1 to 0
    /// score.
    /// </summary>
    [Fact]
    public void DecidedRoundIgnoresLaterCallsAndScoresOnce()
    {
        TennisBall ball = Play.QuietCourt();
        ball.OnBallHitGroundPlayer2();
        ball.OnBallHitGroundPlayer1();
        Host.Run(2.1f);
        Assert.False(GameModel.Player1Lost);
        Assert.Equal(new[] { 1, 0 }, Play.Points());

        ball.OnPlayer1Win();
        Assert.Equal(new[] { 1, 0 }, Play.Points());
    }

    /// <summary>
    /// At difficulty 0.05, touching the player's attack object while the ball flies in scores
    /// nothing. Once the ball falls under gravity, two hits on the court decide the round exactly
    /// once, for the opponent.
    /// </summary>
    [Fact]
    public void CollisionScoresOnceAndOnlyUnderPhysics()
    {
        Play.Match(TennisGameMode.QuickMatch, difficulty: 0.05f);
        TennisBall ball = TennisBall.Instance;
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Play.Until(TennisGameState.BallFlyToPlayer);
        // SendMessage calls OnCollisionEnter on the ball's components directly, with a Collision
        // built around the chosen object.
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision(Find<csPlayerAttack>().gameObject));
        Assert.Equal(new[] { 0, 0 }, Play.Points());

        Play.Until(() => body.useGravity);
        Assert.False(GameModel.Player1Lost);
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision(TennisCourtVisuals.Instance.gameObject));
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision(TennisCourtVisuals.Instance.gameObject));

        Assert.True(GameModel.Player1Lost);
        Assert.Equal(new[] { 0, 1 }, Play.Points());
    }

    /// <summary>
    /// Mode 0 shows particles, 1 the trail renderer and 2 neither. Both effects are switched off
    /// first so the checks see only what the flight turns on.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void TrailModeChoosesTheEffect(int mode)
    {
        TennisBall ball = Play.QuietCourt();
        ParticleSystem particles = Field<ParticleSystem>(ball, "_trailParticles");
        TrailRenderer trail = Field<TrailRenderer>(ball, "_trailRenderer");
        particles.enableEmission = trail.enabled = false;
        GameModel.BallTrail = mode;
        ball.transform.position = new Vector3(0f, 3f, 0f);
        // Flies level at height 3 with bounce index 9, past all three points. The effect must
        // still be off 0.2 seconds in and on 0.45 seconds in, and Reset turns it off again.
        Play.Fly(ball, 9, new Vector3(0f, 3f, 2f), new Vector3(0f, 3f, 4f), new Vector3(0f, 3f, 6f));
        Host.Run(0.2f);
        Assert.False(ball.IsTrailEnabled());
        Host.Run(0.25f);
        Assert.Equal(mode != 2, ball.IsTrailEnabled());
        Assert.Equal(mode == 0, particles.enableEmission);
        Assert.Equal(mode == 1, trail.enabled);
        ball.Reset();
        Assert.False(ball.IsTrailEnabled());
    }

    /// <summary>
    /// The arrow must blink, appearing, vanishing and showing again within 0.4 seconds, and be gone
    /// 1.9 seconds after it first showed. During the serve the real ball hides while the serve
    /// container shows a ball with the same material in its TennisServe animation; the real ball
    /// returns after 0.52 seconds.
    /// </summary>
    [Fact]
    public void OpponentServesAfterTheArrowBlinksAndChasesTheReturn()
    {
        Play.Match(TennisGameMode.QuickMatch);
        GameObject arrow = Field<GameObject>(Find<ArrowBleep>(), "_arrow");
        Play.Until(() => arrow.activeSelf);
        float served = Time.time;
        Play.Until(() => !arrow.activeSelf);
        Play.Until(() => arrow.activeSelf, 0.4f);

        Play.Until(TennisGameState.BallFlyToPlayer);
        Renderer ballRenderer = TennisBall.Instance.GetComponent<Renderer>();
        TennisBallServeContainer serve = Find<TennisBallServeContainer>();
        Renderer serveBall = Field<Renderer>(serve, "_ballRenderer");
        Assert.False(ballRenderer.enabled);
        Assert.True(serveBall.enabled);
        Assert.Same(ballRenderer.material, serveBall.material);
        Assert.True(Field<Animator>(serve, "_animator").GetCurrentAnimatorStateInfo(0).IsName("TennisServe"));
        Host.Run(0.52f);
        Assert.True(ballRenderer.enabled);
        Play.Until(() => Time.time > served + 1.9f);
        Assert.False(arrow.activeSelf);

        Transform opponent = Find<TennisOpponentAI>().transform;
        Play.ReturnServe();
        Vector3 start = opponent.position;
        Host.Run(0.3f);
        // The opponent must close on the return's target by more than one unit within 0.3 seconds
        // of the slice.
        Assert.True(Vector3.Distance(opponent.position, GameModel.BallTarget.position) < Vector3.Distance(start, GameModel.BallTarget.position) - 1f);
    }

    /// <summary>
    /// One serve is played first so the hit checked here is a return. The ball is set half a unit
    /// left of and one unit above the opponent. Within 0.1 seconds the opponent must hit it back
    /// with a trajectory scaled under 1 along z, and a second later the ball must be over 5 units
    /// nearer the player.
    /// </summary>
    [Fact]
    public void OpponentReturnsABallItReachesOnItsSideAimingOnlyItsServeAtTheServeTarget()
    {
        TennisBall ball = Play.QuietCourt();
        TennisOpponentAI opponentAI = Find<TennisOpponentAI>();
        Transform opponent = opponentAI.transform;
        Play.ServeBy(opponentAI.SetActionServeToPlayer);
        ball.Reset();
        GameModel.TennisGameState = TennisGameState.BallFlyToOpponent;

        ball.transform.position = opponent.position + new Vector3(-0.5f, 1f, 0f);
        GameModel.OnPlayerServeInvoke();
        Host.Run(0.1f);

        Assert.Equal(TennisGameState.BallFlyToPlayer, GameModel.TennisGameState);
        Assert.False(GameModel.PlayerWasLastToServe);
        Assert.True(Field<GameObject>(opponentAI, "_currentTrajectory").transform.localScale.z < 1f);
        Host.Run(1f);
        Assert.True(ball.transform.position.z < opponent.position.z - 5f);
    }

    /// <summary>
    /// With Player1Lost set, 2 seconds in the OpponentServe state must pass without a serve. After
    /// a forced RoundOver and a player serve, the opponent must not move. One frame after a score
    /// change it must face 180 degrees and play PlayerStand.
    /// </summary>
    [Fact]
    public void OpponentKeepsOutOfADecidedRoundAndStandsWhenItEnds()
    {
        Play.Match(TennisGameMode.QuickMatch);
        TennisOpponentAI opponent = Find<TennisOpponentAI>();
        Vector3 start = opponent.transform.position;
        Play.Until(TennisGameState.OpponentServe);
        GameModel.Player1Lost = true;
        Host.Run(2f);
        Assert.Equal(TennisGameState.OpponentServe, GameModel.TennisGameState);

        GameModel.Player1Lost = false;
        GameModel.TennisGameState = TennisGameState.RoundOver;
        GameModel.OnPlayerServeInvoke();
        Host.Run(0.5f);
        Assert.Equal(start, opponent.transform.position);

        opponent.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        GameModel.OnTennisScoreChangeInvoke();
        Host.RunFrame(0.02f);
        Assert.Equal(180f, opponent.transform.eulerAngles.y, 3);
        Animation animation = Field<Animation>(opponent, "_animation");
        Assert.Same(animation["PlayerStand"].clip, animation.clip);
    }

    /// <summary>
    /// The machine's serve, seen as the ball renderer turning off, must come after 1.5 seconds of
    /// level time. After a return it moves only along its baseline, ending at the court's top-left
    /// z and 3 units in from its x.
    /// </summary>
    [Fact]
    public void TrainingMachineServesAfterOneAndAHalfSecondsAndChasesOnItsBaseline()
    {
        Play.Match(TennisGameMode.Training);
        Transform machine = Find<TennisTrainingMachine>().transform;
        Renderer ballRenderer = TennisBall.Instance.GetComponent<Renderer>();
        Play.Until(() => !ballRenderer.enabled);
        Assert.True(Time.timeSinceLevelLoad > 1.5f);

        Play.ReturnServe();
        Host.Run(1.5f);
        Assert.Equal(TennisCourtVisuals.Instance.CourtTopLeft.position.z, machine.position.z);
        Assert.Equal(TennisCourtVisuals.Instance.CourtTopLeft.position.x + 3f, machine.position.x, 3);
    }

    /// <summary>
    /// After the machine's serve, a ball placed on its reach point is never hit within the first
    /// 0.5 seconds, and is hit only once 3 seconds have passed since the previous hit. The second
    /// pass finds that 3-second cooldown still running.
    /// </summary>
    [Fact]
    public void TrainingMachineHitsAtMostOnceInThreeSecondsAndLetsABallThatFlewOnGo()
    {
        TennisBall ball = Play.QuietCourt(TennisGameMode.Training);
        Play.ServeBy(TennisTrainingMachine.Instance.SetActionServeToPlayer);
        float hit = Time.timeSinceLevelLoad;
        Vector3 reach = new Vector3(TennisTrainingMachine.Instance.transform.position.x, 0f, TennisCourtVisuals.Instance.CourtTopLeft.position.z);

        for (int i = 0; i < 2; i++)
        {
            ball.Reset();
            ball.transform.position = reach;
            GameModel.PlayerWasLastToServe = true;
            GameModel.OnPlayerServeInvoke();
            Host.Run(0.5f);
            Assert.True(GameModel.PlayerWasLastToServe);
            if (i == 0)
            {
                Play.Until(() => !GameModel.PlayerWasLastToServe);
                Assert.True(Time.timeSinceLevelLoad - hit >= 3f);
                hit = Time.timeSinceLevelLoad;
            }
        }
        // A ball 5 units past the baseline must be neither hit nor moved in the next 3 seconds.
        ball.transform.position = reach + new Vector3(0f, 0f, 5f);
        Host.Run(3f);
        Assert.True(GameModel.PlayerWasLastToServe);
        Assert.Equal(reach + new Vector3(0f, 0f, 5f), ball.transform.position);
    }

    /// <summary>
    /// Subscribes to SceneLoaded so the friend is built into the next scene, which means it must be
    /// called before Play.Match or QuietCourt. The friend stands at (-2, 0, -8), gets FriendPosA or
    /// no zone centre, and is handed to the game manager together with a new target object.
    /// </summary>
    private static void AddFriend(bool withZone)
    {
        Host.SceneLoaded += scene =>
        {
            CharacterCustomizationVisuals model = Scenes.Character("Friend", false);
            model.transform.position = new Vector3(-2f, 0f, -8f);
            TennisFriendAI friend = Scenes.Wire<TennisFriendAI>(model.gameObject, "Visuals", model, "_zoneCenter", Find<TennisCourtVisuals>().FriendPosA);
            friend.SetZoneCenter(withZone ? friend._zoneCenter : null);
            Host.Set(Find<csGameManager>(), "_friend", friend, "_friendTargetCube", Scenes.NewObject("FriendTarget", null).transform);
        };
    }

    /// <summary>
    /// With or without a zone centre, the friend chases the return only as far as 2 units short of
    /// the field centre on the player's side.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FriendChasesOnlyUpToItsMiddleLine(bool withZone)
    {
        AddFriend(withZone);
        Play.Match(TennisGameMode.QuickMatch);
        Play.ReturnServe();
        Host.Run(1f);

        Assert.Equal(TennisCourtVisuals.Instance.FieldCenter.position.z - 2f, GameModel.Friend.transform.position.z, 3);
    }

    /// <summary>
    /// After one serve, the friend's hit of a ball placed one unit above it must use a trajectory
    /// scaled under 1 along z, as the opponent's return does.
    /// </summary>
    [Fact]
    public void FriendAimsOnlyItsServeAtTheServeTarget()
    {
        AddFriend(false);
        TennisBall ball = Play.QuietCourt();
        TennisFriendAI friend = GameModel.Friend;
        Play.ServeBy(friend.SetActionServeToPlayer);

        ball.Reset();
        ball.transform.position = friend.transform.position + new Vector3(0f, 1f, 0f);
        GameModel.PlayerWasLastToServe = true;
        GameModel.OnPlayerServeInvoke();
        Play.Until(() => !GameModel.PlayerWasLastToServe);
        Assert.True(Field<GameObject>(friend, "_currentTrajectory").transform.localScale.z < 1f);
    }
}
