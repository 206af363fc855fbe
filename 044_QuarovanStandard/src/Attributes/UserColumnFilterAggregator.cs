using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Collects the <see cref="UserColumnFilterAttribute"/>s on the public properties of a type.
    /// </summary>
    public class UserColumnFilterAggregator
    {
        private readonly List<KeyValuePair<string, string>> propertyFilters;

        public UserColumnFilterAggregator(Type type)
        {
            propertyFilters = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                  .SelectMany(p => p.GetCustomAttributes(typeof(UserColumnFilterAttribute), true)
                                                    .Cast<UserColumnFilterAttribute>()
                                                    .SelectMany(a => a.Filters)
                                                    .Select(f => new KeyValuePair<string, string>(p.Name, f.ToString())))
                                  .ToList();
        }

        /// <summary>
        /// The distinct filter names used on the type, in the order first met.
        /// </summary>
        public IEnumerable<string> GetFilterSet()
        {
            return propertyFilters.Select(pf => pf.Value).Distinct().ToList();
        }

        /// <summary>
        /// The filter names per property name.
        /// </summary>
        public ILookup<string, string> GetPropertyFilterLookup()
        {
            return propertyFilters.ToLookup(pf => pf.Key, pf => pf.Value);
        }
    }
}
