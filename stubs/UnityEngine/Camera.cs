// Stand-in for Unity's Camera (no rendering): orthographic screen/viewport/world conversions
// computed from the camera's transform, orthographicSize and viewport rect on a 1280x720 screen.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        private float pixelWidth { get { return rect.width * Screen.width; } }
        private float pixelHeight { get { return rect.height * Screen.height; } }
        private float aspect { get { return pixelWidth / pixelHeight; } }

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>();
                Camera first = null;
                foreach (var c in all)
                {
                    if (!c.enabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3((p.x - rect.x * Screen.width) / pixelWidth, (p.y - rect.y * Screen.height) / pixelHeight, p.z);
        }


        // z is the distance in front of the camera, as in Unity.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var local = new Vector3((2f * v.x - 1f) * orthographicSize * aspect, (2f * v.y - 1f) * orthographicSize, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float vx = local.x / (orthographicSize * aspect) * 0.5f + 0.5f, vy = local.y / orthographicSize * 0.5f + 0.5f;
            return new Vector3(vx * pixelWidth + rect.x * Screen.width, vy * pixelHeight + rect.y * Screen.height, local.z);
        }
    }
}
