/*
 * Small helpers on Transform and GameObject for setting world height, finding a named descendant
 * and making a placed copy of a prefab.
 */
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Works on the world position; x and z stay as they were.
    /// </summary>
    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
    }

    /// <summary>
    /// Depth first through every descendant, active or not; null when none has that name.
    /// </summary>
    public static Transform FindChildRecursively(this Transform transform, string name)
    {
        // Each child's whole subtree is searched before its next sibling, so a deep match under
        // the first child wins over a direct second child.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == name) return child;
            Transform found = child.FindChildRecursively(name);
            if (found != null) return found;
        }
        return null;
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(prefab, position, rotation);
    }
}
