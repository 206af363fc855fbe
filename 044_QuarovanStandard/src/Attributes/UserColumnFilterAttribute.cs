using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The column filters (chosen by the user above a table) under which this property's column is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UserColumnFilterAttribute : Attribute
    {
        public UserColumnFilterAttribute(params UserColumnFilters[] filters)
        {
            Filters = filters;
        }

        public UserColumnFilters[] Filters { get; }
    }
}
