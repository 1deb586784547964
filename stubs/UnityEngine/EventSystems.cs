// Stand-in for Unity's UnityEngine.EventSystems (no rendering): EventSystem, pointer event data and handler interfaces; raycasts hit only graphics marked raycastTarget.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Imitates Unity's event system; current follows the last EventSystem enabled and is cleared
    /// when that one is disabled.
    /// </summary>
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable() { current = this; }
        private void OnDisable() { if (current == this) current = null; }

        // Nothing is rendered: only graphics marked raycastTarget (the start marks them) are hit,
        // when their rect holds the pointer as the main camera sees it.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var cam = Camera.main;
            foreach (var g in Object.FindObjectsOfType<UI.Graphic>())
            {
                if (cam == null || !g.raycastTarget || !g.isActiveAndEnabled || !(g.transform is RectTransform rt)) continue;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, cam, out var local);
                // Hits stay in FindObjectsOfType order, unlike Unity, which sorts them.
                if (rt.rect.Contains(local)) raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        /// <summary>
        /// Ignores eventSystem, unlike Unity, which keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
