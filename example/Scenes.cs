/*
 * Builds each scene's objects in code. Build picks a scene by its name, and each scene method
 * makes GameObjects and adds the game's scripts through Wired and Wire. Those two helpers first
 * set the named fields from name-value pairs with Host.Set and then call Fill. Fill gives every
 * serialized reference that is still null a new child object, a component, a one-element array or
 * a short sound, and it recurses into each component it makes. A value passed in by name is
 * therefore kept, and Fill only supplies what the code left unset. Assets that scripts load by
 * path, the fonts and the trajectory prefabs, go to Host.RegisterAsset.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game's scene files and prefabs hold, built in code: the MainMenu, CharacterCustomization,
/// TournamentIntro and GameVolleyball scenes, the fonts and the ball trajectory prefabs the game loads
/// from Resources.
/// </summary>
public static class Scenes
{
    public static void Build(string scene)
    {
        // Names must match exactly; an unknown name builds nothing but is still logged as loaded.
        switch (scene)
        {
            case "MainMenu":
                MainMenu();
                break;
            case "CharacterCustomization":
                Store();
                break;
            case "TournamentIntro":
                // The intro scene is a single OutroScene object named Intro, whose _nextSceneName
                // leads on to GameVolleyball.
                Wired<OutroScene>("Intro", null, "_nextSceneName", "GameVolleyball");
                break;
            case "GameVolleyball":
                Match();
                break;
        }
        Debug.Log("Scene " + scene + " loaded");
    }

    public static void MainMenu()
    {
        // A bare GameObject named Canvas, with no Canvas component, used only as the parent of the
        // menu's UI objects.
        Transform canvas = NewObject("Canvas", null).transform;
        // The three arrows are made first, as Arrow0 to Arrow2 under the canvas, and their
        // GameObjects are passed as _gameModeArrows.
        QuickMatchSettingsUI quickMatch = Wired<QuickMatchSettingsUI>("QuickMatchSettings", canvas, "_gameModeArrows", Parts<Transform>("Arrow", 3, canvas).Select(t => t.gameObject).ToArray());
        // The points per game are a setting: quick matches play 25, tournaments take the setting.
        SettingsPanelUI settings = Wired<SettingsPanelUI>("Settings", canvas);
        // PointsPerGameUI goes onto the settings object through Host.Set alone, with no Fill, so
        // only its three toggles are set: PointsToggle0 to PointsToggle2, made under the settings
        // panel.
        Host.Set(settings.gameObject.AddComponent<PointsPerGameUI>(), "_pointsToggles", Parts<Toggle>("PointsToggle", 3, settings.transform));
        // The quick match and settings objects made above are passed in, so the controller refers
        // to those same instances and Fill does not make new, separate ones for these fields.
        Wired<MainMenuController>("MainMenu", canvas, "_uiQUickMatchSettings", quickMatch, "_uiSettings", settings.gameObject,
            "_uiTournamentStartContinue", Wired<TournamentStartContinueUI>("TournamentStartContinue", canvas).gameObject);
        // Registers Fonts/EN_FONT and Fonts/RU_FONT, one for each LanguageTypes code, for scripts
        // that load a font by path.
        foreach (string code in new[] { "EN", "RU" })
            Host.RegisterAsset("Fonts/" + code + "_FONT", new TextMeshProFont { name = code + "_FONT" });
        TextMeshProUGUI label = Wired<TextMeshProUGUI>("GoldLabel", canvas);
        // _langText is a Language key that LocalizationRegistry registers for both languages; a
        // key that was never registered would be shown as written.
        Wire<TMPROLocalization>(label.gameObject, "_textMesh", label, "_langText", "KG");
        // Both localization scripts sit on the label's object and get the same label as _textMesh.
        Wire<SetTMProFontOnLocalization>(label.gameObject, "_textMesh", label);
    }

    public static void Store()
    {
        Transform canvas = NewObject("Canvas", null).transform;
        // The player model is built as a root object with isPlayer true, the same way the match
        // scene builds it.
        CharacterCustomizationVisuals player = Character("Player", true);
        Wired<NotificationWindow>("NotificationWindow", canvas);
        // One button for each CharacterCustomizationTypes value, named ShirtButton, ShortsButton
        // and ShoesButton. Each gets its own picker of the same type and five sprites, one for
        // each item the registry holds. The picker is made before its button because the call
        // arguments are evaluated first.
        CharacterCustomizationButton[] buttons = Enum.GetValues(typeof(CharacterCustomizationTypes)).Cast<CharacterCustomizationTypes>()
            .Select(type => Wired<CharacterCustomizationButton>(type + "Button", canvas, "_type", type,
                "_colorPicker", Wired<ColorPicker>(type + "Picker", canvas, "_type", type),
                "_sprites", Enumerable.Range(0, 5).Select(i => new Sprite { name = type + " " + i }).ToArray()))
            .ToArray();
        // The controller gets the buttons in enum order and the player model made above.
        Wired<CharacterCustomizationController>("Store", canvas, "_customizationButtons", buttons, "characterCustomizationVisuals", player);
        Wired<UniformColorSelect>("UniformColors", canvas);
        Wired<SetCharacterCustomizationPanelBackground>("Background", canvas, "_color", new Color(0.2f, 0.4f, 0.8f));
    }

    public static void Match()
    {
        // The trajectory prefabs are registered before any scene object exists. With the formula
        // in RegisterTrajectory, the Lob (height 4) peaks at point 4, where u = 0.5: 1 - 0.35 + 4
        // = 4.65.
        RegisterTrajectory(BallHitTypes.Slice, 2f);
        RegisterTrajectory(BallHitTypes.Lob, 4f);
        RegisterTrajectory(BallHitTypes.Volley, 1.2f);

        TennisCourtVisuals court = Wired<TennisCourtVisuals>("Court", null);
        // The corners at x = +-4 and z = +-13 make a playing area 8 wide and 26 long; the point
        // markers sit outside it, at x = +-8 and z = 16.
        court.CourtTopLeft.position = new Vector3(-4f, 0f, 13f);
        court.CourtBottomRight.position = new Vector3(4f, 0f, -13f);
        court.PointTopLeft.position = new Vector3(-8f, 0f, 16f);
        court.PointTopRight.position = new Vector3(8f, 0f, 16f);
        court.PlayerServeCenter.position = new Vector3(-1f, 0f, 7f);
        court.OpponentNormalServeCenter.position = new Vector3(0f, 0f, -6f);
        court.OpponentPosA.position = new Vector3(-0.5f, 0f, 8f);
        court.TrainingMachinePos.position = new Vector3(0f, 0f, 12f);
        // Three materials, named Court 0 to Court 2, go on the court object itself.
        Wire<SetTennisFieldMaterial>(court.gameObject, "_materials", Enumerable.Range(0, 3).Select(i => new Material { name = "Court " + i }).ToArray());
        Wire<TennisBackground>(court.gameObject);

        // The ball starts at (0, 1, 12), one unit above the training machine's spot.
        GameObject ball = NewObject("TennisBall", null);
        ball.transform.position = new Vector3(0f, 1f, 12f);
        // The renderer and the rigidbody are added to the ball itself and passed in, so Fill does
        // not make them on child objects. The shadow is a separate root object that points at the
        // ball's transform.
        Wire<TennisBall>(ball, "_renderer", ball.AddComponent<MeshRenderer>(), "_rigidbody", ball.AddComponent<Rigidbody>(),
            "_tennisBallShadow", Wired<ShadowTennisBall>("BallShadow", null, "TennisBall", ball.transform));
        // Sprite0 and Sprite1 are made as root objects, not as children of the reticle.
        Wired<TargetReticle>("Reticle", null, "_renderers", Parts<SpriteRenderer>("Sprite", 2, null),
            "_colorWhite", Color.white, "_colorDarkBlue", new Color(0f, 0.1f, 0.4f));
        Wired<TennisBallServeContainer>("ServeContainer", null);
        ArrowBleep arrow = Wired<ArrowBleep>("ArrowBleep", null);

        CharacterCustomizationVisuals player = Character("Player", true);
        player.tag = "Player";
        player.transform.position = new Vector3(0f, 0f, -2.5f);
        // csPlayerAttack is added plainly, with no Fill, so its references are not wired here.
        player.gameObject.AddComponent<csPlayerAttack>();

        TennisTrainingMachine machine = null;
        TennisOpponentAI opponent = null;
        // The mode is read once, when the scene is built. Training gets a machine at the court's
        // TrainingMachinePos and no opponent; QuickMatch and Tournament get an AI opponent and no
        // machine. The one that is not made stays null.
        if (GameModel.TennisGameMode == TennisGameMode.Training)
        {
            machine = Wired<TennisTrainingMachine>("TrainingMachine", null);
            machine.transform.position = court.TrainingMachinePos.position;
        }
        else
        {
            CharacterCustomizationVisuals model = Character("Opponent", false);
            model.transform.position = new Vector3(0f, 0f, 11f);
            // The AI goes on the opponent model's own object, with that model as Visuals,
            // OpponentPosA as its zone centre and the ArrowBleep made earlier in this method.
            opponent = Wire<TennisOpponentAI>(model.gameObject, "Visuals", model, "_zoneCenter", court.OpponentPosA, "_arrowBleep", arrow);
        }

        Transform canvas = NewObject("Canvas", null).transform;
        GameUI gameUI = Wired<GameUI>("GameUI", canvas);
        MatchOverUI matchOver = Wired<MatchOverUI>("MatchOver", canvas);
        // The statistics object is a child of the match over UI.
        MatchStatisticsVisuals statistics = Wired<MatchStatisticsVisuals>("Statistics", matchOver.transform);
        // Each side gets five score cells, Player1Games0 to 4 and Player2Games0 to 4. They are set
        // after Wired, so they replace whatever Fill put in these fields.
        Host.Set(statistics, "_winsPlayer1", Cells("Player1Games", statistics.transform), "_winsPlayer2", Cells("Player2Games", statistics.transform));
        // The manager gets the same GameUI and MatchOverUI instances made just above.
        GameUIManager manager = Wired<GameUIManager>("GameUIManager", canvas, "_gameUI", gameUI, "_matchOverUI", matchOver);
        Wired<TennisScoreUI>("TennisScore", canvas);
        Wired<NotificationUI>("Notification", canvas);
        Wired<SoundsController>("Sounds", null);

        // Host.Set is used without Fill, so the machine or opponent that the mode check left null
        // stays null. Each target cube is a new bare root object.
        Host.Set(NewObject("GameManager", null).AddComponent<csGameManager>(), "_gameUI", gameUI, "_gameUIManager", manager,
            "_trainingMachine", machine, "_trainingMachineTargetCube", NewObject("MachineTarget", null).transform,
            "_opponent", opponent, "_opponentTargetCube", NewObject("OpponentTarget", null).transform);
    }

    /// <summary>
    /// A ball trajectory prefab: twelve points 1.5 apart along its forward axis, on an arc of the given
    /// height that comes down at point 9, 15 units ahead, and rises again after it.
    /// </summary>
    public static void RegisterTrajectory(BallHitTypes hitType, float height)
    {
        // The object is named after the hit type, for example SlicePoints, and that name becomes
        // part of the asset path below.
        BallTrajectory trajectory = NewObject(hitType + "Points", null).AddComponent<BallTrajectory>();
        trajectory.Points = new Transform[12];
        for (int i = 0; i < trajectory.Points.Length; i++)
        {
            // z runs 1.5, 3, ... 18, and u = z / 15 reaches 1 at point 9.
            float z = 1.5f * (i + 1);
            float u = z / 15f;
            // Up to point 9 the height is a line falling from 1 to 0.3 plus the arc 4 * height * u
            // * (1 - u), which is zero at both ends. A Slice (height 2) is therefore 1 - 0.35 + 2
            // = 2.65 high at u = 0.5. After point 9 the height rises 0.6 per point: 0.9, then 1.5.
            float y = i <= 9 ? 1f - 0.7f * u + 4f * height * u * (1f - u) : 0.3f + 0.6f * (i - 9);
            trajectory.Points[i] = NewObject("Point" + i, trajectory.transform).transform;
            trajectory.Points[i].localPosition = new Vector3(0f, y, z);
        }
        // Point 9 is where u = 1 and the height reaches its lowest value, 0.3.
        trajectory.PointOfFirstBounce = 9;
        // For example Game/TennisBallPoints/LobPoints; the component's name is its GameObject's
        // name.
        Host.RegisterAsset("Game/TennisBallPoints/" + trajectory.name, trajectory.gameObject);
    }

    /// <summary>A character model with five item models a uniform type, each coloured for its owner.</summary>
    public static CharacterCustomizationVisuals Character(string name, bool isPlayer)
    {
        CharacterCustomizationVisuals visuals = NewObject(name, null).AddComponent<CharacterCustomizationVisuals>();
        foreach (CharacterCustomizationTypes type in Enum.GetValues(typeof(CharacterCustomizationTypes)))
        {
            // Five item objects for each type, named like "Shirt 0", under the model, each
            // carrying its type and whether it belongs to the player.
            GameObject[] items = Enumerable.Range(0, 5)
                .Select(i => Wired<CharacterCustomizationItemColor>(type + " " + i, visuals.transform, "_type", type, "_isPlayer", isPlayer).gameObject)
                .ToArray();
            // Shirt fills _shirts, Shorts fills _shorts, and any other type fills _shoes.
            Host.Set(visuals, type == CharacterCustomizationTypes.Shirt ? "_shirts" : type == CharacterCustomizationTypes.Shorts ? "_shorts" : "_shoes", items);
        }
        // Fill runs after the three arrays are set, so it makes only the model's remaining
        // references.
        return Fill(visuals);
    }

    public static GameObject NewObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the new object sits at its parent's origin; a null parent
        // leaves it at the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T Wired<T>(string name, Transform parent, params object[] namesAndValues) where T : Component
    {
        return Wire<T>(NewObject(name, parent), namesAndValues);
    }

    /// <summary>Adds the script with the given fields set and every other reference wired, as its scene does.</summary>
    public static T Wire<T>(GameObject go, params object[] namesAndValues) where T : Component
    {
        return Fill(Host.Set(go.AddComponent<T>(), namesAndValues));
    }

    /// <summary>
    /// Gives each serialized reference the code left unset an object of its own: a child holding the
    /// referenced component (wired in turn), a one-element array of them, or a short sound.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        // GetFields with DeclaredOnly returns only the fields each class declares, and it never
        // returns a base class's private fields. The loop therefore climbs from the script's own
        // class through its base classes and stops at the first class in the assembly that defines
        // Component.
        for (Type type = component.GetType(); type.Assembly != typeof(Component).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only references that are still null and serialized by Unity's rule, public or
                // marked SerializeField, are filled. Value-type fields are never null and are
                // never touched, and values set earlier through Host.Set are kept.
                if (field.GetValue(component) == null && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null))
                    field.SetValue(component, Part(field.FieldType, field.Name, component.transform));
            }
        }
        return component;
    }

    private static object Part(Type type, string name, Transform parent)
    {
        // An array gets one element, made the same way. If that element type cannot be made, the
        // whole array stays null rather than empty.
        if (type.IsArray)
        {
            object element = Part(type.GetElementType(), name, parent);
            if (element == null)
                return null;
            Array array = Array.CreateInstance(type.GetElementType(), 1);
            array.SetValue(element, 0);
            return array;
        }
        // 22050 samples at 44100 Hz give a clip of 0.5 seconds, named after the field.
        if (type == typeof(AudioClip))
            return AudioClip.Create(name, 22050, 1, 44100, false);
        // GameObject and Transform references get a bare child object, named after the field,
        // under the component's object.
        if (type == typeof(GameObject))
            return NewObject(name, parent);
        if (type == typeof(Transform))
            return NewObject(name, parent).transform;
        // Any other component type gets a child object with that component added and filled in
        // turn, so nested references are made as well.
        if (typeof(Component).IsAssignableFrom(type))
            return Fill(NewObject(name, parent).AddComponent(type));
        // Any other type, such as string, Material or Sprite, is left null.
        return null;
    }

    private static T[] Parts<T>(string name, int count, Transform parent) where T : Component
    {
        // The objects are named name0 to name(count - 1), and each one is filled through Wired.
        return Enumerable.Range(0, count).Select(i => Wired<T>(name + i, parent)).ToArray();
    }

    /// <summary>Score cells: each text sits in a cell object that is shown or hidden with it.</summary>
    private static Text[] Cells(string name, Transform parent)
    {
        // Each cell is a GameObject named name + i, holding a Text child named Text; the array
        // returned holds the five texts in order.
        return Enumerable.Range(0, 5).Select(i => Wired<Text>("Text", NewObject(name + i, parent).transform)).ToArray();
    }
}
