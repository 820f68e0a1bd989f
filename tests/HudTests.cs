/*
 * Checks the HUD, the sound controller and its groups, the player's blood and the court's look.
 * Each test runs either inside a full match started through Play or on a single object that
 * Host.Load builds with Scenes.Wired. Each test sets GameModel values, steps frames and reads
 * private fields through Field to compare texts, bar fills and widths, animator states, materials
 * and which AudioSource is playing. GameModel's values outlive a test, so a test that raises one
 * that Match does not reset sets it back itself.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    /// <summary>
    /// Builds a lone SoundsController named Sounds and runs one frame so it has started before a
    /// test plays anything.
    /// </summary>
    private static SoundsController Sounds()
    {
        SoundsController sounds = null;
        Host.Load(() => sounds = Scenes.Wired<SoundsController>("Sounds", null));
        Host.RunFrame(0.02f);
        return sounds;
    }

    /// <summary>
    /// Reads only the first AudioSource of the named group, so a sound that went to a later source
    /// reads as not playing.
    /// </summary>
    private static bool Playing(SoundsController sounds, string group) => Field<AudioSource[]>(Field<SoundsGroup>(sounds, group), "_audioSource")[0].isPlaying;

    /// <summary>
    /// Single throws unless exactly one Transform has the name.
    /// </summary>
    private static Transform Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Single(t => t.name == name);

    /// <summary>
    /// 100 gold shows as "100.00 KG" at size 17. A drop to 1 shows one frame later, while a rise to
    /// 2 counts up: somewhere between 1.1 and 1.9 after a second, and exactly 2.00 by four seconds,
    /// when the text has grown to size 26.
    /// </summary>
    [Fact]
    public void HudCountsGoldUpAndFlashesOnDamage()
    {
        GameModel.Gold = 100f;
        GameModel.Health = 100f;
        GameModel.ArmorMax = 0;
        Play.QuietCourt();
        GameUI hud = GameModel.GameUI;
        TextMeshProUGUI gold = Field<TextMeshProUGUI>(hud, "_goldText");
        Assert.Equal("100.00 KG", gold.text);
        Assert.Equal(17f, gold.fontSize);

        GameModel.Gold = 1f;
        hud.UpdateGoldCount();
        Host.RunFrame(0.02f);
        Assert.Equal("1.00 KG", gold.text);
        GameModel.Gold = 2f;
        hud.UpdateGoldCount();
        Host.Run(1f);
        // Parsed with the invariant culture because the text uses a point as its decimal
        // separator.
        Assert.InRange(float.Parse(gold.text.Split(' ')[0], CultureInfo.InvariantCulture), 1.1f, 1.9f);
        Host.Run(3f);
        Assert.Equal("2.00 KG", gold.text);
        Assert.Equal(26f, gold.fontSize);

        GameModel.Player.AddComponent<csPlayerHealth>();
        Host.Run(1f);
        // With Health 100 and no armour, 30 damage leaves the bar at 70 / 100 = 0.7 and starts the
        // Damage flash.
        GameModel.PlayerHealth.PlayerHealth(30f);
        Assert.Equal(0.7f, Field<Image>(hud, "_healthBar").fillAmount, 3);
        Animator flash = Field<Animator>(hud, "_healthBarAnimation");
        Assert.True(flash.GetCurrentAnimatorStateInfo(0).IsName("Damage"));

        // The flash restarts only once it has played through, whatever its clip's length.
        Host.Set(flash, "_clipLength", 0.5f);
        Host.Run(0.3f);
        // 0.3 seconds into a 0.5-second clip the flash is at 0.6 of its length, so this hit leaves
        // it running.
        GameModel.PlayerHealth.PlayerHealth(1f);
        Assert.InRange(flash.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.55f, 0.65f);
        Host.Run(0.22f);
        // After 0.52 seconds the clip has ended, so this hit restarts it at 0.
        GameModel.PlayerHealth.PlayerHealth(1f);
        Assert.Equal(0f, flash.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    /// <summary>
    /// Armour is set to half its maximum. With no maximum the bar hides and keeps its width of 100,
    /// while maximums of 100 and 200 give widths of 80 and 140.
    /// </summary>
    [Theory]
    [InlineData(0, 100f)]
    [InlineData(100, 80f)]
    [InlineData(200, 140f)]
    public void ArmorBarShowsWithArmorAndWidensWithAFloorOfPointEight(int armorMax, float width)
    {
        GameModel.ArmorMax = armorMax;
        GameModel.Armor = armorMax / 2f;
        Play.QuietCourt();
        Image bar = Field<Image>(GameModel.GameUI, "_armorBar");
        // The base width is set before Init runs again, so the expected widths are measured from
        // 100.
        bar.rectTransform.sizeDelta = new Vector2(100f, 10f);
        GameModel.GameUI.Init();

        Assert.Equal(armorMax > 0, bar.gameObject.activeSelf);
        Assert.Equal(width, bar.rectTransform.sizeDelta.x, 3);
        // Match does not reset ArmorMax and GameModel keeps it, so it goes back to 0 for the tests
        // after this one.
        GameModel.ArmorMax = 0;
    }

    /// <summary>
    /// The match always opens with FadeFromWhite and clears LostTournamentMatch. After a lost
    /// tournament match the fade runs at speed 0.15 and is still showing at 0.55 seconds; otherwise
    /// it runs at speed 1 and is gone by then. In both cases it is gone by 1.3 seconds.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MatchFadesInSlowlyAfterALostTournamentMatch(bool lost)
    {
        GameModel.LostTournamentMatch = lost;
        Play.Match(TennisGameMode.QuickMatch);
        Animator fade = Field<Animator>(GameModel.GameUI, "_fadeOutWhite");
        Assert.True(fade.GetCurrentAnimatorStateInfo(0).IsName("FadeFromWhite"));
        Assert.Equal(lost ? 0.15f : 1f, fade.speed);
        Assert.False(GameModel.LostTournamentMatch);

        Host.Run(0.55f);
        Assert.Equal(lost, fade.gameObject.activeSelf);
        Host.Run(0.75f);
        Assert.False(fade.gameObject.activeSelf);
    }

    [Fact]
    public void TournamentMatchListsTheStageAndTheOpponents()
    {
        TournamentRegistry.EndTournament();
        TournamentRegistry.InitTournament();
        TournamentRegistry.CurrentStage = 2;
        Play.Match(TennisGameMode.Tournament);
        Func<int, string> name = slot => OpponentNames.GetNameStringByIndex(TournamentRegistry.GetOpponentNameIndex(slot));
        // Joining with Environment.NewLine plus a final empty entry expects the text to end with a
        // line break after the fourth opponent.
        string[] lines = { "Stage 2", "0." + name(0), "1. " + name(1), "2. " + name(2), "3. " + name(3), "" };
        Assert.Equal(string.Join(Environment.NewLine, lines), Field<Text>(GameModel.GameUI, "_debugText").text);
    }

    /// <summary>
    /// Damage spawns one Blood object at the player's position while the player is active. Once the
    /// player is deactivated, more damage adds none.
    /// </summary>
    [Fact]
    public void PlayerBleedsWhereItStandsWhileEnabled()
    {
        GameObject blood = new GameObject("Blood"), player = null;
        Host.RegisterAsset("Blood", blood);
        Host.Load(() =>
        {
            player = Scenes.NewObject("Player", null);
            player.transform.position = new Vector3(1f, 0f, 2f);
            player.AddComponent<csPlayerHealth>();
            Host.Set(player.AddComponent<PlayerBlood>(), "_prefabBlood", blood);
        });
        Host.RunFrame(0.02f);
        GameModel.PlayerHealth.PlayerHealth(10f);
        Assert.Equal(player.transform.position, Named("Blood").position);

        player.SetActive(false);
        GameModel.PlayerHealth.PlayerHealth(10f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "Blood");
    }

    /// <summary>
    /// With background 3 chosen, both court renderers take materials from the list and Beach3
    /// stands unrotated. Re-enabling the reticle recolours its sprites to the dark blue or white
    /// that IsDark selects, while keeping each sprite's alpha, here 0.5.
    /// </summary>
    [Fact]
    public void CourtGetsItsColoursAMatchingReticleAndTheChosenBeach()
    {
        TennisBackground.SelectIndex(3);
        Play.Match(TennisGameMode.QuickMatch);
        SetTennisFieldMaterial court = Find<SetTennisFieldMaterial>();
        Material[] materials = Field<Material[]>(court, "_materials");
        Assert.Contains(Field<Renderer>(court, "_rendererInner").sharedMaterial, materials);
        Assert.Contains(Field<Renderer>(court, "_rendererOuter").sharedMaterial, materials);
        Assert.Equal(Quaternion.identity, Named("TennisBackgrounds/Beach3").rotation);

        TargetReticle reticle = Find<TargetReticle>();
        Color dark = new Color(0f, 0f, 0.5f, 1f);
        Host.Set(reticle, "_colorWhite", Color.white, "_colorDarkBlue", dark);
        SpriteRenderer sprite = Field<SpriteRenderer[]>(reticle, "_renderers")[0];
        sprite.color = new Color(1f, 0f, 0f, 0.5f);
        reticle.gameObject.SetActive(false);
        reticle.gameObject.SetActive(true);
        Color expected = TargetReticle.IsDark ? dark : Color.white;
        Assert.Equal(new Color(expected.r, expected.g, expected.b, 0.5f), sprite.color);
    }

    [Fact]
    public void OnlyMaterialZeroDarkensTheReticleAndATournamentKeepsItsColours()
    {
        // Three named materials. Each court(seed) call loads a lone court with the given seed and
        // returns its inner and outer materials.
        Material[] materials = Enumerable.Range(0, 3).Select(i => new Material { name = "M" + i }).ToArray();
        Func<int, Material[]> court = seed =>
        {
            UnityEngine.Random.InitState(seed);
            SetTennisFieldMaterial field = null;
            Host.Load(() => field = Scenes.Wired<SetTennisFieldMaterial>("Court", null, "_materials", materials));
            Host.RunFrame(0.02f);
            return new[] { Field<Renderer>(field, "_rendererInner").sharedMaterial, Field<Renderer>(field, "_rendererOuter").sharedMaterial };
        };
        GameModel.TennisGameMode = TennisGameMode.QuickMatch;
        int dark = 0;
        // Over seeds 0 to 7 the two materials always differ, and IsDark holds exactly when the
        // inner one is material 0. Both outcomes must occur at least once.
        for (int seed = 0; seed < 8; seed++)
        {
            Material[] drawn = court(seed);
            Assert.NotSame(drawn[0], drawn[1]);
            Assert.Equal(drawn[0] == materials[0], TargetReticle.IsDark);
            dark += TargetReticle.IsDark ? 1 : 0;
        }
        Assert.InRange(dark, 1, 7);

        // In a tournament the court keeps the colours it drew for seed 1, whatever the later seed.
        GameModel.TennisGameMode = TennisGameMode.Tournament;
        TournamentRegistry.EndTournament();
        TournamentRegistry.InitTournament();
        Material[] first = court(1);
        for (int seed = 2; seed < 5; seed++)
            Assert.Equal(first, court(seed));
    }

    /// <summary>
    /// The hit sound plays as the ball flies to the player, and the bounce sound starts within 3
    /// seconds while BallHasBounced is still false.
    /// </summary>
    [Fact]
    public void BallHitAndBounceAreHeardTheBounceEarly()
    {
        Play.Match(TennisGameMode.QuickMatch);
        SoundsController sounds = GameModel.SoundsController;
        Play.Until(TennisGameState.BallFlyToPlayer);
        Assert.True(Playing(sounds, "_tennisBallHits"));
        Play.Until(() => Playing(sounds, "_tennisBallBounce"), 3f);
        Assert.False(TennisBall.Instance.BallHasBounced);
    }

    /// <summary>
    /// The first slash straight after start-up is dropped, as is one 0.6 seconds after a played
    /// slash; only the one a full second on plays.
    /// </summary>
    [Fact]
    public void SwordSlashPlaysAtMostOncePerSecond()
    {
        SoundsController sounds = Sounds();
        foreach (float wait in new[] { 0f, 1f, 0.6f })
        {
            Host.Run(wait);
            sounds.PlaySwordSlash();
            Assert.Equal(wait == 1f, Playing(sounds, "_swordSlashGroup"));
        }
    }

    /// <summary>
    /// Each type plays its groups after its delay, checked 0.1 seconds before it (silent) and 0.02
    /// seconds after it (playing). The unknown value 9 plays swords at once.
    /// </summary>
    [Theory]
    [InlineData(EnemyAttackSoundTypes.SwordsNGrunts, 0.5f, "_enemySwords", "_enemyGrunts")]
    [InlineData(EnemyAttackSoundTypes.HitWithArms, 0.9f, "_enemyPunches", "_enemyPunches")]
    [InlineData(EnemyAttackSoundTypes.HitWithArmsNGrunts, 0.5f, "_enemyPunches", "_enemyGrunts")]
    [InlineData(EnemyAttackSoundTypes.MetalClangs, 0.9f, "_metalClangs", "_metalClangs")]
    [InlineData(EnemyAttackSoundTypes.ElectricHit, 0.5f, "_electricHit", "_electricHit")]
    [InlineData((EnemyAttackSoundTypes)9, 0f, "_enemySwords", "_enemySwords")]
    public void AttackSoundPlaysItsGroupsAfterItsDelay(EnemyAttackSoundTypes type, float delay, string group, string otherGroup)
    {
        SoundsController sounds = Sounds();
        sounds.PlayAttackSound(type);
        if (delay > 0f)
        {
            Host.Run(delay - 0.1f);
            Assert.False(Playing(sounds, group));
            Host.Run(0.12f);
        }
        Assert.True(Playing(sounds, group));
        Assert.True(Playing(sounds, otherGroup));
    }

    /// <summary>
    /// Source A is still busy 0.3 seconds after its sound starts, so the next call takes B and the
    /// one after finds no idle source and is dropped. 0.25 seconds later A has stopped and B still
    /// plays.
    /// </summary>
    [Fact]
    public void SoundsGroupUsesTheFirstIdleSourceOrDropsTheSound()
    {
        AudioSource[] sources = null;
        SoundsGroup group = null;
        Host.Load(() =>
        {
            sources = new[] { Scenes.NewObject("A", null).AddComponent<AudioSource>(), Scenes.NewObject("B", null).AddComponent<AudioSource>() };
            group = Scenes.Wired<SoundsGroup>("Group", null, "_audioSource", sources);
        });
        group.PlayRandomSound();
        Assert.Equal(new[] { true, false }, sources.Select(s => s.isPlaying));
        Host.Run(0.3f);
        group.PlayRandomSound();
        group.PlayRandomSound();
        Host.Run(0.25f);
        Assert.Equal(new[] { false, true }, sources.Select(s => s.isPlaying));
    }

    /// <summary>
    /// Adding the effect component to a new object plays its group within one frame.
    /// </summary>
    [Theory]
    [InlineData(typeof(PlayExplosionSound), "_explosions")]
    [InlineData(typeof(PlayKittenSound), "_kittens")]
    [InlineData(typeof(PlaySplatSound), "_zombieSplatGroup")]
    public void SpawnedEffectPlaysItsSound(Type effect, string group)
    {
        SoundsController sounds = Sounds();
        Scenes.NewObject("Effect", null).AddComponent(effect);
        Host.RunFrame(0.02f);
        Assert.True(Playing(sounds, group));
    }
}
