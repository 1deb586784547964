// Stand-in for Unity's UnityEngine.UI (no rendering): Graphic, Text, Image, Selectable, Button, Slider, Scrollbar, CanvasScaler hold their values.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        // Off unless the start marks the graphic (EventSystem.RaycastAll hits only these).
        public bool raycastTarget { get; set; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
        public int resizeTextMaxSize { get; set; } = 40;
        // Nothing is laid out: each character counts half the font size wide.
        public float preferredWidth { get { return (text ?? string.Empty).Length * fontSize * 0.5f; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        private float _min, _max = 1, _value;
        private bool _whole;

        public float minValue { get { return _min; } set { if (_min == value) return; _min = value; Set(_value); } }
        public float maxValue { get { return _max; } set { if (_max == value) return; _max = value; Set(_value); } }
        public bool wholeNumbers { get { return _whole; } set { if (_whole == value) return; _whole = value; Set(_value); } }
        public float value { get { return _whole ? Mathf.Round(_value) : _value; } set { Set(value); } }

        // As Unity: clamp to [min, max], round when whole numbers, and fire only on a change.
        private void Set(float input)
        {
            float v = input < _min ? _min : input > _max ? _max : input;
            if (_whole) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        private float _value, _size = 0.2f;

        public float size { get { return _size; } set { _size = Mathf.Clamp01(value); } }
        public float value
        {
            get { return _value; }
            set { float v = Mathf.Clamp01(value); if (_value == v) return; _value = v; onValueChanged.Invoke(v); }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);

        // Unity requires a Canvas beside a CanvasScaler.
        private void Awake() { if (GetComponent<Canvas>() == null) gameObject.AddComponent<Canvas>(); }
    }
}
