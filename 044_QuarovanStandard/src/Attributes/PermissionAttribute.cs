using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Id of the permission (see Permissions) a member needs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = true)]
    public class PermissionAttribute : Attribute
    {
        public PermissionAttribute(string permission)
        {
            Permission = permission;
        }

        public string Permission { get; }
    }
}
