// Stand-in for Unity's physics (Collider, BoxCollider, Physics.Raycast, RaycastHit, Rigidbody,
// ForceMode): only what the game's scripts call; there is no simulation.
using System;

namespace UnityEngine;

public class Collider : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }

    // Distance along the normalized direction to where the ray enters the collider.
    internal virtual bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
    {
        distance = 0f;
        return false;
    }
}

// A box of size around center, in the local space of its transform.
public class BoxCollider : Collider
{
    [SerializeField] Vector3 m_Center = Vector3.zero;
    [SerializeField] Vector3 m_Size = Vector3.one;

    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 size { get => m_Size; set => m_Size = value; }

    internal override bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
    {
        distance = 0f;
        Transform t = transform;
        Vector3 scale = t.lossyScale;
        if (scale.x == 0f || scale.y == 0f || scale.z == 0f)
            return false;
        // The ray in local space keeps its parameter: a local unit of t is a world unit along direction.
        Vector3 o = t.InverseTransformPoint(origin) - m_Center;
        Vector3 d = t.InverseTransformPoint(origin + direction) - t.InverseTransformPoint(origin);
        double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
        foreach ((double oa, double da, double size) in new[] { (o.x, d.x, m_Size.x), (o.y, d.y, m_Size.y), (o.z, d.z, m_Size.z) })
        {
            double h = Math.Abs(size) * 0.5, t1 = (-h - oa) / da, t2 = (h - oa) / da;
            if (Math.Abs(da) < 1e-12 && Math.Abs(oa) > h)
                return false;
            if (Math.Abs(da) >= 1e-12)
                (enter, exit) = (Math.Max(enter, Math.Min(t1, t2)), Math.Min(exit, Math.Max(t1, t2)));
        }
        // A ray starting inside the box doesn't hit it, as in Unity.
        if (enter > exit || enter < 0 || enter > maxDistance)
            return false;
        distance = (float)enter;
        return true;
    }
}

public struct RaycastHit
{
    internal Collider m_Collider;

    public Vector3 point { get; set; }
    public float distance { get; set; }
    public Collider collider => m_Collider;
    public Transform transform => m_Collider != null ? m_Collider.transform : null;
}

public static class Physics
{
    public const int DefaultRaycastLayers = ~(1 << 2);

    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

    // The nearest hit among enabled colliders on active objects whose layer is in layerMask.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default;
        Vector3 dir = direction.normalized;
        if (dir == Vector3.zero)
            return false;
        float best = float.PositiveInfinity;
        foreach (Component c in Host.components.ToArray())
        {
            if (c is Collider collider && collider.enabled && !c.m_Destroyed && (layerMask & (1 << c.m_GameObject.layer)) != 0
                && c.m_GameObject.activeInHierarchy && collider.Cast(origin, dir, maxDistance, out float distance) && distance < best)
            {
                best = distance;
                hitInfo = new RaycastHit { m_Collider = collider, point = origin + dir * distance, distance = distance };
            }
        }
        return hitInfo.m_Collider is not null;
    }
}

public enum ForceMode
{
    Force = 0,
    Impulse = 1,
    VelocityChange = 2,
    Acceleration = 5,
}

// Keeps a velocity; forces change it, nothing integrates it.
public class Rigidbody : Component
{
    [SerializeField] float m_Mass = 1f;
    [SerializeField] Vector3 m_Velocity;

    public float mass { get => m_Mass; set => m_Mass = value; }
    public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }

    public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);

    public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
    {
        switch (mode)
        {
            case ForceMode.Force:
                m_Velocity += force / m_Mass * Time.deltaTime;
                break;
            case ForceMode.Acceleration:
                m_Velocity += force * Time.deltaTime;
                break;
            case ForceMode.Impulse:
                m_Velocity += force / m_Mass;
                break;
            default:
                m_Velocity += force;
                break;
        }
    }
}
