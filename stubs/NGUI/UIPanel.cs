// A small working replacement for NGUI's UIPanel (NGUI can't be had here): it holds its alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
