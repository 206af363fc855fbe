/*
 * Holds the inputs for a stress calculation: water definition, surface, phreatic line,
 * reinforcements, loads, trees and earthquake. The constructor fills every reference member, so
 * none starts null.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    public class StressMomentsModel
    {
        public StressMomentsModel()
        {
            SurfaceLine = new GeometryPointString();
            PhreaticLine = new HeadLine();
            Geotextiles = new List<Geotextile>();
            Nails = new List<Nail>();
            LineLoads = new List<LineLoad>();
            UniformLoads = new List<UniformLoad>();
            TreeOnSlopes = new List<TreeOnSlope>();
            Earthquake = new Earthquake();
        }

        public WaterDefinitionOptions  WaterDefinition { get; set; }

        public double UnitWeightWater { get; set; } = 9.81;

		public GeometryPointString SurfaceLine { get; set; }

		public HeadLine PhreaticLine { get; set; }

		/// <summary>
		/// Get-only: callers cannot replace this list, only change the one made in the constructor.
		/// The same holds for the other list properties.
		/// </summary>
		public List<Geotextile> Geotextiles { get; }

		public List<Nail> Nails { get; }

		public List<LineLoad> LineLoads { get; }

		public List<UniformLoad> UniformLoads { get; }

		public List<TreeOnSlope> TreeOnSlopes { get; }

		public Earthquake Earthquake { get; set; }
    }
}
