/*
 * Marks a method, property or field with a single LicenseType, fixed at construction and exposed
 * read-only through License; at most one is allowed per member.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class LicenseAttribute : Attribute
    {
        private readonly LicenseType license;

        public LicenseAttribute(LicenseType license)
        {
            this.license = license;
        }

        public LicenseType License
        {
            get { return license; }
        }
    }
}
