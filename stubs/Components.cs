// Stand-in for the Unity engine: the built-in components that the scripts use. Renderers only
// hold what would be drawn (PlayMode.Screen lists it); 2D physics moves bodies by their velocity
// and finds overlapping boxes, with no collision response.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }

    public class Font : Object
    {
        public Material material { get; } = new Material();
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class MeshRenderer : Renderer
    {
        public Material sharedMaterial { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
    }

    // Keeps the parameters set on it; there is no state machine to play.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void Rebind() => parameters.Clear();

        internal string Parameters => parameters.Count == 0 ? "" : " {" + string.Join(", ", parameters.Select(p =>
            p.Key + " " + (p.Value is float f ? f.ToString("F2", CultureInfo.InvariantCulture) : p.Value))) + "}";
        public void Update(float deltaTime) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 16f / 9f;
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public Vector2 linearVelocity { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual Vector2 Size => Vector2.zero;
        internal Rigidbody2D Body => gameObject.GetComponent<Rigidbody2D>();
        internal bool HasBody => Body != null && Body.simulated;
        // A collider counts while it is enabled on an active object, and its body, if any, is simulated.
        internal bool Live => enabled && gameObject.activeInHierarchy && (Body == null || Body.simulated);

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = (Vector2)transform.position - (Vector2)other.transform.position;
            return Math.Abs(d.x) < (Size.x + other.Size.x) / 2f && Math.Abs(d.y) < (Size.y + other.Size.y) / 2f;
        }

        internal bool Meets(Vector2 point, float radius)
        {
            Vector2 c = transform.position;
            var nearest = new Vector2(Mathf.Clamp(point.x, c.x - Size.x / 2f, c.x + Size.x / 2f), Mathf.Clamp(point.y, c.y - Size.y / 2f, c.y + Size.y / 2f));
            return Vector2.Distance(point, nearest) <= radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        private static List<Collider2D> Colliders() =>
            PlayMode.Live().SelectMany(go => go.components).OfType<Collider2D>().Where(c => c.Live).ToList();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Meets(point, radius)).ToArray();

        // One physics step: simulated bodies move by their velocity, then triggers are sent.
        internal static void Step()
        {
            foreach (Rigidbody2D body in PlayMode.Live().SelectMany(go => go.components).OfType<Rigidbody2D>().Where(b => b.simulated))
            {
                body.position += body.linearVelocity * Time.fixedDeltaTime;
            }
            PlayMode.StepTriggers(Colliders());
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour
    {
        // The painted area in the tilemap's own space.
        public Bounds localBounds { get; set; }
        public Vector3 LocalToWorld(Vector3 localPosition) => transform.position + localPosition;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class PixelPerfectCamera : Behaviour
    {
        public int assetsPPU { get; set; } = 100;
        public int refResolutionY { get; set; } = 180;
    }
}
