/*
 * Collects debug shapes as DebugGizmosItem entries in a list, each tagged with a group id so a
 * whole group can be removed at once. The Create methods wrap their arguments in a shape data
 * object and append it, but each one returns at once while _dontCreateItems is set, which Awake
 * does. AddDebugItem appends without that check. This component never calls Draw on the items it
 * holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGizmos : MonoBehaviour
{
	/// <summary>
	/// ID_COMMON is the default group of every Create method and the group that
	/// RemoveCommonDebugItems clears.
	/// </summary>
	public const int ID_COMMON = 0;
	public const int ID_COUNTRY_NAME = 1;

	/// <summary>
	/// Set to true in Awake; while true, every Create method adds nothing.
	/// </summary>
	private bool _dontCreateItems;

	private List<DebugGizmosItem> _debugGizmosItemList;
	
	private void Awake()
	{
		_debugGizmosItemList = new List<DebugGizmosItem>();
		_dontCreateItems = true;
	}

	public void RemoveCommonDebugItems()
	{
		RemoveDebugItems(ID_COMMON);
	}
	
	public void RemoveDebugItems(int id)
	{
		if (_debugGizmosItemList != null)
		{
			// The index advances only when nothing is removed, so adjacent matches are not
			// skipped: for groups [1, 1, 0] and id 1, index 0 is removed twice, then index 0 holds
			// the 0 and i moves on.
			for (int i = 0; i < _debugGizmosItemList.Count; )
			{
				if (_debugGizmosItemList[i].GroupId == id)
				{
					_debugGizmosItemList.RemoveAt(i);
				}
				else
				{
					++ i;
				}
			}
		}
	}

	public void AddDebugItem(DebugGizmosItem item)
	{
		// Unlike the Create methods, this ignores _dontCreateItems; it relies on Awake having
		// created the list.
		_debugGizmosItemList.Add(item);
	}
	
	public void CreateLine(Color color, Vector3 lineFrom, Vector3 lineTo, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemLine
		{
			LineFrom		= lineFrom,
			LineTo			= lineTo
		};
		
		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};
		
		_debugGizmosItemList.Add(dbgItem);
	}

	public void CreateSphere(Color color, Vector3 sphereCenter, float sphereRadius, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemSphere
		{
			SphereCenter	= sphereCenter,
			SphereRadius	= sphereRadius
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};
		
		_debugGizmosItemList.Add(dbgItem);
	}
	
	public void CreateWireSphere(Color color, Vector3 sphereCenter, float sphereRadius, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemSphereWire
		{
			SphereCenter	= sphereCenter,
			SphereRadius	= sphereRadius
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};
		
		_debugGizmosItemList.Add(dbgItem);
	}

	public void CreateCube(Color color, Vector3 cubeCenter, float cubeSize, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		// The float size s becomes the uniform vector (s, s, s), so this matches the Vector3
		// overload called with new Vector3(s, s, s).
		var data = new DebugGizmosItemCube
		{
			CubeCenter	= cubeCenter,
			CubeSize	= new Vector3(cubeSize, cubeSize, cubeSize)
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}

	public void CreateCube(Color color, Vector3 cubeCenter, Vector3 cubeSize, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemCube
		{
			CubeCenter	= cubeCenter,
			CubeSize	= cubeSize
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}
	
	public void CreateWireCube(Color color, Vector3 cubeCenter, float cubeSize, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemCubeWire
		{
			CubeCenter	= cubeCenter,
			CubeSize	= new Vector3(cubeSize, cubeSize, cubeSize)
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}
	
	public void CreateWireCube(Color color, Vector3 cubeCenter, Vector3 cubeSize, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemCubeWire
		{
			CubeCenter	= cubeCenter,
			CubeSize	= cubeSize
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}

	public void CreateLabel(Color color, Vector3 labelPosition, string labelText, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemLabel
		{
			LabelPosition	= labelPosition,
			LabelText		= labelText
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}

	public void CreateSolidDisk(Color color, Vector3 diskCenter, Vector3 diskNormal, float diskRadius, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemDiskSolid
		{
			DiskCenter		= diskCenter,
			DiskNormal		= diskNormal,
			DiskRadius		= diskRadius
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}
	
	public void CreateWireDisk(Color color, Vector3 diskCenter, Vector3 diskNormal, float diskRadius, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		var data = new DebugGizmosItemDiskWire
		{
			DiskCenter		= diskCenter,
			DiskNormal		= diskNormal,
			DiskRadius		= diskRadius
		};

		var dbgItem = new DebugGizmosItem(color, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}
	
	public void CreateRectangke(Color faceColor, Color outsideColor, Vector3 center, float size, int groupId = ID_COMMON)
	{
		if(_dontCreateItems) return;
		// Corners lie at z 0 around center, ignoring center.z, in the order bottom-left, top-left,
		// top-right, bottom-right; center (0, 0) with size 2 gives (-1,-1), (-1,1), (1,1), (1,-1).
		float halfSize = size * 0.5f;
		
		var data = new DebugGizmosItemRectangle
		{
			Verts			= new Vector3[4]
			{
				new Vector3(center.x - halfSize, center.y - halfSize, 0),
				new Vector3(center.x - halfSize, center.y + halfSize, 0),
				new Vector3(center.x + halfSize, center.y + halfSize, 0),
				new Vector3(center.x + halfSize, center.y - halfSize, 0)
			},
			FaceColor		= faceColor,
			OutlineColor	= outsideColor
		};

		// The item's own Color is the face color; the outline color is kept only in the rectangle
		// data.
		var dbgItem = new DebugGizmosItem(faceColor, groupId)
		{
			Data = data
		};

		_debugGizmosItemList.Add(dbgItem);
	}
}
