/*
 * Picks inner and outer court materials from one array so that they differ. Outside tournaments
 * each Start draws fresh ones. In a tournament the first court draws them and stores both indices
 * in TournamentRegistry, and later courts reuse the stored pair. Drawing inner index 0 also
 * switches TargetReticle to its dark color.
 */
using UnityEngine;

public class SetTennisFieldMaterial : MonoBehaviour
{
    [SerializeField]
    private Material[] _materials;

    [SerializeField]
    private Renderer _rendererInner;

    [SerializeField]
    private Renderer _rendererOuter;

    private int _indexInner;
    private int _indexOuter;

    void Start()
    {
        if (GameModel.TennisGameMode == TennisGameMode.Tournament)
        {
            if (!TournamentRegistry.TournamentFieldColorsSet)
            {
                SetRandomColors();
                TournamentRegistry.CourtInnerColorIndex = _indexInner;
                TournamentRegistry.CourtOuterColorIndex = _indexOuter;

                TournamentRegistry.TournamentFieldColorsSet = true;
            }
            else
            {
                _indexInner = TournamentRegistry.CourtInnerColorIndex;
                _indexOuter = TournamentRegistry.CourtOuterColorIndex;
                SetColors(_indexInner, _indexOuter);
            }
        }
        else
        {
            SetRandomColors();
        }     
    }

    private void SetRandomColors()
    {
        _indexInner = Random.Range(0, _materials.Length);

        // Index 0 is the only inner material that sets TargetReticle.IsDark, which the reticle
        // reads in OnEnable.
        if (_indexInner == 0)
        {
            TargetReticle.IsDark = true;
        }
        else
        {
            TargetReticle.IsDark = false;
        }

        _indexOuter = GetNewIndex(_indexInner);
        SetColors(_indexInner, _indexOuter);
    }

    private void SetColors(int indexInner, int indexOuter)
    {     
        // Applies the materials at the stored _indexInner and _indexOuter field values.
        _rendererInner.material = _materials[_indexInner];
        _rendererOuter.material = _materials[_indexOuter];
    }

    void Update ()
    {
	
	}

    int GetNewIndex(int notThisIndex)
    {
        int newIndex = Random.Range(0, _materials.Length);

        // Redraws until the result differs from notThisIndex, e.g. inner 2 with three materials
        // leaves outer 0 or 1.
        while (newIndex == notThisIndex)
        {
            newIndex = Random.Range(0, _materials.Length);
        }

        return newIndex;
    }
}
