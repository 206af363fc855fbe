using System;
using System.Linq;

namespace Quarovan.Dam.Data.Version
{
    /// <summary>
    /// Compares version texts such as "26.1.0.123" part by part as numbers; a missing part
    /// counts as 0 and a part's non-digit tail is ignored ("7.9b" is 7.9).
    /// </summary>
    public static class VersionComparer
    {
        public static bool IsVersionGreaterOrEqual(string version, string requiredVersion)
        {
            return Compare(version, requiredVersion) >= 0;
        }

        public static int Compare(string version, string otherVersion)
        {
            var parts = Parse(version);
            var otherParts = Parse(otherVersion);
            for (int i = 0; i < Math.Max(parts.Length, otherParts.Length); i++)
            {
                var part = i < parts.Length ? parts[i] : 0;
                var otherPart = i < otherParts.Length ? otherParts[i] : 0;
                if (part != otherPart)
                {
                    return part.CompareTo(otherPart);
                }
            }
            return 0;
        }

        private static long[] Parse(string version)
        {
            return (version ?? "").Trim().Split('.').Select(p =>
            {
                var digits = new string(p.Trim().TakeWhile(char.IsDigit).ToArray());
                return digits.Length == 0 ? 0 : long.Parse(digits);
            }).ToArray();
        }
    }
}
