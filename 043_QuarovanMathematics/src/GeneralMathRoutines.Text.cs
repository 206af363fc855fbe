using System.Text.RegularExpressions;

namespace Quarovan.Mathematics
{
    public static partial class GeneralMathRoutines
    {
        /// <summary>
        /// The last run of digits in a name, such as "3" in "Head line 3", in value; true when the
        /// name holds one, false (value unchanged) when not.
        /// </summary>
        public static bool GetContainingValue(this string name, ref string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            var matches = Regex.Matches(name, "[0-9]+");
            if (matches.Count == 0)
            {
                return false;
            }
            value = matches[matches.Count - 1].Value;
            return true;
        }
    }
}
