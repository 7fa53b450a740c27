/*
 * Checks the mesh GradientSkyObject builds on the Sky object: six vertices whose colours come in
 * pairs from the gradient's colour keys, and a renderer with occlusion, shadows and probes all
 * off. The mesh is rebuilt only when a key colour moves by more than a hundredth, as the second
 * test shows by keeping the same mesh after a change of 0.009.
 */
using Talteto;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class SkyTests : Play
{
    [Fact]
    public void TheStartedSkyHasTheDefaultGradientsMesh()
    {
        Start("RGRG");
        Assert.Equal("6 vertices, colours 0.82 0.9 0.96, 0.82 0.9 0.96, 0.36 0.7 0.99, 0.36 0.7 0.99, 0.01 0.01 0.24, 0.01 0.01 0.24", Show("sky"));
        var renderer = GameObject.Find("Sky").GetComponent<MeshRenderer>();
        Assert.Equal((false, ShadowCastingMode.Off, false, LightProbeUsage.Off, ReflectionProbeUsage.Off),
            (renderer.allowOcclusionWhenDynamic, renderer.shadowCastingMode, renderer.receiveShadows, renderer.lightProbeUsage, renderer.reflectionProbeUsage));
    }

    [Fact]
    public void AChangedColourKeyRebuildsTheMeshButOneWithinAHundredthDoesNot()
    {
        Start("RGRG");
        var sky = GameObject.Find("Sky");
        var gradient = sky.GetComponent<GradientSkyObject>().gradient;
        var mesh = sky.GetComponent<MeshFilter>().mesh;
        var keys = gradient.colorKeys;
        // Adding 0.009 to the red channel stays within a hundredth, so after a frame the same mesh
        // object must still be in place.
        keys[1].color = new Color(keys[1].color.r + 0.009f, keys[1].color.g, keys[1].color.b);
        gradient.colorKeys = keys;
        Run("wait 0.02");
        Assert.Same(mesh, sky.GetComponent<MeshFilter>().mesh);
        // Setting key 1 to pure red changes only the middle pair of vertex colours.
        keys[1].color = new Color(1, 0, 0);
        gradient.colorKeys = keys;
        Run("wait 0.02");
        Assert.Equal("6 vertices, colours 0.82 0.9 0.96, 0.82 0.9 0.96, 1 0 0, 1 0 0, 0.01 0.01 0.24, 0.01 0.01 0.24", Show("sky"));
    }
}
