/*
 * Copies the active scene's ambient, fog, flare, halo, reflection and skybox settings from Unity's
 * static RenderSettings into a plain object, and writes them back on request. Call
 * LoadFromActiveScene while the source scene is active, then SaveToActiveScene once the target
 * scene is active. The snapshot holds no scene reference, so it survives the switch. Both methods
 * handle the same twenty-two properties, so a new setting must be added to the property list and
 * to both methods.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// A freshly constructed instance holds default values (zeroed colors and intensities, null skybox
/// and reflection cubemap, fog off). Saving it without loading first writes those defaults into the
/// scene.
/// </summary>
public class CopyPastableRenderSettings
{
    public Color ambientEquatorColor { get; set; }

    public Color ambientGroundColor { get; set; }

    public float ambientIntensity { get; set; }

    public Color ambientLight { get; set; }

    public AmbientMode ambientMode { get; set; }

    /// <summary>
    /// SphericalHarmonicsL2 is a struct, so this keeps its own copy of the probe coefficients, and
    /// later changes to the scene's probe do not reach it.
    /// </summary>
    public SphericalHarmonicsL2 ambientProbe { get; set; }

    public Color ambientSkyColor { get; set; }

    /// <summary>
    /// Cubemap and Material are reference types, so the snapshot shares the same asset objects with
    /// the scene instead of duplicating them. Editing that skybox material changes what both see.
    /// </summary>
    public Cubemap customReflection { get; set; }

    public DefaultReflectionMode defaultReflectionMode { get; set; }

    public int defaultReflectionResolution { get; set; }

    public float flareFadeSpeed { get; set; }

    public float flareStrength { get; set; }

    public bool fog { get; set; }

    public Color fogColor { get; set; }

    public float fogDensity { get; set; }

    public float fogEndDistance { get; set; }

    public FogMode fogMode { get; set; }

    public float fogStartDistance { get; set; }

    public float haloStrength { get; set; }

    public int reflectionBounces { get; set; }

    public float reflectionIntensity { get; set; }

    public Material skybox { get; set; }

    public static CopyPastableRenderSettings LoadFromActiveScene()
    {
        var copyPastableRenderSettings = new CopyPastableRenderSettings();

        copyPastableRenderSettings.ambientEquatorColor = RenderSettings.ambientEquatorColor;
        copyPastableRenderSettings.ambientGroundColor = RenderSettings.ambientGroundColor;
        copyPastableRenderSettings.ambientIntensity = RenderSettings.ambientIntensity;
        copyPastableRenderSettings.ambientLight = RenderSettings.ambientLight;
        copyPastableRenderSettings.ambientMode = RenderSettings.ambientMode;
        copyPastableRenderSettings.ambientProbe = RenderSettings.ambientProbe;
        copyPastableRenderSettings.ambientSkyColor = RenderSettings.ambientSkyColor;
        copyPastableRenderSettings.customReflection = RenderSettings.customReflection;
        copyPastableRenderSettings.defaultReflectionMode = RenderSettings.defaultReflectionMode;
        copyPastableRenderSettings.defaultReflectionResolution = RenderSettings.defaultReflectionResolution;
        copyPastableRenderSettings.flareFadeSpeed = RenderSettings.flareFadeSpeed;
        copyPastableRenderSettings.flareStrength = RenderSettings.flareStrength;
        copyPastableRenderSettings.fog = RenderSettings.fog;
        copyPastableRenderSettings.fogColor = RenderSettings.fogColor;
        copyPastableRenderSettings.fogDensity = RenderSettings.fogDensity;
        copyPastableRenderSettings.fogEndDistance = RenderSettings.fogEndDistance;
        copyPastableRenderSettings.fogMode = RenderSettings.fogMode;
        copyPastableRenderSettings.fogStartDistance = RenderSettings.fogStartDistance;
        copyPastableRenderSettings.haloStrength = RenderSettings.haloStrength;
        copyPastableRenderSettings.reflectionBounces = RenderSettings.reflectionBounces;
        copyPastableRenderSettings.reflectionIntensity = RenderSettings.reflectionIntensity;
        copyPastableRenderSettings.skybox = RenderSettings.skybox;

        return copyPastableRenderSettings;
    }

    /// <summary>
    /// Overwrites these RenderSettings properties on whichever scene is active at call time, with
    /// no check that the snapshot was ever loaded.
    /// </summary>
    public void SaveToActiveScene()
    {
        RenderSettings.ambientEquatorColor = ambientEquatorColor;
        RenderSettings.ambientGroundColor = ambientGroundColor;
        RenderSettings.ambientIntensity = ambientIntensity;
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.ambientMode = ambientMode;
        RenderSettings.ambientProbe = ambientProbe;
        RenderSettings.ambientSkyColor = ambientSkyColor;
        RenderSettings.customReflection = customReflection;
        RenderSettings.defaultReflectionMode = defaultReflectionMode;
        RenderSettings.defaultReflectionResolution = defaultReflectionResolution;
        RenderSettings.flareFadeSpeed = flareFadeSpeed;
        RenderSettings.flareStrength = flareStrength;
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.haloStrength = haloStrength;
        RenderSettings.reflectionBounces = reflectionBounces;
        RenderSettings.reflectionIntensity = reflectionIntensity;
        RenderSettings.skybox = skybox;
    }
}
