/*
 * Converts a loop into a LoopType whose Key is its registry id. Its curves are listed only as
 * registry ids, not as nested curve data.
 */
using System;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class LoopTypeCreator
    {
        public static LoopType Create(Input.Loop loop, ObjectRegistry registry)
        {
            if (loop == null)
            {
                return null;
            }
            
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            return new LoopType
            {
                Key = registry.GetId(loop),
                Curves = loop.Curves?.Select(c => new LoopTypeCurve
                {
                    Curve = registry.GetId(c)
                }).ToArray()
            };
        }
    }
}
