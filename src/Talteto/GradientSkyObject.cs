using UnityEngine;

namespace Talteto
{
    /// <summary>
    /// Puts the gradient sky on this object's MeshFilter, and builds it again when the gradient's
    /// colour keys change.
    /// </summary>
    public class GradientSkyObject : GradientSkyCommon
    {
        private MeshFilter meshFilter;

        void Start()
        {
            meshFilter = GetComponent<MeshFilter>();
            meshFilter.mesh = CreateMesh();
            CreateMeshRenderer();
        }

        void Update()
        {
            var colorKeys = gradient.colorKeys;
            var cacheColorKeys = cacheGradient.colorKeys;
            bool changed = colorKeys.Length != cacheColorKeys.Length;
            for (int i = 0; i < colorKeys.Length && !changed; i++)
            {
                changed = !IsColorKeyApproxEqual(colorKeys[i], cacheColorKeys[i]);
            }
            if (changed)
            {
                meshFilter.mesh = CreateMesh();
            }
        }
    }
}
