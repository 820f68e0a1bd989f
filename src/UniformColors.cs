/*
 * Colour for each uniform part, in a dictionary that starts empty; reading a part with no entry
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformColors
{
    public Dictionary<CharacterCustomizationTypes, Color> Colors = new Dictionary<CharacterCustomizationTypes, Color>();
}
