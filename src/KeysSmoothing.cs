using System;
using UnityObject = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Класс KeysSmoothing
/// </summary>
public class KeysSmoothing
{
	/// <summary>
	/// Поле - центральный сердечник
	/// </summary>
	public  short Center;

	/// <summary>
	/// Поле - северный сердечник 
	/// </summary>
	public  short North;

	/// <summary>
	/// Поле - южный сердечник 
	/// </summary>
	public  short South;

	/// <summary>
	/// Поле - западный сердечник
	/// </summary>
	public  short West;

	/// <summary>
	/// Поле - восточный сердечник 
	/// </summary>
	public  short East;
}  // KeysSmoothing
