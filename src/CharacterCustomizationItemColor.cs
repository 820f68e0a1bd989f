using UnityEngine;

public class CharacterCustomizationItemColor : MonoBehaviour {
    
    [SerializeField]
    private Renderer _renderer;

    [SerializeField]
    private CharacterCustomizationTypes _type;

    [SerializeField]
    private bool _isPlayer = true;

    private Texture2D _texture;

    public void SetIsPlayer(bool isPlayer)
    {
        _isPlayer = isPlayer;
    }


    void OnEnable () {
        // Paired with the unsubscribe in OnDisable, so disabled objects stop receiving colour
        // changes; an object enabled again takes the colour it missed.
        CharacterCustomizationRegistry.OnChangeColor += OnColorUpdated;
        UpdateColor();
	}

    void OnDisable()
    {
        CharacterCustomizationRegistry.OnChangeColor -= OnColorUpdated;
    }

    void Start ()
    {
        UpdateColor();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnColorUpdated(CharacterCustomizationTypes type)
    {
        if (type == _type)
            UpdateColor();

    }

    void UpdateColor()
    {
        // Player items without a stored colour stay black.
        Color color = Color.black;
        if (_isPlayer)
        {
            if (CharacterCustomizationRegistry.GetIsColorSet(_type))
            {
                color = CharacterCustomizationRegistry.GetItemColor(_type);
            }
        }
        else
        {// opponent
            // Opponent info is created on demand so its colours can be read.
            if (GameModel.OpponentInfo == null)
            {
                GameModel.OpponentInfo = new EnemyTennisPlayerInfo();
            }

            color = GameModel.OpponentInfo.Colors.Colors[_type];
        }

        // One texture per item, made once and repainted on each change.
        if (_texture == null)
            _texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
        _texture.SetPixel(0, 0, color);
        _texture.Apply();
        // Reading material gives this renderer its own material copy, so other renderers keep
        // their texture.
        _renderer.material.mainTexture = _texture;
    }


}
