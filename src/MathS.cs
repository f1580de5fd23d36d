using UnityEngine;

public static class MathS
{
    /// <summary>
    /// Lerp without a clamp: t outside 0..1 goes past a or b.
    /// </summary>
    public static float LerpUnclamped(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    public static Vector3 Vector3LerpUnclamped(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(LerpUnclamped(a.x, b.x, t), LerpUnclamped(a.y, b.y, t), LerpUnclamped(a.z, b.z, t));
    }
}
