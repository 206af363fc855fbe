using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    /// <summary>
    /// Knows the licence granted to the program and which licence an option requires. Without a
    /// granted licence only options that are always available are allowed.
    /// </summary>
    public static class LicenseManager
    {
        /// <summary>
        /// The licence granted; options up to this level are allowed.
        /// </summary>
        public static LicenseType License { get; set; } = LicenseType.Always;

        /// <summary>
        /// The licence an enum value requires (its LicenseAttribute); Always when it has none.
        /// </summary>
        public static LicenseType GetRequiredLicense(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (LicenseAttribute)Attribute.GetCustomAttribute(field, typeof(LicenseAttribute));
            return attribute != null ? attribute.License : LicenseType.Always;
        }

        public static bool IsAllowed(LicenseType requiredLicense)
        {
            if (requiredLicense == LicenseType.Always)
            {
                return true;
            }
            return requiredLicense != LicenseType.Never && License != LicenseType.Never && requiredLicense <= License;
        }

        /// <summary>
        /// The granted licence as passed on to the calculation tools.
        /// </summary>
        public static string GetLicenseText()
        {
            return License.ToString();
        }
    }
}
