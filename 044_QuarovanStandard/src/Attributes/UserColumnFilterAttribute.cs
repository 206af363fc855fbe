using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The user column filters under which a property shows as a grid column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class UserColumnFilterAttribute : Attribute
    {
        public UserColumnFilterAttribute(params UserColumnFilters[] filters)
        {
            Filters = filters;
        }

        public UserColumnFilters[] Filters { get; }
    }
}
