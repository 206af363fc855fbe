/*
 * Turns a sequence of input line loads into a LineLoadType array, copying the name, centre
 * coordinates, force, distribution angle and direction angle. A null sequence gives null and an
 * empty one an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class LineLoadCreator
    {
        public static LineLoadType[] Create(IEnumerable<Input.LineLoad> lineLoads)
        {
            if (lineLoads == null)
            {
                return null;
            }
            
            return lineLoads.Select(CreateLineLoad).ToArray();
        }

        /// <summary>
        /// Each element is dereferenced directly, so none may be null.
        /// </summary>
        private static LineLoadType CreateLineLoad(Input.LineLoad lineLoad)
        {
            return new LineLoadType
            {
                Name = lineLoad.Name,
                DistributionAngle = lineLoad.DistributionAngle,
                YCentre = lineLoad.YCentre,
                DirectionAngle = lineLoad.DirectionAngle,
                XCentre = lineLoad.XCentre,
                Force = lineLoad.Force
            };
        }
    }
}
