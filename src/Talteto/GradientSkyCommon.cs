/*
 * Provides the shared base for gradient sky backgrounds. It builds a one-unit-square,
 * vertex-colored mesh whose rows follow the gradient's color keys and supplies a default gradient
 * when none is set. It also compares color keys within a tolerance and sets up the MeshRenderer
 * with shadows and probes off. CreateMesh records the keys it was built from in cacheGradient.
 */
using UnityEngine;

namespace Talteto
{
    public class GradientSkyCommon : MonoBehaviour
    {
        public Gradient gradient;
        [HideInInspector]
        public Gradient cacheGradient;

        protected virtual Mesh CreateMesh()
        {
            if (gradient == null)
            {
                CreateDefaultGradient();
            }

            float width = 1f;
            float height = 1f;
            Mesh mesh = new Mesh();

            // Places two vertices per color key, one at each side, at height time minus 0.5. The
            // default three keys at times 0, 0.5 and 1 give six vertices on rows -0.5, 0 and 0.5.
            // Vertex colors take only the key colors; the alpha keys are not used.
            int n = gradient.colorKeys.Length * 2;
            Vector3[] vertices = new Vector3[n];
            Vector3[] normals = new Vector3[n];
            Vector2[] uv = new Vector2[n];
            Color[] colors = new Color[n];

            for (int i = 0; i < gradient.colorKeys.Length; i++)
            {
                vertices[i * 2] = new Vector3(-width / 2, gradient.colorKeys[i].time - height / 2, 0);
                vertices[i * 2 + 1] = new Vector3(width / 2, gradient.colorKeys[i].time - height / 2, 0);
                normals[i * 2] = -Vector3.forward;
                normals[i * 2 + 1] = -Vector3.forward;
                uv[i * 2] = new Vector3(0, gradient.colorKeys[i].time);
                uv[i * 2 + 1] = new Vector3(1, gradient.colorKeys[i].time);
                colors[i * 2] = gradient.colorKeys[i].color;
                colors[i * 2 + 1] = gradient.colorKeys[i].color;
            }
            mesh.vertices = vertices;

            int[] tris = new int[gradient.colorKeys.Length * 6];
            // Each pair of neighboring rows becomes two triangles; for i 0 these are 0,2,1 and
            // 2,3,1, wound to face the -forward normals.
            for (int i = 0; i < gradient.colorKeys.Length - 1; i++)
            {
                tris[i * 6] = i * 2;
                tris[i * 6 + 1] = i * 2 + 2;
                tris[i * 6 + 2] = i * 2 + 1;

                tris[i * 6 + 3] = i * 2 + 2;
                tris[i * 6 + 4] = i * 2 + 3;
                tris[i * 6 + 5] = i * 2 + 1;
            }
            mesh.triangles = tris;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.colors = colors;


            // Copies the keys into a separate Gradient, so later edits to gradient do not change
            // the record of what this mesh was built from.
            cacheGradient = new Gradient();
            cacheGradient.SetKeys(gradient.colorKeys, gradient.alphaKeys);

            return mesh;
        }

        protected virtual void CreateDefaultGradient()
        {
            gradient = new Gradient();
            GradientColorKey[] colorKeys = new GradientColorKey[3];
            colorKeys[0].color = new Color(0.81640625f, 0.8984375f, 0.96484375f);
            colorKeys[0].time = 0f;
            colorKeys[1].color = new Color(0.36328125f, 0.703125f, 0.98828125f);
            colorKeys[1].time = 0.5f;
            colorKeys[2].color = new Color(0.0078125f, 0.0078125f, 0.2421875f);
            colorKeys[2].time = 1f;

            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
            alphaKeys[0].alpha = 1f;
            alphaKeys[0].time = 0f;
            alphaKeys[1].alpha = 1f;
            alphaKeys[1].time = 1f;

            gradient.SetKeys(colorKeys, alphaKeys);
        }

        protected virtual bool IsColorKeyApproxEqual(GradientColorKey _colorKey1, GradientColorKey _colorKey2)
        {
            // Times and RGB channels must each differ by at most 0.01: 0.50 and 0.505 match, while
            // 0.50 and 0.52 do not. Color alpha is not compared.
            var _tolerance = 0.01f;
            if (Mathf.Abs(_colorKey1.time - _colorKey2.time) > _tolerance) return false;
            if (Mathf.Abs(_colorKey1.color.r - _colorKey2.color.r) > _tolerance) return false;
            if (Mathf.Abs(_colorKey1.color.g - _colorKey2.color.g) > _tolerance) return false;
            if (Mathf.Abs(_colorKey1.color.b - _colorKey2.color.b) > _tolerance) return false;

            return true;
        }

        protected virtual void CreateMeshRenderer(Transform _transform = null)
        {
            if (_transform == null) _transform = transform;
            // Expects a MeshRenderer already on the transform; it is only configured here, not
            // added.
            var _meshRenderer = _transform.GetComponent<MeshRenderer>();
            _meshRenderer.allowOcclusionWhenDynamic = false;
            _meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            _meshRenderer.receiveShadows = false;
            _meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            _meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }

    }
}
