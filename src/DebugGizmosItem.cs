/*
 * Defines a debug entry that carries a group id, a color and shape data, plus one data type per
 * shape, each implementing IDebugGizmosItemData. Where Draw has a body, it passes the stored
 * fields to the matching UnityEngine.Gizmos call.
 */
using UnityEngine;

public struct DebugGizmosItem
{
	/// <summary>
	/// DebugGizmos.RemoveDebugItems selects entries by this value; it is fixed once constructed.
	/// </summary>
	public readonly int	GroupId;
	
	public Color		Color;
	
	/// <summary>
	/// Struct data kinds are boxed when stored in this interface field; it is null until the
	/// creator assigns it after construction.
	/// </summary>
	public IDebugGizmosItemData Data;

	public DebugGizmosItem(Color color, int groupId)
	{
		GroupId		= groupId;
		Color		= color;
		Data		= null;
	}
}

public struct DebugGizmosItemCube : IDebugGizmosItemData
{
	public Vector3 CubeCenter;
	public Vector3 CubeSize;

	public void Draw()
	{
		Gizmos.DrawCube(CubeCenter, CubeSize);
	}
}

public class DebugGizmosItemCubeWire : IDebugGizmosItemData
{
	public Vector3 CubeCenter;
	public Vector3 CubeSize;

	public void Draw()
	{
		Gizmos.DrawWireCube(CubeCenter, CubeSize);
	}
}

public struct DebugGizmosItemDiskSolid : IDebugGizmosItemData
{
	public Vector3	DiskCenter;
	public Vector3	DiskNormal;
	public float	DiskRadius;

	public void Draw()
	{
		
	}
}

public class DebugGizmosItemDiskWire : IDebugGizmosItemData
{
	public Vector3	DiskCenter;
	public Vector3	DiskNormal;
	public float	DiskRadius;

	public void Draw()
	{
		
	}
}

public struct DebugGizmosItemLabel : IDebugGizmosItemData
{
	public Vector3	LabelPosition;
	public string	LabelText;

	public void Draw()
	{
		
	}
}

public struct DebugGizmosItemLine : IDebugGizmosItemData
{
	public Vector3 LineFrom;
	public Vector3 LineTo;

	public void Draw()
	{
		Gizmos.DrawLine(LineFrom, LineTo);
	}
}

public struct DebugGizmosItemRectangle : IDebugGizmosItemData
{
	public Vector3[]	Verts;
	
	public Color		OutlineColor;
	public Color		FaceColor;

	public void Draw()
	{
		
	}
}

public struct DebugGizmosItemSphere : IDebugGizmosItemData
{
	public Vector3 SphereCenter;
	public float SphereRadius;

	public void Draw()
	{
		Gizmos.DrawSphere(SphereCenter, SphereRadius);
	}
}

public class DebugGizmosItemSphereWire : IDebugGizmosItemData
{
	public Vector3 SphereCenter;
	public float SphereRadius;

	public void Draw()
	{
		Gizmos.DrawWireSphere(SphereCenter, SphereRadius);
	}
}
