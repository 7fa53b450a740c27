// A stand-in for the Unity engine, which is not rebuilt: audio, meshes, gradients, UI and attributes as plain data.
// What a player would hear is logged; the example's `show` prints what they would see.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspectorAttribute : Attribute { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name + " at volume " + volume);
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
        public bool allowOcclusionWhenDynamic = true, receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public Rendering.LightProbeUsage lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public Vector2[] uv;
        public int[] triangles;
        public Color[] colors;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
    }

    /// <summary>Its keys are handed out and taken in as copies.</summary>
    public class Gradient
    {
        GradientColorKey[] color = new GradientColorKey[0];
        GradientAlphaKey[] alpha = new GradientAlphaKey[0];

        public GradientColorKey[] colorKeys { get => (GradientColorKey[])color.Clone(); set => color = (GradientColorKey[])value.Clone(); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])alpha.Clone(); set => alpha = (GradientAlphaKey[])value.Clone(); }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class Sprite : Object { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum LightProbeUsage { Off, BlendProbes }
    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
