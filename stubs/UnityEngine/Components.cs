// Stand-in for the Unity engine (plain): data-only components (SpriteRenderer, Animator, ParticleSystem, TextMesh, 2D colliders, CanvasGroup).
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Keeps its parameters; a trigger set reads back through GetBool.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] internal bool emitting = true;
        public EmissionModule emission => new EmissionModule(this);
        // A copy still writes through to its particle system.
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emitting; set => ps.emitting = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual Vector2 extent => Vector2.zero;
        // World box: the offset and size follow the transform's position and scale.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(System.Math.Abs(extent.x * s.x), System.Math.Abs(extent.y * s.y)));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 extent => size;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
