/*
 * Draws and drives the on-map placeholder for a fort being placed. Awake wires the accept and
 * cancel buttons to the creation window. Init links the CreationFort and builds a ring outline at
 * the fort's radius. Dragging converts the pointer to a grid cell and passes it to
 * CreationFort.SetPivot, and the controller then calls back into the color and move-GUI methods.
 */
using static Tool;
using Resources = UnityEngine.Resources;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class CreationView : TouchClickDrag
{
	public Image Model;
	public GameObject IconMove;
	public GameObject Btns;
	public Button BtnAccept;
	public Button BtnCancel;
	
	private CreationFort _ctrl;
	
	private BorderSpline _borderSpline;
	
	private void Awake()
	{
		CachedTransform = transform;
        
		DataIntegrity.CheckNotNull(Model);
		DataIntegrity.CheckNotNull(IconMove);
		DataIntegrity.CheckNotNull(Btns);
        
		BtnAccept.onClick.AddListener(() =>
		{
			// Both buttons act only while the play-state creation window is visible; otherwise the
			// click is logged through LogUtils.Wtf. Accept is also ignored while the current pivot
			// is rejected.
			if (IsPanelCreation())
			{
				if (_ctrl.IsAcceptPivot)
				{
					((GuiBsStatePlay)Game.Gui.StateHandler).CreationWindow.AcceptCallback();
				}
			}
			else
			{
				LogUtils.Wtf();
			}
		});

		BtnCancel.onClick.AddListener(() =>
		{
			if (IsPanelCreation())
			{
				((GuiBsStatePlay)Game.Gui.StateHandler).CreationWindow.CancelCallback();
			}
			else
			{
				LogUtils.Wtf();
			}
		});
	}

	public Transform CachedTransform { get; private set; }

	public RectTransform CachedReviewRectTransform { get; private set; }
	
	public void Init(CreationFort ctrl)
	{
		_ctrl = ctrl;
		
		// CreateAreaCircle reads _ctrl.Radius, so the controller must be set first.
		CreateAreaCircle();
	}
	
	public void DestroyView()
	{	
		if (_borderSpline != null)
		{ 
			Game.Static.GameObjectPool.Push(_borderSpline.CachedGameObject);
		}
		_borderSpline = null;
	}
	
	// [guard] Called when we push the GUI "move" button.
	public void EnableGuiMove()
	{
		if (!IconMove.activeSelf)
		{
			IconMove.SetActive(true);
		}
		
		if (!Btns.activeSelf)
		{
			Btns.SetActive(true);
		}
	}
	
	// [guard] Called when we push the GUI "move" button.
	public void DisableGuiMove()
	{
		if (IconMove.activeSelf)
		{
			IconMove.SetActive(false);
		}
		
		if (Btns.activeSelf)
		{
			Btns.SetActive(false);
		}
	}
	
	public void SetPlaceholderToGreen()
	{
		// White leaves the image untinted; red marks a rejected pivot.
		Model.color = Color.white;
	}
	
	public void SetPlaceholderToRed()
	{
		Model.color = Color.red;
	}
	
	public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnDrag(eventData);
		if(!IsDrag || _ctrl == null || !_ctrl.IsMove) return;
		if (Game.Gui.State != GuiStates.Play) return;
        
		if (_ctrl == null)
		{
			LogUtils.Wtf();
		}
        
		Vector3 pos = CameraCtrl.Instance.CachedCamera.ScreenToWorldPoint(EndPosition);

		// Truncating world x and y gives the column and row, matching SetPivot's placement at
		// column + 0.5, row + 0.5; world (12.7, 4.2) becomes row 4, column 12.
		if(!GridPoint2.InRange((int)pos.y, (int)pos.x)) return;
		GridPoint2 fromPoint = GridPoint2.Get((int)pos.y, (int)pos.x);

		_ctrl.SetPivot(fromPoint);
	}
	
	private bool IsPanelCreation()
	{
		return Game.Gui != null
			&& Game.Gui.State == GuiStates.Play
			&& ((GuiBsStatePlay)Game.Gui.StateHandler).CreationWindow.IsVisible;
	}

	private void CreateAreaCircle()
	{
		Transform circleRadius = Tool.Builder.CreateChild(CachedTransform, (string)null).transform;
		circleRadius.localPosition = Vector3.right * _ctrl.Radius;
		
		// Rotating this transform 10 degrees about world z swings the child, held Radius units to
		// the right, around the pivot; 36 steps record 36 world points 10 degrees apart, one full
		// turn.
		Vector2[] vertexes = new Vector2[36];
		for (int i = 0; i < vertexes.Length; ++i)
		{
			CachedTransform.Rotate(Vector3.forward, 10, Space.World);
			vertexes[i] = circleRadius.position;
		}
		
		Tool.Builder.DetachAndDestroyGo(circleRadius);
		
		GameObject borderPrefab = Resources.Load<GameObject>("Prefabs/BorderFort");
		GameObject border = Game.Static.GameObjectPool.Pop(borderPrefab, default(Vector3), default(Quaternion));
		border.transform.SetParent(CachedTransform);
		_borderSpline = border.GetComponent<BorderSpline>();
		DataIntegrity.CheckNotNull(_borderSpline);
		Vector3 pos = _borderSpline.CachedTransform.position;
		_borderSpline.CachedTransform.position = new Vector3(pos.x, pos.y, -31.0f);
		
		// Outline width and inward offset scale with the radius: Radius 8 gives width 4 and normal
		// offset -2.
		_borderSpline.CachedRageSpline.SetOutlineWidth(_ctrl.Radius * 0.5f);
		_borderSpline.CachedRageSpline.SetOutlineNormalOffset(-_ctrl.Radius * 0.25f);
		
		_borderSpline.ChangeOutlineToLoop();
		_borderSpline.UpdateBorderMesh(vertexes);
		_borderSpline.SetOutlineColor1(Constants.Fort.OUTLINE_COLOR1_BLUE);
		_borderSpline.SetOutlineColor2(Constants.Fort.OUTLINE_COLOR2_BLUE);
		_borderSpline.CachedRageSpline.RefreshAllRageSplines();
	}
}
