// Stand-in for Unity's rendering and UI components (UnityEngine.UI, UnityEngine.SceneManagement):
// they hold their values only, nothing is drawn.
// Camera maps screen pixels to the world around its position (tk2d's bottom-left origin).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = Color.black;

        /// <summary>The camera of /tk2dCamera, the main camera of every scene.</summary>
        public static Camera main => GameObject.Find("/tk2dCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float zoom = GetComponent<tk2dCamera>()?.ZoomFactor ?? 1;
            Vector3 c = transform.position;
            return new Vector3(c.x + p.x / zoom, c.y + p.y / zoom, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float zoom = GetComponent<tk2dCamera>()?.ZoomFactor ?? 1;
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * zoom, (w.y - c.y) * zoom, 0);
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
    }

    public class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Scrollbar : Behaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
