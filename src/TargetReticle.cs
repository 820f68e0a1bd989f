/*
 * On each enable, tints every reticle sprite white or dark blue from the static IsDark flag, which
 * SetTennisFieldMaterial sets when it draws inner material 0. Each sprite keeps its own alpha.
 * Instance is assigned in Start.
 */
using UnityEngine;

public class TargetReticle : MonoBehaviour
{
    public static TargetReticle Instance = null;

    [SerializeField]
    private SpriteRenderer[] _renderers;

    [SerializeField]
    private Color _colorWhite;

    [SerializeField]
    private Color _colorDarkBlue;

    public static bool IsDark = false;

    private void OnEnable()
    {
        if (IsDark)
        {
            SetColors(_colorDarkBlue);
        }
        else
        {
            SetColors(_colorWhite);
        }
    }

    void Start()
    {
        Instance = this;
    }


    void Update()
    {

    }

    private void SetColors(Color color)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            float a = _renderers[i].color.a;
            Color newColor = color;
            newColor.a = a;

            _renderers[i].color = newColor;
        }
    }
}
