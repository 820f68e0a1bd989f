/*
 * Tests drive the character-customization store scene through its UI and check what it shows and
 * what it stores. Each test first sets the shared state: the registry's active items and colours,
 * the gold and name on GameModel, and the device language. It then loads a scene, clicks buttons
 * or calls their handlers, and advances time with Host. The checks read private fields by name, so
 * renaming a serialized field breaks these tests. Colour checks sample one texel of an item's
 * material texture.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CharacterCustomizationTypes;

public class StoreTests : UiTest
{
    /// <summary>
    /// Active indexes and gold are set before the scene loads because the store reads them on load:
    /// the first test checks the gold label before any frame runs. shortsItem lets a test start
    /// while already wearing an owned pair of shorts.
    /// </summary>
    private static CharacterCustomizationController LoadStore(float gold, int shortsItem = 0)
    {
        CharacterCustomizationRegistry.SetActiveItemIndex(Shirt, 0);
        CharacterCustomizationRegistry.SetActiveItemIndex(Shorts, shortsItem);
        CharacterCustomizationRegistry.SetActiveItemIndex(Shoes, 0);
        GameModel.Gold = gold;
        Load("CharacterCustomization");
        return Find<CharacterCustomizationController>();
    }

    private static CharacterCustomizationButton StoreButton(CharacterCustomizationTypes type)
    {
        // The name is built from the enum value, so Shirt gives "ShirtButton"; Single throws if no
        // button or more than one button has that name.
        return Object.FindObjectsOfType<CharacterCustomizationButton>().Single(b => b.name == type + "Button");
    }

    private static GameObject Item(Component character, string name)
    {
        Transform t = character.transform;
        // Only direct children of the character are searched, so items must sit one level below
        // it, each with a unique name.
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Single(c => c.name == name).gameObject;
    }

    private static Color Pixel(Component character, string item)
    {
        // Reads the item colour component's private renderer and takes texel (0,0) of its main
        // texture as the item's colour.
        Renderer renderer = Field<Renderer>(Item(character, item).GetComponent<CharacterCustomizationItemColor>(), "_renderer");
        return ((Texture2D)renderer.material.mainTexture).GetPixel(0, 0);
    }

    private static string Text(object owner, string field)
    {
        return Field<TextMeshProUGUI>(owner, field).text;
    }

    [Fact]
    public void StoreShowsGoldAndNameBuysTheNextShirtAndPlays()
    {
        GameModel.PlayerName = "Ann";
        CharacterCustomizationController store = LoadStore(30f);
        // Gold is shown with two decimals and a unit, so 30 becomes "30.00 KG".
        Assert.Equal("30.00 KG", Text(store, "_textGoldCount"));
        Assert.Equal("Ann", Field<InputField>(store, "_inputFieldName").text);
        // The background colour is checked only after 0.1 seconds have run, not at load.
        Host.Run(0.1f);
        Assert.Equal(new Color(0.2f, 0.4f, 0.8f), store.BackgroundPanel.color);

        Program.Click("OnButtonNext");
        Program.Click("OnButtonBuy");
        CharacterCustomizationButton shirt = StoreButton(Shirt);
        // Shirt 1 cost 25 here: 30 minus 25 leaves 5, and the label shows "5.00 KG".
        Assert.Equal(5f, GameModel.Gold);
        Assert.Equal("5.00 KG", Text(store, "_textGoldCount"));
        Assert.True(CharacterCustomizationRegistry.GetIsItemPurchased(Shirt, 1));
        Assert.Equal(1, CharacterCustomizationRegistry.GetActiveItemIndex(Shirt));
        Assert.True(Field<GameObject>(shirt, "_buttonActivated").activeSelf);
        Assert.False(Field<GameObject>(shirt, "_buttonBuy").activeSelf);
        Assert.True(Item(store.characterCustomizationVisuals, "Shirt 1").activeSelf);

        Field<InputField>(store, "_inputFieldName").text = "Bob";
        Program.Click("SaveNameInput");
        Assert.Equal("Bob", GameModel.PlayerName);

        Program.Click("OnButtonPlay");
        // Play changes scene only after the same delay the Escape test measures, more than 0.9
        // seconds, so 1.1 seconds is enough.
        Host.Run(1.1f);
        Assert.Equal("GameVolleyball", ActiveScene);
    }

    [Fact]
    public void ArrowsWrapBothWaysAndShowTheItemOnButtonAndModel()
    {
        CharacterCustomizationController store = LoadStore(0f);
        CharacterCustomizationButton shirt = StoreButton(Shirt);
        // Previous from index 0 wraps to the last shirt, index 4. Its price has no decimals,
        // unlike the gold label, and its level text has two spaces after LVL.
        Program.Click("OnButtonPrevious");
        Assert.Equal("Shirt 4", Field<Image>(shirt, "_previewImage").sprite.name);
        Assert.Equal("100 KG", Text(shirt, "_price"));
        Assert.Equal("LVL  80", Text(shirt, "_percent"));
        Assert.True(Item(store.characterCustomizationVisuals, "Shirt 4").activeSelf);
        Assert.False(Item(store.characterCustomizationVisuals, "Shirt 0").activeSelf);

        // Next from the last shirt wraps back to index 0, which is free and again the only shirt
        // shown on the model.
        Program.Click("OnButtonNext");
        Assert.Equal("Shirt 0", Field<Image>(shirt, "_previewImage").sprite.name);
        Assert.Equal("0 KG", Text(shirt, "_price"));
        Assert.True(Item(store.characterCustomizationVisuals, "Shirt 0").activeSelf);
        Assert.False(Item(store.characterCustomizationVisuals, "Shirt 4").activeSelf);
    }

    [Fact]
    public void BuyingWithTooLittleGoldShowsTheNotificationAndChangesNothing()
    {
        CharacterCustomizationController store = LoadStore(10f);
        CharacterCustomizationButton shoes = StoreButton(Shoes);
        // The next pair of shoes costs more than 10 gold, so buying fails. Gold, the active index
        // and the Buy button all stay as they were.
        shoes.OnButtonNext();
        shoes.OnButtonBuy();
        NotificationWindow window = Find<NotificationWindow>();
        Assert.True(Field<GameObject>(window, "_window").activeSelf);
        Assert.Equal("Not enough gold :(", Text(window, "_notificationText"));
        Assert.Equal(10f, GameModel.Gold);
        Assert.Equal("10.00 KG", Text(store, "_textGoldCount"));
        Assert.Equal(0, CharacterCustomizationRegistry.GetActiveItemIndex(Shoes));
        Assert.True(Field<GameObject>(shoes, "_buttonBuy").activeSelf);
    }

    [Fact]
    public void ActivatingAnOwnedItemWearsItAndOnlyItemsAboveZeroShowThePicker()
    {
        // Shorts 3 is bought before loading so the store opens wearing an owned item above zero,
        // where the colour picker is visible.
        CharacterCustomizationRegistry.PurchaseItem(Shorts, 3);
        CharacterCustomizationController store = LoadStore(0f, 3);
        CharacterCustomizationButton shorts = StoreButton(Shorts);
        Assert.True(Field<ColorPicker>(shorts, "_colorPicker").gameObject.activeSelf);
        Assert.True(Item(store.characterCustomizationVisuals, "Shorts 3").activeSelf);

        // Three steps back from index 3 reach index 0. There the picker hides and Activate
        // appears, because item 0 is owned but not worn.
        for (int i = 0; i < 3; i++)
            shorts.OnButtonPrevious();
        Assert.True(Field<GameObject>(shorts, "_buttonActivate").activeSelf);
        Assert.False(Field<ColorPicker>(shorts, "_colorPicker").gameObject.activeSelf);
        shorts.OnButtonActivate();
        Assert.True(Field<GameObject>(shorts, "_buttonActivated").activeSelf);
        Assert.False(Field<GameObject>(shorts, "_buttonActivate").activeSelf);
        Assert.Equal(0, CharacterCustomizationRegistry.GetActiveItemIndex(Shorts));
        Assert.True(Item(store.characterCustomizationVisuals, "Shorts 0").activeSelf);
    }

    [Fact]
    public void EscapeReturnsToTheMainMenuOnceTheFadeHasRun()
    {
        LoadStore(0f);
        Host.PressKey(KeyCode.Escape);
        // At 0.9 seconds the fade is still running and the scene has not changed; after another
        // 0.2 seconds, 1.1 in all, the main menu is active.
        Host.Run(0.9f);
        Assert.Equal("CharacterCustomization", ActiveScene);
        Host.Run(0.2f);
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void StoreKeepsTheMenusDefaultColoursUntilAColourIsPicked()
    {
        // Loading MainMenu first with SetDefaultColors off lets its default uniform colours carry
        // into the store: an orange shirt and blue shorts.
        GameModel.SetDefaultColors = false;
        Load("MainMenu");
        CharacterCustomizationController store = LoadStore(0f);
        UniformColorSelect select = Find<UniformColorSelect>();
        Color orange = new Color(1f, 0.454f, 0f, 1f);
        Assert.True(Field<GameObject>(select, "_iconShirtSelectedStuff").activeSelf);
        Assert.Equal(orange, Field<Image>(select, "_iconShirtColor").color);
        Assert.Equal(orange, Pixel(store.characterCustomizationVisuals, "Shirt 0"));

        // Choosing shorts moves the selection marker off the shirt icon, so the next picker change
        // goes to shorts only.
        Program.Click("OnButtonShorts");
        Assert.False(Field<GameObject>(select, "_iconShirtSelectedStuff").activeSelf);
        Assert.True(Field<GameObject>(select, "_iconShortsSelectedStuff").activeSelf);
        Assert.Equal(new Color(0f, 0.301f, 1f, 1f), Pixel(store.characterCustomizationVisuals, "Shorts 0"));

        // The test expects slider value 0.5 to give pure cyan. Only the selected shorts slot
        // changes, and the shirt stays orange.
        Field<Slider>(Field<ColorPicker>(select, "_colorPicker"), "_slider").value = 0.5f;
        Color cyan = new Color(0f, 1f, 1f);
        Assert.Equal(cyan, Field<Image>(select, "_iconShortsColor").color);
        Assert.Equal(cyan, Pixel(store.characterCustomizationVisuals, "Shorts 0"));
        Assert.Equal(orange, Pixel(store.characterCustomizationVisuals, "Shirt 0"));
        // The colour belongs to the slot, not the item, so the next pair of shorts is also cyan.
        StoreButton(Shorts).OnButtonNext();
        Assert.Equal(cyan, Pixel(store.characterCustomizationVisuals, "Shorts 1"));
    }

    [Fact]
    public void OpponentItemsWearTheOpponentsColoursWhateverThePlayerPicks()
    {
        // OpponentInfo is cleared so that loading the opponent fills it in; after one frame its
        // shirt colour is what the opponent's model shows.
        GameModel.OpponentInfo = null;
        CharacterCustomizationVisuals opponent = null;
        Host.Load(() => opponent = Scenes.Character("Opponent", false));
        Host.RunFrame(0.02f);
        Color shirt = GameModel.OpponentInfo.Colors.Colors[Shirt];
        Assert.Equal(shirt, Pixel(opponent, "Shirt 0"));

        // Changing the player's shirt colour and firing the change event must not recolour the
        // opponent, which keeps its own colours.
        CharacterCustomizationRegistry.SetColor(Shirt, new Color(1f, 0f, 0f), 0f);
        CharacterCustomizationRegistry.OnChangeItemColorInvoke(Shirt);
        Assert.Equal(shirt, Pixel(opponent, "Shirt 0"));
    }

    [Theory]
    [InlineData(SystemLanguage.English, "EN", "KG", 0f)]
    [InlineData(SystemLanguage.Russian, "RU", "КГ", 15f)]
    public void LabelsTakeTheDeviceLanguagesTextFontAndMargin(SystemLanguage language, string code, string kg, float topMargin)
    {
        // The device language picks both the text for key "KG" and the font asset at "Fonts/" plus
        // the code plus "_FONT". Russian also sets a top margin of 15, English 0.
        Application.systemLanguage = language;
        TextMeshProFont font = new TextMeshProFont { name = code };
        Host.RegisterAsset("Fonts/" + code + "_FONT", font);
        TextMeshProUGUI label = null;
        Host.Load(() =>
        {
            label = Scenes.NewObject("GoldLabel", null).AddComponent<TextMeshProUGUI>();
            Scenes.Wire<TMPROLocalization>(label.gameObject, "_textMesh", label, "_langText", "KG");
            Scenes.Wire<SetTMProFontOnLocalization>(label.gameObject, "_textMesh", label);
        });
        Host.RunFrame(0.02f);
        Assert.Equal(kg, label.text);
        Assert.Same(font, label.font);
        Assert.Equal(topMargin, label.margin.y);
    }
}
