/*
 * Converts a wrapper yield stress field into its XML input form. It maps the interpolation type
 * and converts each yield stress line with the same ObjectRegistry, which the lines pass on to
 * their stress points.
 */
using System;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class YieldStressFieldCreator
    {
        public static Io.XmlInput.YieldStressField Create(Input.YieldStressField yieldStressField, ObjectRegistry objectRegistry)
        {
            // A null registry throws before the null-field check, so it is rejected even when
            // there is nothing to convert.
            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            if (yieldStressField == null)
            {
                return null;
            }

            return new Io.XmlInput.YieldStressField
            {
                InterpolationType = StressValueTypeCreator.Create(yieldStressField.InterpolationType),
                YieldStressLines = yieldStressField.YieldStressLines?
                                                   .Select(x => YieldStressLineTypeCreator.Create(x, objectRegistry))
                                                   .ToArray()
            };
        }
    }
}
