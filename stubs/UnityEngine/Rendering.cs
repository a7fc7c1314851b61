// Stand-in for the engine's API: rendering, animation and GUI components that only hold state (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureScale = source.mainTextureScale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material shared;
        [System.NonSerialized] bool ownMaterial;
        /// <summary>This renderer's own copy of its material, made on first use like the engine does.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { shared = shared == null ? new Material() : new Material(shared); ownMaterial = true; }
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TrailRenderer : Renderer
    {
        /// <summary>How long the trail is, in seconds.</summary>
        public float time = 5;
    }

    public enum TextAnchor { UpperLeft = 0 }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
        /// <summary>Layout is not computed here: nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Keeps the parameters and the state last played; no clips run.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string currentState, lastTrigger;
        public bool playback;
        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; playback = true; }
        public void StopPlayback() { playback = false; }
    }

    public class AnimationClip : Object { public float length; }
    public class AnimationState
    {
        public string name;
        public float time, speed = 1, length;
    }

    /// <summary>Keeps which clip plays; nothing moves.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;
        public AnimationClip clip;
        /// <summary>The state of the clip of that name, else null.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s) && clip != null && clip.name == name)
                    states[name] = s = new AnimationState { name = name, length = clip.length };
                return s;
            }
        }
        public bool Play(string name)
        {
            if (this[name] == null) return false;
            playing = name;
            return true;
        }
        public void Stop() { playing = null; }
    }

    /// <summary>An orthographic camera looking down -z onto the xy plane; Camera.main is the enabled one tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        internal static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                foreach (var c in all)
                    if (c.enabled && c.CompareTag("MainCamera") && c.gameObject.IsLive) return c;
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = orthographicSize * 2, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x / Screen.width - 0.5f) * w, c.y + (s.y / Screen.height - 0.5f) * h, c.z + s.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to world: on an overlay canvas (no camera) screen and world coincide.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }
    }

    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; the last label is kept for reading.</summary>
    public static class GUI
    {
        public static string lastLabel;
        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
    }
}
