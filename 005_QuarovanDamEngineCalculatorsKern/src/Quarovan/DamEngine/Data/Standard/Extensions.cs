using System.Linq;

namespace Quarovan.DamEngine.Data.Standard
{
    public static class Extensions
    {
        /// <summary>
        /// Whether the value is one of the given values.
        /// </summary>
        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }
    }
}
