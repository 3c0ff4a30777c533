using UnityEngine;

public static class PhysicsUtils
{
    /// <summary>
    /// The first point straight below pos, or pos itself when nothing is there.
    /// </summary>
    public static Vector3 FindGroundAtPos(Vector3 pos)
    {
        RaycastHit hit;
        if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity))
        {
            return hit.point;
        }
        return pos;
    }
}
