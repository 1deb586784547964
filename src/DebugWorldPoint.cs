/*
 * Marks grid cells in the scene with cubes for debugging and keeps them in a static list so that
 * ClearDebug can destroy them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugWorldPoint
{
	private static readonly List<GameObject> DebugView = new List<GameObject>();
	
	public static void AddPoints(params GridPoint2[] list)
	{
		for (int i = 0; i < list.Length; ++ i)
		{
			AddPoint(list[i]);
		}
	}
	
	public static void AddPoint(GridPoint2 point)
	{
		Vector2 pointF = Tool.Convert.GetVector2(point) + Vector2.one * 0.5f;
		
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var t = go.transform;
		t.position = new Vector3(pointF.x, pointF.y, 0);
		// The 0.5 offset centres each cube in its cell, and the 0.9 scale leaves a visible gap
		// between neighbouring cubes.
		t.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		DebugView.Add(go);
	}
	
	public static void ClearDebug()
	{
		for (int i = 0; i < DebugView.Count; ++ i)
		{
			Object.Destroy(DebugView[i]);
		}
		DebugView.Clear();
	}
}
