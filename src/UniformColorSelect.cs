/*
 * Lets the player pick which uniform part (shirt, shorts or shoes) the shared ColorPicker edits.
 * Each button hides all selection highlights, shows its own, then points the picker at that part's
 * icon image and customization type and reloads its slider. Start selects the shirt first, then
 * copies any colours already saved in CharacterCustomizationRegistry onto the icons; icons with no
 * saved colour keep their scene colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UniformColorSelect : MonoBehaviour
 {
	[SerializeField]
	private GameObject _iconShirtSelectedStuff;
	[SerializeField]
	private GameObject _iconShortsSelectedStuff;
	[SerializeField]
	private GameObject _iconShoesSelectedStuff;


	[SerializeField]
	private ColorPicker _colorPicker;

	[SerializeField]
	private Image _iconShirtColor;
	[SerializeField]
	private Image _iconShortsColor;
	[SerializeField]
	private Image _iconShoesColor;
	


	public UniformColorSelect()
	{}
	
	void Start ()
	 {
		// Selecting the shirt first means the picker has a target before the player presses any
		// button.
		OnButtonShirt ();
		if (CharacterCustomizationRegistry.GetIsColorSet (CharacterCustomizationTypes.Shirt)) {
						_iconShirtColor.color = CharacterCustomizationRegistry.GetItemColor (CharacterCustomizationTypes.Shirt);
				}
		if (CharacterCustomizationRegistry.GetIsColorSet (CharacterCustomizationTypes.Shoes)) {
			_iconShoesColor.color = CharacterCustomizationRegistry.GetItemColor (CharacterCustomizationTypes.Shoes);
		}
		if (CharacterCustomizationRegistry.GetIsColorSet (CharacterCustomizationTypes.Shorts)) {
			_iconShortsColor.color = CharacterCustomizationRegistry.GetItemColor (CharacterCustomizationTypes.Shorts);
		}
	}

	void Update ()
	{

	}

	private void DisableAll()
	{
		_iconShirtSelectedStuff.SetActive(false);
		_iconShortsSelectedStuff.SetActive(false);
		_iconShoesSelectedStuff.SetActive(false);

	}

	public void OnButtonShirt()
	{

		DisableAll();
		_iconShirtSelectedStuff.SetActive(true);

		_colorPicker.SetImageToColor(_iconShirtColor);
		_colorPicker.SetType(CharacterCustomizationTypes.Shirt);
		// ReloadSliderValue runs last, after the image and type have been switched.
		_colorPicker.ReloadSliderValue();

		
	}

	public void OnButtonShorts()
	{

		DisableAll();
		_iconShortsSelectedStuff.SetActive(true);

		_colorPicker.SetImageToColor(_iconShortsColor);
		_colorPicker.SetType(CharacterCustomizationTypes.Shorts);
		_colorPicker.ReloadSliderValue();



	}

	public void OnButtonShoes()
	{

		DisableAll();
		_iconShoesSelectedStuff.SetActive(true);

		_colorPicker.SetImageToColor(_iconShoesColor);
		_colorPicker.SetType(CharacterCustomizationTypes.Shoes);
		_colorPicker.ReloadSliderValue();

	}
}
