// A stand-in for the Unity engine, which is not rebuilt: vectors, colours, input, the camera and the physics ray.
using System;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.x, -v.y, -v.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
    }

    public record struct Color(float r, float g, float b, float a = 1f);

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) => Math.Abs(f);
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    /// <summary>An axis-aligned box around its object's position.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Hit(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float lo = transform.position[i] - size[i] / 2 - ray.origin[i], hi = lo + size[i], d = ray.direction[i];
                if (d == 0) { if (lo > 0 || hi < 0) return false; continue; }
                near = Math.Max(near, Math.Min(lo / d, hi / d));
                far = Math.Min(far, Math.Max(lo / d, hi / d));
            }
            distance = near;
            return near <= far;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest collider along the ray within maxDistance, on the layers in layerMask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default;
            hitInfo.distance = maxDistance;
            foreach (var c in Engine.Active().Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                if (c.Hit(ray, out float d) && d <= hitInfo.distance) hitInfo = new RaycastHit { transform = c.transform, distance = d };
            }
            return hitInfo.transform != null;
        }
    }

    /// <summary>Maps a screen point 1:1 onto world x and y, looking along +z.</summary>
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward);
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>The host presses for one frame; Engine.Frame clears them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool mouseDown;
        static KeyCode? key;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode k) => key == k;
        public static void Touch(float x, float y) { mousePosition = new Vector3(x, y); mouseDown = true; }
        public static void Press(KeyCode k) => key = k;
        internal static void Clear() { mouseDown = false; key = null; }
    }
}
