using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Collects the [UserColumnFilter]s on the properties of a type: the filters a table of that type
    /// offers, and per property the filters under which it is shown.
    /// </summary>
    public class UserColumnFilterAggregator
    {
        private readonly ILookup<string, string> propertyFilters;

        public UserColumnFilterAggregator(Type type)
        {
            propertyFilters = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                  .SelectMany(p => p.GetCustomAttributes(typeof(UserColumnFilterAttribute), true)
                                                    .Cast<UserColumnFilterAttribute>()
                                                    .SelectMany(a => a.Filters)
                                                    .Select(f => new { p.Name, Filter = f.ToString() }))
                                  .Distinct()
                                  .ToLookup(x => x.Name, x => x.Filter);
        }

        /// <summary>
        /// The filters used by any property, in the order they are first met.
        /// </summary>
        public IEnumerable<string> GetFilterSet()
        {
            return propertyFilters.SelectMany(g => g).Distinct().ToList();
        }

        public ILookup<string, string> GetPropertyFilterLookup()
        {
            return propertyFilters;
        }
    }
}
