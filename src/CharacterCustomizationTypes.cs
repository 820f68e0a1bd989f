/// <summary>
/// The three uniform parts; their order 0, 1, 2 is the index CharacterCustomizationRegistry uses in
/// its per-type arrays of size three.
/// </summary>
public enum CharacterCustomizationTypes
{
    Shirt,
    Shorts,
    Shoes
}
