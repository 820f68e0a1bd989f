// A small working replacement for NGUI's UIWidget (NGUI can't be had here): it holds its alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}
