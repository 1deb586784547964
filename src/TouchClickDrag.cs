/*
 * Base pointer handler for Unity's event system that tracks one primary pointer: the left mouse
 * button, id -1, or touch id 0. It records whether the gesture ended as a click or a drag, along
 * with its start and end screen positions. Subclasses override the handlers and read IsClicked or
 * IsDrag after calling the base.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchClickDrag : MonoBehaviour, IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private const int MOUSE_ID0 = -1;
    private const int TOUCH_ID0 = 0;

    public bool IsClicked { get; private set; }
    public bool IsDrag { get; private set; }
    public bool IsTouchZero { get; private set; }
    public int TouchId { get; private set; }
    public Vector2 StartPosition { get; private set; }
    public Vector2 EndPosition { get; private set; }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // IsDrag stays true after a drag ends, which stops the click that follows it from
        // counting.
        if (!IsTouchZero || IsDrag)
        {
            return;
        }
        IsClicked = true;
        EndPosition = eventData.position;
    }

    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // Each press starts clean. A press with another pointer, or while more than one finger is
        // down, leaves IsTouchZero false and blocks both click and drag.
        IsTouchZero = false;
        IsClicked = false;
        IsDrag = false;
        TouchId = eventData.pointerId;
        if ((TouchId != MOUSE_ID0 && TouchId != TOUCH_ID0) || Input.touchCount > 1)
        {
            return;
        }

        IsTouchZero = true;
        StartPosition = eventData.position;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (IsTouchZero)
        {
            IsDrag = true;
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        UpdateEndDragPosition(eventData);
        return;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        UpdateEndDragPosition(eventData);
        return;
    }

    public override string ToString()
    {
        return "strPos=" + StartPosition + "\nendStrPos=" + EndPosition + "\nTouchId=" + TouchId + "\nIsClicked=" + IsClicked + "\nIsDrag=" + IsDrag;
    }

    private void UpdateEndDragPosition(PointerEventData eventData)
    {
        if (!IsDrag)
        {
            return;
        }

        if (Input.touchCount <= 1)
        {
            EndPosition = eventData.position;
        }
        else
        {
            // A second finger cancels the drag until the next press.
            IsDrag = false;
        }
    }
}
