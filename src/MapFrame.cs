/*
 * Holds references to eight frame pieces: the four corners and the middle of each edge, with no
 * centre piece.
 */
using UnityEngine;

public class MapFrame : MonoBehaviour
{
	public RectTransform TopLeft;
	public RectTransform TopCenter;
	public RectTransform TopRight;
	
	public RectTransform CenterLeft;
	public RectTransform CenterRight;
	
	public RectTransform BottomLeft;
	public RectTransform BottomCenter;
	public RectTransform BottomRight;
}
