// Stand-in for the engine's rendering side: renderers, sprites, cameras, canvases and particle
// systems hold their state; nothing is drawn. Cameras map viewport and screen points to the world,
// and the objects in the main camera's view hear that they will be rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        // The sprite's size times the object's scale, around the object's position.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite ? sprite.size : Vector2.zero;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class SpriteMask : Renderer { }

    public class Texture : Object { }

    // A blank placeholder for missing art: a name and a size in world units (the game's art is
    // laid out in 32-unit cells). The host gets sprites from SpriteAtlas.GetSprite.
    public sealed class Sprite : Object
    {
        internal Vector2 size = new Vector2(32, 32);
        internal Sprite(string name) { this.name = name; }
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);   // viewport area, as screen fractions

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => !c);
                foreach (Camera c in all)
                    if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
                return null;
            }
        }

        // Nothing renders camera by camera here, so the current camera is the main one.
        public static Camera current => main;

        // What rendering tells scripts, once a frame: OnWillRenderObject to each active object
        // with an enabled renderer whose bounds reach into the main camera's view.
        internal static void WillRender()
        {
            Camera cam = main;
            if (!cam) return;
            Vector3 min = cam.ViewportToWorldPoint(Vector3.zero), max = cam.ViewportToWorldPoint(Vector3.one);
            foreach (GameObject o in Engine.objects.ToArray())
            {
                if (!o.activeInHierarchy) continue;
                Renderer r = o.GetComponent<Renderer>();
                if (!r || !r.enabled) continue;
                Vector3 c = r.bounds.center, h = r.bounds.size / 2;
                if (c.x + h.x >= min.x && c.x - h.x <= max.x && c.y + h.y >= min.y && c.y - h.y <= max.y)
                    o.SendMessageInternal("OnWillRenderObject", null);
            }
        }

        // Orthographic, looking along +z: viewport (0,0)-(1,1) spans 2*orthographicSize high and
        // that times the aspect of the camera's part of the screen wide; z is the distance ahead.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * (Screen.width * rect.width) / (Screen.height * rect.height);
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x * 2 - 1) * w, p.y + (position.y * 2 - 1) * h, p.z + position.z);
        }

        // Screen pixels (origin bottom left) to world, through the camera's viewport.
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(
            (position.x - rect.x * Screen.width) / (rect.width * Screen.width),
            (position.y - rect.y * Screen.height) / (rect.height * Screen.height),
            position.z));
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        // Graphics rebuild their meshes as soon as they are marked dirty, so nothing is pending.
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        float duration = 5f, lifetimeMultiplier = 5f;

        public MainModule main => new MainModule(this);

        // Nothing is emitted or drawn.
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public float startLifetimeMultiplier { get => ps.lifetimeMultiplier; set => ps.lifetimeMultiplier = value; }
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        // Every name gives a blank sprite of that name.
        public Sprite GetSprite(string name) => new Sprite(name);
    }
}
