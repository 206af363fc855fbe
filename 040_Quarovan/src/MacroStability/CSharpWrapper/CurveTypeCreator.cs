/*
 * Converts a geometry curve into the kernel's XML curve type, storing its two end points and the
 * curve itself as registry ids.
 */
using System;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class CurveTypeCreator
    {
        public static CurveType Create(Curve curve, ObjectRegistry registry)
        {
            // The curve is checked before the registry, so a null curve returns null even when the
            // registry is null.
            if (curve == null)
            {
                return null;
            }

            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // Initializers run from top to bottom, so on a fresh registry EndPoint gets id 0,
            // HeadPoint 1 and the curve itself 2; points that were already registered keep their
            // earlier ids.
            return new CurveType
            {
                EndPoint = registry.GetId(curve.EndPoint),
                HeadPoint = registry.GetId(curve.HeadPoint),
                Key = registry.GetId(curve)
            };
        }
    }
}
