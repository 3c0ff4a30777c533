// Stand-in for Unity's camera, rendering settings, assets and audio (Camera, Renderer, ParticleSystem,
// Canvas, RenderSettings, Material, Cubemap, Sprite, AudioClip, AnimationEvent, AudioSource, AudioListener):
// only what the game's scripts call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine;

// A perspective camera filling the screen.
public class Camera : Behaviour
{
    [SerializeField] float m_FieldOfView = 60f;

    // The first enabled camera tagged "MainCamera" on an active object.
    public static Camera main
    {
        get
        {
            foreach (Component c in Host.components)
            {
                if (c is Camera camera && camera.isActiveAndEnabled && camera.m_GameObject.tag == "MainCamera")
                    return camera;
            }
            return null;
        }
    }

    // Vertical, in degrees.
    public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
    public float aspect => Screen.width / (float)Screen.height;

    float TanHalfFov => (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

    // Pixels from the bottom left; z is the depth along the camera's forward.
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Transform t = transform;
        Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
        float tan = TanHalfFov;
        float nx = p.x / (p.z * tan * aspect);
        float ny = p.y / (p.z * tan);
        return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
    }

    // From the camera's position through that pixel.
    public Ray ScreenPointToRay(Vector3 position)
    {
        Transform t = transform;
        float tan = TanHalfFov;
        float nx = position.x / Screen.width * 2f - 1f;
        float ny = position.y / Screen.height * 2f - 1f;
        Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
        return new Ray(t.position, t.rotation * local);
    }
}

public class Renderer : Component
{
    [SerializeField] Bounds m_Bounds;
    [SerializeField] bool m_BoundsSet;

    // World-space bounds: what was set, else an empty box at the object's position.
    public Bounds bounds
    {
        get => m_BoundsSet ? m_Bounds : new Bounds(transform.position, Vector3.zero);
        set
        {
            m_Bounds = value;
            m_BoundsSet = true;
        }
    }
}

public class ParticleSystem : Component
{
    [SerializeField] float m_ShapeRadius = 1f;

    // As in Unity, a module is a struct that reads and writes its particle system.
    public ShapeModule shape => new ShapeModule(this);

    public struct ShapeModule
    {
        readonly ParticleSystem m_ParticleSystem;

        internal ShapeModule(ParticleSystem particleSystem)
        {
            m_ParticleSystem = particleSystem;
        }

        public float radius
        {
            get => m_ParticleSystem.m_ShapeRadius;
            set => m_ParticleSystem.m_ShapeRadius = value;
        }
    }
}

public enum FogMode
{
    Linear = 1,
    Exponential = 2,
    ExponentialSquared = 3,
}

public class Canvas : Behaviour
{
}

public class Material : Object
{
}

public class Cubemap : Object
{
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
}

public class AnimationEvent
{
    public Object objectReferenceParameter { get; set; }
}

public static class RenderSettings
{
    public static Color ambientEquatorColor { get; set; }
    public static Color ambientGroundColor { get; set; }
    public static float ambientIntensity { get; set; }
    public static Color ambientLight { get; set; }
    public static AmbientMode ambientMode { get; set; }
    public static SphericalHarmonicsL2 ambientProbe { get; set; }
    public static Color ambientSkyColor { get; set; }
    public static Cubemap customReflection { get; set; }
    public static DefaultReflectionMode defaultReflectionMode { get; set; }
    public static int defaultReflectionResolution { get; set; }
    public static float flareFadeSpeed { get; set; }
    public static float flareStrength { get; set; }
    public static bool fog { get; set; }
    public static Color fogColor { get; set; }
    public static float fogDensity { get; set; }
    public static float fogEndDistance { get; set; }
    public static FogMode fogMode { get; set; }
    public static float fogStartDistance { get; set; }
    public static float haloStrength { get; set; }
    public static int reflectionBounces { get; set; }
    public static float reflectionIntensity { get; set; }
    public static Material skybox { get; set; }

    static RenderSettings()
    {
        Reset();
    }

    // A new scene's lighting settings.
    internal static void Reset()
    {
        ambientEquatorColor = new Color(0.114f, 0.125f, 0.133f, 1f);
        ambientGroundColor = new Color(0.047f, 0.043f, 0.035f, 1f);
        ambientIntensity = 1f;
        ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
        ambientMode = AmbientMode.Skybox;
        ambientProbe = default;
        ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
        customReflection = null;
        defaultReflectionMode = DefaultReflectionMode.Skybox;
        defaultReflectionResolution = 128;
        flareFadeSpeed = 3f;
        flareStrength = 1f;
        fog = false;
        fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        fogDensity = 0.01f;
        fogEndDistance = 300f;
        fogMode = FogMode.ExponentialSquared;
        fogStartDistance = 0f;
        haloStrength = 0.5f;
        reflectionBounces = 1;
        reflectionIntensity = 1f;
        skybox = null;
    }
}

public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    bool playing;

    // Test hook, not a Unity API: there is no audio device, so PlayClipAtPoint records what it played and where.
    public static readonly List<AudioClip> playedClips = new List<AudioClip>();
    public static readonly List<Vector3> playedPositions = new List<Vector3>();

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public bool isPlaying => playing && isActiveAndEnabled;

    public void Play()
    {
        if (!isActiveAndEnabled)
        {
            Debug.LogWarning("Can not play a disabled audio source");
            return;
        }
        playing = m_Clip != null;
    }

    public void Stop() => playing = false;

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        if (clip != null)
        {
            playedClips.Add(clip);
            playedPositions.Add(position);
        }
    }
}

public class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
}
