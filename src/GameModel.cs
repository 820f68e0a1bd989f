/*
 * The values live in static fields, so they last across scene loads until some code assigns them
 * again. Scenes, the HUD and gameplay scripts read and write them directly. The Invoke methods
 * raise the events and do nothing when no listener is attached. csPlayerHealth, for example,
 * lowers Health and then raises the two health events in turn. Scenes.Match reads TennisGameMode
 * while it builds the match, to choose between a training machine and an opponent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state shared between scenes, with the events the HUD, the opponents and the match
/// flow listen to.
/// </summary>
public static class GameModel
{
    public static string PlayerName = "Player";
    public static float Gold = 0f;
    /// <summary>
    /// Starts at 100; csPlayerHealth subtracts damage from it without any clamp.
    /// </summary>
    public static float Health = 100f;
    public static float Armor = 0f;
    public static int ArmorMax = 0;

    public static TennisGameMode TennisGameMode = TennisGameMode.QuickMatch;
    public static TennisGameState TennisGameState = TennisGameState.RoundOver;
    public static TennisScore TennisGameScoring = new TennisScore();
    public static List<SetStatistic> SetStatistics = new List<SetStatistic>();

    public static float Difficulty = 0.5f;
    /// <summary>
    /// Starts at 25 points per game.
    /// </summary>
    public static int MaxPointsPerGame = 25;
    public static int GamesInMatch = 1;
    /// <summary>
    /// The int QuickMatchType and QuickMatchTypeEnum are separate fields; nothing here keeps them
    /// in step.
    /// </summary>
    public static int QuickMatchType = 0;
    /// <summary>
    /// global:: is needed because, inside this class, the name QuickMatchType means the int field
    /// above, not the enum.
    /// </summary>
    public static QuickMatchType QuickMatchTypeEnum = global::QuickMatchType.SingleMatch;

    public static bool Player1Lost;
    public static bool BallOut;
    public static bool PlayerWasLastToServe;
    public static bool LostTournamentMatch;
    public static Transform BallTarget;

    public static int BallTrail = 0;
    public static bool BirdEnabled = true;
    public static bool BallPassesThroughPlayer = false;
    public static bool SetDefaultColors;
    public static bool StartedFromGameScene;

    public static EnemyTennisPlayerInfo OpponentInfo;
    public static TennisOpponentAI OpponentMain;
    public static TennisOpponentAI OpponentSecondary;
    public static TennisFriendAI Friend;
    public static GameObject Player;
    public static Transform PlayerTransform;
    public static csPlayerHealth PlayerHealth;
    public static GameUI GameUI;
    public static SoundsController SoundsController;

    public static LocationInfo LocationInfo;
    public static bool PlayerAttacking;
    public static int ActiveZombieCount;
    public static float MinZ;
    public static float MaxZ;

    /// <summary>
    /// A type has no entry until it is first counted, and it then starts at 1.
    /// </summary>
    private static readonly Dictionary<RoadItemTypes, int> _destroyedItemCount = new Dictionary<RoadItemTypes, int>();
    private static readonly List<Transform> _enemies = new List<Transform>();

    public static event Action OnTennisScoreChanged;
    public static event Action OnPlayerServe;
    public static event Action OnCollectCoins;
    public static event Action OnGoldFlash;
    public static event Action OnHealthChanged;
    public static event Action OnHealthbarFlash;
    public static event Action OnHealthbarFlashDamage;

    public static void OnTennisScoreChangeInvoke()
    {
        OnTennisScoreChanged?.Invoke();
    }

    public static void OnPlayerServeInvoke()
    {
        OnPlayerServe?.Invoke();
    }

    public static void OnHealthChangeInvoke()
    {
        OnHealthChanged?.Invoke();
    }

    public static void OnHealthbarFlashDamageInvoke()
    {
        OnHealthbarFlashDamage?.Invoke();
    }

    public static void IncreaseDestroyedItemCount(RoadItemTypes type)
    {
        int count;
        // TryGetValue leaves count at 0 for a type not yet counted, so the first call stores 1.
        _destroyedItemCount.TryGetValue(type, out count);
        _destroyedItemCount[type] = count + 1;
    }

    public static void RemoveEnemy(Transform enemy)
    {
        // Removing a transform that is not in the list does nothing.
        _enemies.Remove(enemy);
    }
}
