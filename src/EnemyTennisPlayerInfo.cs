/*
 * Each new instance takes a name from OpponentNames and a random colour for each uniform part, so
 * OpponentNames.Init must have run first.
 */
using UnityEngine;

/// <summary>
/// The opponent's name and uniform colours, drawn at random.
/// </summary>
public class EnemyTennisPlayerInfo
{
    public string Name;

    public UniformColors Colors = new UniformColors();

    public EnemyTennisPlayerInfo()
    {
        // Random is UnityEngine.Random here, and its int Range excludes the maximum, giving an
        // index from 0 to Count - 1.
        Name = OpponentNames.GetNameStringByIndex(Random.Range(0, OpponentNames.Count));

        // The hue is random while saturation and value are full, so every colour is vivid and none
        // is grey.
        Colors.Colors[CharacterCustomizationTypes.Shirt] = Color.HSVToRGB(Random.value, 1f, 1f);
        Colors.Colors[CharacterCustomizationTypes.Shorts] = Color.HSVToRGB(Random.value, 1f, 1f);
        Colors.Colors[CharacterCustomizationTypes.Shoes] = Color.HSVToRGB(Random.value, 1f, 1f);
    }
}
