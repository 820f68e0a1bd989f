/*
 * Builds small scenes of pickups, creatures, random dressing, NGUI tweens and outro scripts, runs
 * the Host clock and checks what each piece did. Random.InitState fixes the seed in each random
 * test. The counts asserted, such as some fields fully cut and some untouched, rest on that seed
 * and on the order objects draw numbers. Objects come from Wired, Wire and NewObject in Scenes and
 * from RoadTests' Prefab and Children through the static imports. Yaw reduces a rotation to a
 * compass angle so rotation checks compare plain degrees.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static RoadTests;
using static Scenes;
using Random = UnityEngine.Random;

// Pickups and creatures, scene dressing, NGUI tweens, outros. Scripts without
// Awake/OnEnable are built outside Host.Load, with the same result.
public class PiecesTests : GameTest
{
    [Fact]
    public void SegmentPickupAndCreaturesComeAliveAndTheZombieBlowsUp()
    {
        Random.InitState(15);
        // Two zombies are counted as active so that one explosion leaves the count at 1.
        GameModel.ActiveZombieCount = 2;
        GameObject phone = Prefab("Phone");
        // The explosion effect prefab gets a ParticleSystem so the blast can be found and located
        // after the zombie is gone.
        Prefab("Game/ZombieExplodeFx").AddComponent<ParticleSystem>();
        Material[] furs = { new Material(), new Material() };
        GoldPickup gold = null;
        ProjectileZombie zombie = null, unseen = null;
        KittenAI kitten = null;
        Host.Load(() =>
        {
            // A LargePhones pickup scales its phone child to 1.4 on y. The kitten walks at
            // animation speed 0.6 and wears one of the two fur materials.
            gold = Wired<GoldPickup>("Gold", null, "GoldPickupType", GoldPickupType.LargePhones, "_prefabs", new[] { phone });
            zombie = Wired<ProjectileZombie>("Zombie", null);
            zombie.transform.position = new Vector3(4f, 0f, 2f);
            unseen = Wired<ProjectileZombie>("Unseen", null);
            // A zombie whose renderer is off is still alive after 3.1 s, while the visible one has
            // blown up.
            unseen.GetComponentInChildren<Renderer>().enabled = false;
            kitten = Wired<KittenAI>("Kitten", null, "_materials", furs);
        });
        Host.RunFrame(0.02f);
        Assert.Equal(1.4f, Children(gold.transform).Single(t => t.name == "Phone").localScale.y, 4);
        Assert.Equal(0.6f, kitten.GetComponentInChildren<Animation>()["Walk"].speed);
        Assert.Contains(kitten.GetComponentInChildren<SkinnedMeshRenderer>().material, furs);

        // The visible zombie survives 1.9 s but is gone by 3.1 s, and the blast sits 0.5 above its
        // position (4, 0, 2).
        Host.Run(1.9f);
        Assert.True(zombie != null);
        Host.Run(1.2f);
        Assert.True(zombie == null);
        Assert.Equal(1, GameModel.ActiveZombieCount);
        Assert.Equal(new Vector3(4f, 0.5f, 2f), Find<ParticleSystem>().transform.position);
        Assert.True(unseen != null);
    }

    [Fact]
    public void PickupsGoWhenTheyBounceOrRiseAndKeepToTheirLimits()
    {
        Random.InitState(5);
        // gold[0] is given upward velocity, gold[1] is raised to y 3, and gold[2] is left alone;
        // after two seconds only gold[2] remains.
        GoldPickup[] gold = Many<GoldPickup>(3, "_prefabs", new[] { Prefab("Phone") });
        gold[0].GetComponentInChildren<Rigidbody>().velocity = new Vector3(0f, 1f, 0f);
        gold[1].transform.position = new Vector3(0f, 3f, 0f);
        Rigidbody fast = Wired<LimitRigidbodyVelocity>("Body", null).GetComponentInChildren<Rigidbody>();
        // Velocity (30, 40) has length 50 and is limited to (6, 8), length 10, with its direction
        // kept.
        fast.velocity = new Vector3(30f, 40f, 0f);
        PickupRandomPosition[] placed = Many<PickupRandomPosition>(20);
        Host.Run(2f);
        Assert.True(gold[0] == null && gold[1] == null && gold[2] != null);
        Assert.Equal(6f, fast.velocity.x, 4);
        Assert.Equal(8f, fast.velocity.y, 4);
        // Range(-7, 14) is the whole numbers -7 to 6, so every placed z must be one of them.
        Assert.Subset(Enumerable.Range(-7, 14).Select(z => (float)z).ToHashSet(), placed.Select(p => p.transform.position.z).ToHashSet());
    }

    [Fact]
    public void AnchorWheatAndRainPickTheirStateAtRandom()
    {
        Random.InitState(8);
        GameObject cut = Prefab("WheatCut");
        // The anchor with _value 0 stays and sets MetalClangs on the boss. The one with _value 1
        // deactivates, and its ElectricHit is not applied.
        var boss = Wired<csBoss>("Boss", null, "attackSound", EnemyAttackSoundTypes.HitWithArms);
        Wired<SailorBossAnchor>("Kept", null, "_csBoss", boss, "_value", 0f, "_soundToSet", EnemyAttackSoundTypes.MetalClangs);
        var lost = Wired<SailorBossAnchor>("Lost", null, "_csBoss", boss, "_value", 1f, "_soundToSet", EnemyAttackSoundTypes.ElectricHit);
        ParticleSystem[] clouds = Many<ParticleSystem>(2);
        Wired<RainController>("Rain", null, "_particles", clouds);
        // Thirty fields, each with four stalk children at x 0 to 3 and the WheatCut prefab to drop
        // in their place.
        MythicalWheatField[] fields = Enumerable.Range(0, 30).Select(i => NewObject("Field", null)).Select(field => Wire<MythicalWheatField>(field,
            "_wheatCutPrefab", cut, "_wheat", Enumerable.Range(0, 4).Select(x => Stalk(x, field.transform)).ToArray())).ToArray();
        Host.RunFrame(0.02f);
        Assert.False(lost.gameObject.activeSelf);
        Assert.Equal(EnemyAttackSoundTypes.MetalClangs, boss.attackSound);

        // In each field the hidden stalks' x positions match the WheatCut copies' x positions in
        // order. Across fields the counts include 0, 4 and something in between.
        int[] down = fields.Select(field =>
        {
            var cutDown = Children(field.transform).Where(t => t.name == "Stalk" && !t.gameObject.activeSelf).Select(t => t.position.x);
            Assert.Equal(cutDown, Children(field.transform).Where(t => t.name == "WheatCut").Select(t => t.position.x));
            return cutDown.Count();
        }).ToArray();
        Assert.Contains(0, down);
        Assert.Contains(4, down);
        Assert.Contains(down, n => n > 0 && n < 4);

        // Both clouds share one state; it holds through 39.9 s and has flipped by 79.9 s.
        bool raining = clouds[0].enableEmission;
        Host.Run(39.9f);
        Assert.All(clouds, c => Assert.Equal(raining, c.enableEmission));
        Host.Run(40f);
        Assert.All(clouds, c => Assert.Equal(!raining, c.enableEmission));
    }

    [Fact]
    public void DressingPiecesRandomizeWithinTheirRanges()
    {
        Random.InitState(16);
        Material[] looks = { new Material(), new Material(), new Material() };
        var (turned, tilted, flipped, reversed) = (Many<RotateOnStart>(), Many<RotateABitOnStart>(), Many<RandomFlipX>(), Many<RandomRotate180>());
        var (sized, rocks, late, moved, hidden) = (Many<ScaleVariation>(), Many<PostApocRockScaleRandomize>(), Many<SetRandomRotationStart>(), Many<TranslateRandom>(), Many<TurnOffRandom>());
        // Each piece's Rotate speed on y is drawn between _min 1 and _max 3.
        var spun = Many<SetRandomRotationSpeed>(30, "_min", 1f, "_max", 3f);
        foreach (var rock in rocks)
            rock.transform.localScale = new Vector3(1f, 2f, 1f);
        Renderer[][] signs = Enumerable.Range(0, 30).Select(i => (Renderer[])Many<MeshRenderer>(2)).ToArray();
        foreach (Renderer[] sign in signs)
            Wired<SetRandomMaterial>("Sign", null, "_materials", looks, "_renderers", sign);
        // SetRandomRotationStart has not turned anything at 0.1 s; the checks at 0.3 s see it
        // done.
        Host.Run(0.1f);
        Assert.All(late, p => Assert.Equal(0f, Yaw(p), 2));
        Host.Run(0.2f);

        // Every turning piece lands on a whole degree.
        Assert.All(turned.Concat<Component>(late).Concat(tilted).Concat(reversed), p => Assert.Equal(Math.Round(Yaw(p)), Yaw(p), 2));
        Assert.Contains(turned, p => Yaw(p) == 0f);
        Assert.Contains(turned, p => Yaw(p) > 180f);
        // The tilt stays within about 20 degrees of forward on either side.
        Assert.All(tilted, p => Assert.True(Yaw(p) <= 19.01f || Yaw(p) >= 339.99f));
        Assert.Equal(new[] { -1f, 1f }, flipped.Select(p => p.transform.localScale.x).Distinct().OrderBy(x => x));
        Assert.Equal(new[] { 0.0, 180.0 }, reversed.Select(p => Math.Round(Yaw(p))).Distinct().OrderBy(x => x));
        Assert.All(sized, p => Assert.InRange(p.transform.localScale.x, 0.5f, 1.5f));
        Assert.All(rocks, p => Assert.InRange(p.transform.localScale.y, 1f, 2.6f));
        // Both renderers of a sign share one material from looks, and more than one look appears
        // across the 30 signs.
        Assert.All(signs, sign => Assert.Same(sign[0].material, sign[1].material));
        Assert.Subset(looks.ToHashSet(), signs.Select(sign => sign[0].material).ToHashSet());
        Assert.True(signs.Select(sign => sign[0].material).Distinct().Count() > 1);
        Assert.All(spun, p => Assert.InRange(p.GetComponentInChildren<Rotate>().Vector.y, 1f, 3f));
        Assert.All(moved, p => Assert.InRange(Math.Max(Math.Abs(p.transform.position.x), Math.Abs(p.transform.position.z)), 0f, 1f));
        // Between 14 and 28 of the 30 pieces end up switched off.
        Assert.InRange(hidden.Count(p => !p.gameObject.activeSelf), 14, 28);
    }

    [Fact]
    public void RandomRotate90IncrementsTurnsToTheFourFacingsEvenly()
    {
        Random.InitState(90);
        // 400 pieces give an expected 100 per facing; each count must fall in 70 to 130.
        RandomRotate90Increments[] pieces = Many<RandomRotate90Increments>(400);
        Host.Run(0.1f);
        Assert.All(pieces, p => Assert.Equal(0f, Yaw(p), 2));
        Host.Run(0.2f);
        int[] facings = new int[4];
        foreach (var p in pieces)
            facings[(int)Math.Round(Yaw(p) / 90f)]++;
        Assert.All(facings, count => Assert.InRange(count, 70, 130));
    }

    [Fact]
    public void DressingFollowsFramesLateUpdateAndTheScene()
    {
        Material white = new Material();
        // The same pieces run in Intro and then in Outro2, since only SetMaterialWhiteColor
        // behaves differently between them.
        foreach (string scene in new[] { "Intro", "Outro2" })
        {
            SceneManager.LoadScene(scene);
            Host.RunFrame(0.02f);
            var spinner = Wired<Rotate>("Spinner", null, "Vector", new Vector3(0f, 10f, 0f));
            var offset = Wired<LateOffset>("Offset", null, "_latePos", new Vector3(1f, 2f, 3f));
            Renderer sign = NewObject("Sign", null).AddComponent<MeshRenderer>();
            Wire<SetMaterialWhiteColor>(sign.gameObject, "_gameMaterial", white);
            Host.RunFrame(0.02f);
            // No material is set after the first frame. After later frames the white one is set in
            // Outro2 only.
            Assert.Null(sign.sharedMaterial);
            Host.RunFrame(0.5f);
            offset.transform.localPosition = new Vector3(9f, 9f, 9f);
            Host.RunFrame(0.001f);
            Assert.Equal(scene == "Outro2", sign.sharedMaterial == white);
            // Rotate turns by Vector each frame, not per second: three frames after creation, each
            // 10 on y, give 30 degrees.
            Assert.Equal(30f, Yaw(spinner), 2);
            // LateOffset puts _latePos back after the position was moved to (9, 9, 9) mid-run.
            Assert.Equal(new Vector3(1f, 2f, 3f), offset.transform.localPosition);
        }
    }

    [Fact]
    public void TweenAlphaFadesAPanelOrElseAChildWidgetOverItsDuration()
    {
        GameObject window = NewObject("Window", null), popup = NewObject("Popup", null);
        UIPanel panel = window.AddComponent<UIPanel>();
        UIWidget inner = Wired<UIWidget>("Label", window.transform), widget = Wired<UIWidget>("Label", popup.transform);
        // On an object with a UIPanel the panel's alpha is tweened and its child widget keeps 1.
        // On one without, the child widget is tweened. A zero duration applies at once.
        TweenAlpha fade = TweenAlpha.Begin(window, 1f, 0f);
        TweenAlpha.Begin(popup, 0f, 0.25f);
        Assert.Equal(0.25f, widget.alpha);
        Host.Run(0.5f);
        // Halfway through a one-second fade from 1 to 0, the panel alpha is 0.5.
        Assert.Equal(0.5f, panel.alpha, 3);
        Host.Run(0.52f);
        // By 1.02 s the panel is at 0, the inner widget still 1, the popup at 0.25, and the tween
        // has disabled itself.
        Assert.Equal((0f, 1f, 0.25f), (panel.alpha, inner.alpha, widget.alpha));
        Assert.False(fade.enabled);
    }

    [Fact]
    public void CameraTweensGoOnFromTheCurrentFovAndSize()
    {
        Camera camera = Wired<Camera>("Camera", null);
        // The first tween takes the camera's default 60 halfway to 30, giving 45. The second
        // starts from 45, and halfway to 90 gives 67.5.
        TweenFOV.Begin(camera.gameObject, 1f, 30f);
        Host.Run(0.5f);
        TweenFOV.Begin(camera.gameObject, 1f, 90f);
        Host.Run(0.5f);
        Assert.Equal(67.5f, camera.fieldOfView, 3);
        // A zero-length ortho tween sets the size at once and disables itself.
        TweenOrthoSize zoom = TweenOrthoSize.Begin(camera.gameObject, 0f, 2f);
        Assert.Equal(2f, camera.orthographicSize);
        Assert.False(zoom.enabled);
    }

    [Fact]
    public void OutroFadesInThenLoadsTheNextScene()
    {
        GameObject fade = null;
        // The fade stays off through 2.4 s and is on by 2.6 s. The scene switches to Outro1
        // between 6.9 and 7.1 s.
        Host.Load(() => Wired<OutroScene>("Outro", null, "_fade", fade = NewObject("Fade", null)));
        Host.RunFrame(0.02f);
        Assert.False(fade.activeSelf);
        Host.Run(2.4f);
        Assert.False(fade.activeSelf);
        Host.Run(0.2f);
        Assert.True(fade.activeSelf);
        Host.Run(4.3f);
        Assert.NotEqual("Outro1", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("Outro1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Outro2DressesThePlayerInTheItemsTheStoreShows()
    {
        // Selects indexes 0, 2 and 4 for the three customization types.
        for (int type = 0; type < 3; type++)
            CharacterCustomizationRegistry.SetMenuSelectedIndex((CharacterCustomizationTypes)type, 2 * type);
        CharacterCustomizationVisuals player = null;
        Host.Load(() => Wired<Outro2>("Outro2", null, "_visuals", player = Character("Player", true)));
        Host.RunFrame(0.02f);
        // Items worn are the active children with a space in their name; each name joins the item
        // type and the index selected above.
        string[] worn = Children(player.transform).Where(t => t.gameObject.activeSelf && t.name.Contains(' ')).Select(t => t.name).ToArray();
        Assert.Equal(new[] { "Shirt 0", "Shorts 2", "Shoes 4" }, worn);
    }

    /// <summary>
    /// Creates count objects named after the type, each wired with the same field and value pairs.
    /// </summary>
    private static T[] Many<T>(int count = 30, params object[] fields) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Wired<T>(typeof(T).Name, null, fields)).ToArray();
    }

    private static GameObject Stalk(int x, Transform field)
    {
        GameObject stalk = NewObject("Stalk", field);
        stalk.transform.position = new Vector3(x, 0f, 0f);
        return stalk;
    }

    // The facing in degrees, 0 to 360 (a hair under 360 reads as 0).
    private static float Yaw(Component c)
    {
        // Atan2(x, z) gives the angle from +z toward +x; adding 360 and taking % 360 moves it into
        // 0 to 360. For example, forward (1, 0, 0) gives 90 and (-1, 0, 0) gives 270.
        Vector3 forward = c.transform.rotation * new Vector3(0f, 0f, 1f);
        float yaw = (float)(Math.Atan2(forward.x, forward.z) * 180.0 / Math.PI + 360.0) % 360f;
        return yaw > 359.99f ? 0f : yaw;
    }
}
