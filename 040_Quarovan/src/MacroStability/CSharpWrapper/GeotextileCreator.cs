/*
 * Maps a sequence of input geotextiles to a GeotextileType array. Begin and end points are
 * converted by Point2DCreator, and the tensile strength and reduction-zone length are copied. A
 * null sequence gives null; an empty one gives an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class GeotextileCreator
    {
        public static GeotextileType[] Create(IEnumerable<Input.Geotextile> geotextiles)
        {
            if (geotextiles == null)
            {
                return null;
            }
            
            return geotextiles.Select(CreateGeotextile).ToArray();
        }

        /// <summary>
        /// The geotextile is dereferenced directly, so every element must be non-null.
        /// </summary>
        private static GeotextileType CreateGeotextile(Input.Geotextile geotextile)
        {
            return new GeotextileType
            {
                BeginPoint = Point2DCreator.Create(geotextile.BeginPoint),
                EndPoint = Point2DCreator.Create(geotextile.EndPoint),
                EffectiveTensileStrength = geotextile.EffectiveTensileStrength,
                LengthOfReductionZone = geotextile.LengthOfReductionZone
            };
        }
    }
}
