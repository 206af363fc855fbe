using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Walks an object graph: runs every parameterless method marked [Validate] that returns validation
    /// results, and validates in turn the values (or list items) of every property marked [Validate],
    /// unless the owner says through <see cref="IValidateProperty"/> that a property should not be validated.
    /// Each object is validated once.
    /// </summary>
    public static class Validator
    {
        public static IValidationResult[] Validate(object source)
        {
            var results = new List<IValidationResult>();
            Validate(source, new HashSet<object>(), results);
            return results.ToArray();
        }

        private static void Validate(object source, HashSet<object> done, List<IValidationResult> results)
        {
            if (source == null || source is string || !done.Add(source))
            {
                return;
            }

            if (source is IEnumerable items)
            {
                foreach (object item in items.Cast<object>().ToArray())
                {
                    Validate(item, done, results);
                }
                return;
            }

            var type = source.GetType();
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.GetParameters().Length == 0 && method.IsDefined(typeof(ValidateAttribute), true) &&
                    typeof(IEnumerable<IValidationResult>).IsAssignableFrom(method.ReturnType) &&
                    method.Invoke(source, null) is IEnumerable<IValidationResult> found)
                {
                    results.AddRange(found.Where(r => r != null));
                }
            }

            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.IsDefined(typeof(ValidateAttribute), true) &&
                    !(source is IValidateProperty owner && !owner.ShouldValidate(property.Name)))
                {
                    Validate(property.GetValue(source, null), done, results);
                }
            }
        }
    }
}
