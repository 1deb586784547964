/*
 * List of Vector2 cells with an IsCircle flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line
{
	public bool IsCircle;

	public List<Vector2> Cells = new List<Vector2>();
}
