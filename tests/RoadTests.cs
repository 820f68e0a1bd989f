/*
 * Tests road items, spawners, see-through triggers, body sticking and the turret. Each test builds
 * the objects by hand, sends Unity messages such as OnTriggerEnter straight to them with Send, and
 * runs the Host clock. Shared helpers build a tagged player collider, a car prefab wired to a
 * see-through trigger, and a spawner with z bounds at 5 and 14. Another helper builds the
 * MaterialRefrences holder. The four static materials let tests compare references with
 * Assert.Same. Broken reads GameModel's private destroyed-car tally so a test can check it rose by
 * one. Children and Prefab are internal static so PiecesTests can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using Random = UnityEngine.Random;

// Road items, spawners and see-through triggers; the turret. Scripts without
// Awake/OnEnable are built outside Host.Load, with the same result.
public class RoadTests : GameTest
{
    /// <summary>
    /// Shared for the whole class and compared by reference, so each stands for one look: normal,
    /// see-through, wrecked, or wrecked and see-through.
    /// </summary>
    private static readonly Material Normal = new Material(), Clear = new Material(), Wreck = new Material(), ClearWreck = new Material();

    [Fact]
    public void SpawnedRoadItemBreaksIntoDebrisWhenTheAttackingPlayerHitsIt()
    {
        Random.InitState(13);
        // With the player attacking, a plain touch is enough to break a road item.
        GameModel.PlayerAttacking = true;
        RoadItem prefab = Car();
        Host.RegisterAsset("Road/Car", prefab.gameObject);
        Prefab("Game/ExplosionVisualOnly").AddComponent<ParticleSystem>();
        (Collider player, RoadItemSpawner spawner) = (null, null);
        Host.Load(() => { player = Player(); Materials(); spawner = Spawner(prefab, 10f); });
        Host.RunFrame(0.02f);
        RoadItem item = spawner.GetComponentInChildren<RoadItem>();
        Assert.Same(spawner.transform, item.transform.parent);
        Assert.Same(spawner.transform, item.TransparentTrigger.parent);
        // The spawned item's z lies strictly inside the spawner's bounds of 5 and 14.
        Assert.InRange(item.transform.position.z, 5.01f, 13.99f);
        Host.RunFrame(0.02f);
        // The tally before the hit, so the check below is independent of earlier tests.
        int broken = Broken();

        // The player first enters the see-through trigger, then touches the item, so the item
        // breaks while it is shown see-through.
        Send(item.TransparentTrigger, "OnTriggerEnter", player);
        Send(item, "OnTriggerStay", player, player);
        Host.Run(0.06f);
        (GameObject debris, Transform trigger) = (item.gameObject, item.TransparentTrigger);
        Assert.Equal("Debris", debris.tag);
        // Because it broke while see-through, the debris takes ClearWreck rather than Wreck, loses
        // its RoadItem, and the blast appears at its z.
        Assert.Same(ClearWreck, debris.GetComponent<Renderer>().material);
        Assert.Equal(broken + 1, Broken());
        Assert.Equal(debris.transform.position.z, Find<ParticleSystem>().transform.position.z, 3);
        Assert.Null(debris.GetComponent<RoadItem>());

        // The trigger follows the debris to x 15 within 0.26 s and is removed within 0.26 s of the
        // debris being destroyed.
        debris.transform.position = new Vector3(15f, 0f, 9f);
        Host.Run(0.26f);
        Assert.Equal(15f, trigger.position.x);
        UnityEngine.Object.Destroy(debris);
        Host.Run(0.26f);
        Assert.True(trigger == null);
    }

    [Fact]
    public void RoadItemTakesOnlyAttacksAndBreaksOnceBelowZeroLeavingTimedDebris()
    {
        // With no attack, a body touch and 1 damage leave the car whole, and the wall with
        // _destructible false ignores even 100.
        GameModel.PlayerAttacking = false;
        Collider player = Player(), hammer = Tagged("Hammer", "PowerAttack").AddComponent<Collider>();
        Materials();
        // The car has no see-through trigger and a destroy timer for its debris.
        RoadItem car = Host.Set(Car(), "TransparentTrigger", null, "_addDestroyTimerToDebris", true), wall = Host.Set(Car(), "_destructible", false);
        Host.RunFrame(0.02f);
        int broken = Broken();
        Send(car, "OnTriggerStay", player);
        car.OnDamage(1f);
        wall.OnDamage(100f);
        Assert.Equal(("RoadItem", "RoadItem"), (car.tag, wall.tag));

        // A collider tagged PowerAttack breaks the car on entering and staying.
        Send(car, "OnTriggerEnter", hammer);
        Send(car, "OnTriggerStay", hammer);
        Assert.Equal("Debris", car.tag);
        Assert.Equal(broken + 1, Broken());
        // Broken without a see-through trigger, the car takes Wreck, and its rigidbody turns
        // dynamic with gravity.
        Assert.Same(Wreck, car.GetComponent<Renderer>().material);
        Assert.True(car.GetComponent<Rigidbody>() is { isKinematic: false, useGravity: true });
        GameObject debris = car.gameObject;
        // The debris is still there at 0.4 s and gone by 0.54 s.
        Host.Run(0.4f);
        Assert.True(debris != null);
        Host.Run(0.14f);
        Assert.True(debris == null);
    }

    [Fact]
    public void SpawnerDrawsItemsBetweenItsZBoundsAndNothingBehindThePlayer()
    {
        Random.InitState(7);
        RoadItem prefab = Car();
        Host.RegisterAsset("Road/Car", prefab.gameObject);
        Player();
        // Twenty spawners at x 10 sit ahead of the player at the origin; one at x -10 sits behind.
        RoadItemSpawner[] ahead = Enumerable.Range(0, 20).Select(i => Spawner(prefab, 10f)).ToArray();
        RoadItemSpawner behind = Spawner(prefab, -10f);
        Host.RunFrame(0.02f);
        float[] z = ahead.Select(s => s.GetComponentInChildren<RoadItem>().transform.position.z).ToArray();
        Assert.All(z, v => Assert.InRange(v, 5f, 14f));
        // More than 15 distinct z values out of 20 show the draws spread across the range rather
        // than sticking to a bound.
        Assert.True(z.Distinct().Count() > 15, "items pile on a bound");
        Assert.Equal((5f, 14f), (GameModel.MinZ, GameModel.MaxZ));
        // The spawner behind the player spawns nothing, and GameModel's MinZ and MaxZ take the
        // bounds 5 and 14.
        Assert.Null(behind.GetComponentInChildren<RoadItem>());
    }

    [Fact]
    public void RoadSegmentsRegistryNamesSegmentsForEveryRoadTypeEachInit()
    {
        // Init runs twice; every road type must still have segments.
        RoadSegmentsRegistry.Init();
        RoadSegmentsRegistry.Init();
        foreach (RoadTypes type in Enum.GetValues(typeof(RoadTypes)))
            Assert.NotEmpty(RoadSegmentsRegistry.RoadSegments[type]);
    }

    [Fact]
    public void RoadItemTriggersChangeTheLookOnlyWhileThePlayerIsInside()
    {
        Collider player = Player(), zombie = Tagged("Zombie", "Monster").AddComponent<Collider>();
        // Five renderers; the Multiple trigger gets a null entry between two real ones, and only
        // the real ones are checked.
        Renderer[] r = Enumerable.Range(0, 5).Select(i => NewObject("Renderer", null).AddComponent<MeshRenderer>()).ToArray<Renderer>();
        var triggers = new (TransparentItemTrigger, Renderer[])[]
        {
            (Wired<TransparentRoadItemTrigger>("Single", null, "_renderer", r[0]), new[] { r[0] }),
            (Wired<TransparentRoadItemTriggerBillboardAds>("Ad", null, "_renderer", r[1]), new[] { r[1] }),
            (Wired<TransparentRoadItemTriggerMultiple>("Multiple", null, "_renderers", new[] { r[2], null, r[3] }), new[] { r[2], r[3] }),
        };
        foreach ((TransparentItemTrigger trigger, Renderer[] renderers) in triggers)
        {
            // A Monster-tagged collider changes nothing. The player entering sets Clear, and
            // leaving puts Normal back, for all three trigger types.
            trigger.SetMaterials(Normal, Clear);
            Send(trigger, "OnTriggerEnter", zombie);
            Assert.False(trigger.IsTransparent);
            Send(trigger, "OnTriggerEnter", player);
            Assert.True(trigger.IsTransparent);
            Assert.All(renderers, x => Assert.Same(Clear, x.material));
            Send(trigger, "OnTriggerExit", player);
            Assert.False(trigger.IsTransparent);
            Assert.All(renderers, x => Assert.Same(Normal, x.material));
        }

        // The hiding trigger turns its renderer off only while the player is inside and skips the
        // null slot.
        var hide = Wired<TurnOffRoadItemTriggerMultiple>("Hide", null, "_renderers", new[] { r[4], null });
        Send(hide, "OnTriggerEnter", zombie);
        Assert.True(r[4].enabled);
        Send(hide, "OnTriggerEnter", player);
        Assert.False(r[4].enabled);
        Send(hide, "OnTriggerExit", player);
        Assert.True(r[4].enabled);
    }

    [Fact]
    public void BodiesStickToTheLastFenceOrRoadItemAndShardsVanishOnRoadItems()
    {
        GameObject fence = Tagged("Fence", "Fence"), car = Tagged("Car", "RoadItem");
        GameObject deadBody = Tagged("DeadBody", "DeadBody"), ground = NewObject("Ground", null);
        var (first, second) = (NewObject("Body", null).AddComponent<MakeRigidbodyChild>(), NewObject("Body", null).AddComponent<MakeRigidbodyChild>());
        var shard = NewObject("Shard", null).AddComponent<RoadItemsCollision>();
        Host.RunFrame(0.02f);
        // The first body touches a fence and then a dead body; the second touches a car and then
        // the ground.
        Send(first, "OnCollisionEnter", new Collision(fence), new Collision(deadBody));
        Send(second, "OnCollisionEnter", new Collision(car), new Collision(ground));
        first.TrySetChild();
        second.TrySetChild();
        // A shard survives touching the ground but is gone a frame after touching a road item.
        Send(shard, "OnCollisionEnter", new Collision(ground));
        Host.RunFrame(0.02f);
        // After TrySetChild the first body hangs under the fence and its MakeRigidbodyChild is
        // removed, while the second ends with no parent.
        Assert.Same(fence.transform, first.transform.parent);
        Assert.Null(second.transform.parent);
        Assert.Null(first.gameObject.GetComponent<MakeRigidbodyChild>());
        Assert.True(shard != null);
        Send(shard, "OnCollisionEnter", new Collision(car));
        Host.RunFrame(0.02f);
        Assert.True(shard == null);
    }

    [Fact]
    public void PlayerRepairsTheTurretByStandingInItAndItsFireThenHurtsThem()
    {
        GameModel.Health = 100f;
        GameModel.TennisGameMode = TennisGameMode.QuickMatch;
        Collider player = null, feet = null;
        Image healthBar = null;
        Turret turret = null;
        Host.Load(() =>
        {
            player = Player();
            player.gameObject.AddComponent<csPlayerHealth>();
            feet = Tagged("Feet", "Player").AddComponent<Collider>();
            // The health bar sits on GameUI, so damage must show in its fillAmount.
            Wired<GameUI>("GameUI", null, "_healthBar", healthBar = NewObject("HealthBar", null).AddComponent<Image>());
            turret = Turret();
        });
        Host.RunFrame(0.02f);
        GameObject fire = Part(turret, "_damageTrigger"), repairUI = Part(turret, "_repairUI");
        Assert.False(fire.activeSelf);

        // Entering the turret shows the repair UI and hides the arrow.
        Send(turret, "OnTriggerEnter", player);
        Assert.True(repairUI.activeSelf);
        Assert.False(Part(turret, "_arrow").activeSelf);
        // 4.8 s of standing in (240 frames) leaves the fill between 0.55 and 0.6263 and the fire
        // off. Another 0.3 s finishes the repair, turns the fire on and hides the repair UI.
        Stay(turret, 4.8f, player, feet);
        Assert.False(fire.activeSelf);
        Assert.InRange(Part(turret, "_fillTransform").transform.localScale.y, 0.55f, 0.6263f);
        Stay(turret, 0.3f, player, feet);
        Assert.True(fire.activeSelf);
        Assert.False(repairUI.activeSelf);

        // One second in the fire (50 frames) costs 10 health, leaving 90 and a bar filled to 0.9.
        Stay(fire.transform, 1f, player);
        Assert.Equal(90f, GameModel.Health, 2);
        Assert.Equal(0.9f, healthBar.fillAmount, 3);
    }

    [Fact]
    public void TurretFireKillsMonstersAtZeroLifeAndHurtsThePlayerWithoutAHud()
    {
        GameModel.Health = 100f;
        Collider player = Player(), monster = Tagged("Monster", "Monster").AddComponent<Collider>();
        player.gameObject.AddComponent<csPlayerHealth>();
        // The monster starts with 220 life.
        Host.Set(monster.gameObject.AddComponent<csMonster>(), "_life", 220);
        var fire = NewObject("Fire", null).AddComponent<TurretDamageArea>();
        // There is no GameUI here. One 0.02 s frame costs the player 0.2 of health (10 a second)
        // and leaves the monster alive. A second frame in the fire removes it.
        Stay(fire, 0.02f, monster, player);
        Assert.True(monster != null);
        Assert.Equal(99.8f, GameModel.Health, 3);
        Stay(fire, 0.02f, monster);
        Host.RunFrame(0.02f);
        Assert.True(monster == null);
    }

    private static Turret Turret()
    {
        // A turret whose damage trigger child also gets TurretDamageArea, as the fire tests need.
        Turret turret = Wired<Turret>("Turret", null);
        Part(turret, "_damageTrigger").AddComponent<TurretDamageArea>();
        return turret;
    }

    // The child Scenes.Fill wired to the field (named after it).
    private static GameObject Part(Component script, string field)
    {
        // Returns the first direct child named after the field and throws if there is none.
        return Children(script.transform).First(t => t.name == field).gameObject;
    }

    internal static Transform[] Children(Transform parent)
    {
        // Direct children only, in index order.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    // Frames in which each collider stays inside the trigger.
    private static void Stay(Component trigger, float seconds, params Collider[] others)
    {
        // Each step runs a 0.02 s frame, then sends OnTriggerStay for every collider. The 1e-4
        // margin keeps float drift from adding a frame, so 1 s gives 50 steps.
        for (float t = 0f; t < seconds - 1e-4f; t += 0.02f)
        {
            Host.RunFrame(0.02f);
            Send(trigger, "OnTriggerStay", others);
        }
    }

    /// <summary>
    /// SendMessage is called once per argument, so several colliders mean several messages; with no
    /// arguments nothing is sent.
    /// </summary>
    private static void Send(Component target, string message, params object[] args)
    {
        foreach (object arg in args)
            target.gameObject.SendMessage(message, arg);
    }

    private static Collider Player()
    {
        // The player stays at the origin with tag Player and becomes GameModel.PlayerTransform,
        // which spawners and triggers compare against.
        GameObject player = Tagged("Player", "Player");
        GameModel.PlayerTransform = player.transform;
        return player.AddComponent<Collider>();
    }

    private static GameObject Tagged(string name, string tag)
    {
        GameObject go = NewObject(name, null);
        go.tag = tag;
        return go;
    }

    internal static GameObject Prefab(string path)
    {
        // Built with new GameObject and registered under its path, so code loading that path gets
        // this object.
        GameObject go = new GameObject(path);
        Host.RegisterAsset(path, go);
        return go;
    }

    private static void Materials()
    {
        // Only the two destroyed materials are set; Wreck and ClearWreck are what broken items are
        // checked against.
        Wired<MaterialRefrences>("Materials", null, "MaterialDestroyed", Wreck, "MaterialDestroyedTransparent", ClearWreck);
    }

    // A car prefab: body, kinematic rigidbody, a see-through trigger over it.
    private static RoadItem Car()
    {
        // The body starts kinematic with no gravity, so breaking is seen in the switch to dynamic
        // with gravity.
        GameObject car = Tagged("Car", "RoadItem");
        Renderer body = car.AddComponent<MeshRenderer>();
        Rigidbody rigidbody = car.AddComponent<Rigidbody>();
        (rigidbody.isKinematic, rigidbody.useGravity) = (true, false);
        var trigger = Wired<TransparentRoadItemTrigger>("Trigger", car.transform, "_renderer", body, "_normal", Normal, "_transparent", Clear);
        return Wire<RoadItem>(car, "TransparentTrigger", trigger.transform, "_renderers", new[] { body }, "_rigidBody", rigidbody);
    }

    private static RoadItemSpawner Spawner(RoadItem item, float x)
    {
        // Bounds at z 5 and 14; the x passed in puts the spawner ahead of or behind the player.
        Transform min = NewObject("MinZ", null).transform, max = NewObject("MaxZ", null).transform;
        min.position = new Vector3(0f, 0f, 5f);
        max.position = new Vector3(0f, 0f, 14f);
        var spawner = Wired<RoadItemSpawner>("Spawner", null, "_items", new[] { item.gameObject }, "_minZTransform", min, "_maxZTransform", max, "_randomRotation", false);
        spawner.transform.position = new Vector3(x, 0f, 10f);
        return spawner;
    }

    // Cars destroyed so far (GameModel keeps the count and shows it nowhere).
    private static int Broken()
    {
        // GetValueOrDefault gives 0 until the first car is counted.
        var counts = (Dictionary<RoadItemTypes, int>)typeof(GameModel).GetField("_destroyedItemCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return counts.GetValueOrDefault(RoadItemTypes.Car);
    }
}
