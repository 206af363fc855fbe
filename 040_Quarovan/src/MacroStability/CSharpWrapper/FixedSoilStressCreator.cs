/*
 * Converts fixed soil stresses into kernel XML entries, each holding the registry id of its soil
 * and its POP value copied unchanged.
 */
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class FixedSoilStressCreator
    {
        public static FixedSoilStressType[] Create(IEnumerable<FixedSoilStress> fixedSoilStresses, ObjectRegistry objectRegistry)
        {
            // The registry is required even when the collection is null.
            if (objectRegistry == null)
            {
                throw new System.ArgumentNullException(nameof(objectRegistry));
            }

            if (fixedSoilStresses == null)
            {
                // A null collection gives null, not an empty array.
                return null;
            }
            return fixedSoilStresses.Select(fss => CreateFixedSoilStressType(fss, objectRegistry)).ToArray();
        }

        private static FixedSoilStressType CreateFixedSoilStressType(FixedSoilStress fixedSoilStress, ObjectRegistry objectRegistry)
        {
            // Each element must be non-null because its Soil is read directly. The soil id is
            // taken from the shared registry, so it matches the id that soil has elsewhere in the
            // model.
            return new FixedSoilStressType
            {
                Soil = objectRegistry.GetId(fixedSoilStress.Soil),
                POP = fixedSoilStress.POP,
            };
        }
    }
}
