using System;
using System.Collections.Generic;
using UnityObject = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Class PolygonPart
/// </summary>
public class PolygonPart
{
	///<summary>
	/// Поле - Отсутствующие point'ы для NorthSouthwest части
	/// </summary>
	public List<Vector2> NorthSouthwestPart = new List<Vector2> {Vector2.up};

	///<summary>
	/// Поле - Отсутствующие  point'ы для NorthSoutheast части
	/// </summary>
	public List<Vector2> NorthSoutheastPart = new List<Vector2> {Vector2.one};

	/// <summary>
	/// Поле - Отсутствующие point'ы для EastNorthwestPart части
	/// </summary>
	public List<Vector2> EastNorthwestPart  = new List<Vector2> {Vector2.one};

	/// <summary>
	/// Поле - Отсутствующие point'ы для EastSouthwestPart части
	/// </summary>
	public List<Vector2> EastSouthwestPart  = new List<Vector2> {Vector2.right};

	/// <summary>
	/// Поле - Отсутствующие  point'ы для SouthNortheast части
	/// </summary>
	public List<Vector2> SouthNortheastPart = new List<Vector2> {Vector2.right};

	/// <summary>
	/// Поле - Отсутствующие point'ы для SouthNorthwestPart части
	/// </summary>
	public List<Vector2> SouthNorthwestPart = new List<Vector2> {Vector2.zero};

	/// <summary>
	/// Поле - Отсутствующие point'ы для WestSoutheast части
	/// </summary>
	public List<Vector2> WestSoutheastPart  = new List<Vector2> {Vector2.zero};

	/// <summary>
	/// Поле - Отсутствующие point'ы для WestNortheast части
	/// </summary>
	public List<Vector2> WestNortheastPart  = new List<Vector2> {Vector2.up};
}  // PolygonPart
