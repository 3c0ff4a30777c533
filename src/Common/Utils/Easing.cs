/*
 * Blends between two values along a normalized time, with quadratic ease-in, ease-out and in-out
 * curves.
 */
namespace Common.Utils
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
    }

    public static class Easing
    {
        /// <summary>
        /// From "from" at t = 0 to "to" at t = 1, shaped by the ease type.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t)
        {
            // Linear leaves t unchanged, and t is not clamped. For InOutQuad, t 0.25 gives 0.125,
            // and t 0.75 gives -1 + 2.5 × 0.75 = 0.875.
            switch (type)
            {
                case EaseType.EaseInQuad:
                    t = t * t;
                    break;
                case EaseType.EaseOutQuad:
                    t = t * (2f - t);
                    break;
                case EaseType.EaseInOutQuad:
                    t = t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                    break;
            }
            return from + (to - from) * t;
        }
    }
}
