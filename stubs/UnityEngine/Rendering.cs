// Stand-in for Unity's rendering types: Renderer and its kinds, Material, Shader, TextMesh, Camera,
// Screen. Nothing is drawn: renderers and materials keep the values set on them. Camera maps screen
// points to the world as an orthographic camera does (a 2D game), from its Transform, its
// orthographicSize and the Screen size.
// Not Unity API: Screen.width and Screen.height are settable here, for the host or a test.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object { }

    public partial class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner;

        public Shader shader { get; set; }

        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 mainTextureOffset
        {
            get => offsets.TryGetValue("_MainTex", out var v) ? v : Vector2.zero;
            set => offsets["_MainTex"] = value;
        }

        internal Material CopyFor(Renderer renderer) => new Material
        {
            name = name, shader = shader, owner = renderer,
            colors = new Dictionary<string, Color>(colors),
            floats = new Dictionary<string, float>(floats),
            offsets = new Dictionary<string, Vector2>(offsets)
        };
    }

    public partial class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // This renderer's own material: made on first use, copied when it is another renderer's
        // (a clone's renderer starts with the original's).
        public Material material
        {
            get
            {
                if (_material == null) _material = new Material { owner = this };
                else if (_material.owner != this) _material = _material.CopyFor(this);
                return _material;
            }
            set
            {
                _material = value;
                if (value != null) value.owner = this;
            }
        }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public partial class MeshRenderer : Renderer { }

    public partial class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
    }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.sceneObjects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.GetComponents<Camera>())
                            if (c.enabled) return c;
                return null;
            }
        }

        // Screen pixels (z: distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // A ray from the near plane along the camera's forward axis.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f)), transform.rotation * Vector3.forward);
    }

    public enum ScreenOrientation
    {
        Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
        Landscape = LandscapeLeft
    }

    // A phone held upright. Setting a fixed orientation turns the screen: width and height swap to match.
    public static partial class Screen
    {
        static ScreenOrientation _orientation;

        static Screen()
        {
            Reset();
            EngineLoop.Resetting += Reset;
        }

        static void Reset()
        {
            _orientation = ScreenOrientation.Portrait;
            width = 720;
            height = 1280;
            dpi = 320f;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }

        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        public static ScreenOrientation orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                if (value == ScreenOrientation.AutoRotation) return;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if (landscape != width > height) (width, height) = (height, width);
            }
        }
    }
}
