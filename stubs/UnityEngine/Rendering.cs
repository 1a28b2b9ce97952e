// Stand-in for the Unity engine: cameras, renderers, materials, sprites and particle systems. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        float aspectValue = -1;

        public float aspect { get => aspectValue > 0 ? aspectValue : (float)Engine.screenWidth / Engine.screenHeight; set => aspectValue = value; }

        float HalfHeight(float distance) => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * aspect;
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z), w = h * aspect;
            if (Math.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(l.x / w * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
        }

        // Whether any part of the box lies in the view: no plane of the view has all eight corners outside it.
        internal bool Sees(Bounds b)
        {
            float ty = HalfHeight(1), tx = ty * aspect;
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            var corners = Enumerable.Range(0, 8).Select(i => inverse * (new Vector3(
                (i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z) - transform.position)).ToArray();
            Func<Vector3, bool>[] outside = { l => l.z <= nearClipPlane, l => l.z >= farClipPlane,
                l => l.x < -l.z * tx, l => l.x > l.z * tx, l => l.y < -l.z * ty, l => l.y > l.z * ty };
            return !outside.Any(plane => corners.All(plane));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var o) ? o : Vector2.zero;
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] bool instanced;
        [NonSerialized] internal bool wasVisible;

        // The first read makes this renderer's own copy of its material, as in Unity.
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
        }

        // True while any part of the renderer's bounds lies inside the view of an active camera.
        public bool isVisible => enabled && go.activeInHierarchy && Engine.Cameras().Any(c => c.Sees(bounds));

        /// <summary>
        /// Bounds here are a unit box centred on the transform and scaled by its lossy scale,
        /// whereas Unity takes renderer bounds from the mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Collider.Abs(transform.lossyScale));
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        float[] weights = new float[8];
        public float GetBlendShapeWeight(int index) => weights[index];
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// The size is ignored and no pixels are kept, unlike Unity, which allocates a texture of
        /// that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Returns an empty sprite that ignores the texture, rect and pivot, while Unity builds the
        /// sprite from that part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        [NonSerialized] internal bool awoken;
        [NonSerialized] bool playing;
        [NonSerialized] float playStart, aliveUntil = float.MinValue;

        public bool isPlaying => playing && (loop || Time.time < playStart + duration);

        public void Play() { playing = true; playStart = Time.time; }

        public void Stop()
        {
            if (isPlaying) aliveUntil = Math.Max(aliveUntil, Time.time + startLifetime);
            else if (playing) aliveUntil = Math.Max(aliveUntil, playStart + duration + startLifetime);
            playing = false;
        }

        public void Clear() => aliveUntil = float.MinValue;
        /// <summary>
        /// The count is ignored and only the alive time is extended, whereas Unity emits that many
        /// particles.
        /// </summary>
        public void Emit(int count) => aliveUntil = Math.Max(aliveUntil, Time.time + startLifetime);

        // Alive while playing or while emitted particles last.
        public bool IsAlive() => isPlaying || Time.time < aliveUntil || (playing && Time.time < playStart + duration + startLifetime);
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
