// Stand-in for Unity's Transform: position, rotation and scale relative to the parent, and the
// hierarchy of children; only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new List<Transform>();
    internal Vector3 m_LocalPosition = Vector3.zero;
    internal Quaternion m_LocalRotation = Quaternion.identity;
    internal Vector3 m_LocalScale = Vector3.one;

    internal Transform()
    {
    }

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public int childCount => m_Children.Count;
    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    /// <summary>
    /// Multiplies the parents' scales axis by axis and ignores their rotations. Under a rotated,
    /// non-uniformly scaled parent, this stub can therefore give a different value from Unity,
    /// which derives lossyScale from the world matrix.
    /// </summary>
    public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 position
    {
        get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
        set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    /// <summary>
    /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity throws
    /// a UnityException for a child out of bounds.
    /// </summary>
    public Transform GetChild(int index) => m_Children[index];

    // A direct child by name, active or not.
    public Transform FindChild(string name) => m_Children.Find(c => c.m_GameObject.m_Name == name);

    public void SetParent(Transform p) => SetParent(p, true);

    // Moving under an active or inactive parent wakes, enables or disables the hierarchy as in Unity.
    public void SetParent(Transform p, bool worldPositionStays)
    {
        p?.ThrowIfDestroyed();
        for (Transform a = p; a is not null; a = a.m_Parent)
            if (ReferenceEquals(a, this))
            {
                Debug.LogError("SetParent: a transform can't be the child of itself or of its descendants.");
                return;
            }
        if (ReferenceEquals(p, m_Parent))
            return;
        bool wasActive = m_GameObject.activeInHierarchy;
        (Vector3 worldPosition, Quaternion worldRotation, Vector3 worldScale) = (position, rotation, lossyScale);
        m_Parent?.m_Children.Remove(this);
        m_Parent = p;
        p?.m_Children.Add(this);
        if (worldPositionStays)
        {
            position = worldPosition;
            rotation = worldRotation;
            m_LocalScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
        }
        Host.ActiveChanged(m_GameObject, wasActive);
    }

    static Vector3 Divide(Vector3 a, Vector3 b)
    {
        return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
    }

    public Vector3 TransformPoint(Vector3 position)
    {
        Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
        return m_Parent is null ? p : m_Parent.TransformPoint(p);
    }

    public Vector3 InverseTransformPoint(Vector3 position)
    {
        Vector3 p = m_Parent is null ? position : m_Parent.InverseTransformPoint(position);
        return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
    }

    public Vector3 TransformVector(Vector3 vector)
    {
        Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, vector);
        return m_Parent is null ? v : m_Parent.TransformVector(v);
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    // Rotates about the object's own axes.
    public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
}
