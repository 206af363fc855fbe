/*
 * Converts uniform loads into an array of UniformLoadType, one per load in input order. Each entry
 * is keyed by an id from the ObjectRegistry and carries the load's name, pressure, distribution
 * angle and X start and end as given.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class UniformLoadCreator
    {
        public static UniformLoadType[] Create(IEnumerable<UniformLoad> uniformLoads, ObjectRegistry objectRegistry)
        {
            // The registry is checked before the loads, so a null registry throws even when there
            // are no loads to convert.
            if (objectRegistry == null)
            {
                throw new ArgumentNullException(nameof(objectRegistry));
            }

            return uniformLoads == null
                       ? null
                       : uniformLoads.Select(x => CreateUniformLoad(x, objectRegistry)).ToArray();
        }

        /// <summary>
        /// The key comes from registry.GetId on the load object itself, and every other field is a
        /// direct copy.
        /// </summary>
        private static UniformLoadType CreateUniformLoad(UniformLoad uniformLoad, ObjectRegistry registry)
        {
            return new UniformLoadType
            {
                Key = registry.GetId(uniformLoad),
                Name = uniformLoad.Name,
                DistributionAngle = uniformLoad.DistributionAngle,
                Pressure = uniformLoad.Pressure,
                XStart = uniformLoad.XStart,
                XEnd = uniformLoad.XEnd
            };
        }
    }
}
