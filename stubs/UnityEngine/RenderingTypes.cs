// Stand-in for Unity's UnityEngine.Rendering types that RenderSettings uses (AmbientMode,
// DefaultReflectionMode, SphericalHarmonicsL2): only what the game's scripts call.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine.Rendering;

public enum AmbientMode
{
    Skybox = 0,
    Trilight = 1,
    Flat = 3,
    Custom = 4,
}

public enum DefaultReflectionMode
{
    Skybox = 0,
    Custom = 1,
}

// Nine coefficients for each of red, green and blue, held by value.
public struct SphericalHarmonicsL2 : IEquatable<SphericalHarmonicsL2>
{
    [InlineArray(27)]
    struct Coefficients
    {
        float element;
    }

    Coefficients m_Coefficients;

    public float this[int rgb, int coefficient]
    {
        get => m_Coefficients[Index(rgb, coefficient)];
        set => m_Coefficients[Index(rgb, coefficient)] = value;
    }

    static int Index(int rgb, int coefficient)
    {
        if (rgb < 0 || rgb > 2 || coefficient < 0 || coefficient > 8)
            throw new IndexOutOfRangeException("Invalid index!");
        return rgb * 9 + coefficient;
    }

    public bool Equals(SphericalHarmonicsL2 other)
    {
        for (int i = 0; i < 27; i++)
        {
            if (m_Coefficients[i] != other.m_Coefficients[i])
                return false;
        }
        return true;
    }

    public static bool operator ==(SphericalHarmonicsL2 a, SphericalHarmonicsL2 b) => a.Equals(b);
    public static bool operator !=(SphericalHarmonicsL2 a, SphericalHarmonicsL2 b) => !a.Equals(b);
    public override bool Equals(object other) => other is SphericalHarmonicsL2 sh && Equals(sh);

    public override int GetHashCode()
    {
        HashCode hash = new HashCode();
        for (int i = 0; i < 27; i++)
            hash.Add(m_Coefficients[i]);
        return hash.ToHashCode();
    }
}
