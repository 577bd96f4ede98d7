/*
 * Extension methods that overwrite one component of a Transform's local position, world Euler
 * angles or local scale and keep the other two. Each copies the Vector3, edits it and writes it
 * back, because the property returns a copy of the struct.
 */
using UnityEngine;

/// <summary>
/// Sets one component of a transform's position, rotation or scale.
/// </summary>
public static class DateSetting
{
    public static void SetLocalPositionX(this Transform t, float x)
    {
        Vector3 v = t.localPosition;
        v.x = x;
        t.localPosition = v;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        Vector3 v = t.localPosition;
        v.y = y;
        t.localPosition = v;
    }

    public static void SetEulerAnglesZ(this Transform t, float z)
    {
        Vector3 v = t.eulerAngles;
        v.z = z;
        t.eulerAngles = v;
    }

    public static void SetLocalScaleX(this Transform t, float x)
    {
        Vector3 v = t.localScale;
        v.x = x;
        t.localScale = v;
    }
}
