using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines the geometry of the required for an Input System
    /// </summary>
    public class Geometry
    {        
        /// <summary>
        /// Minimal X coordinate of the geometry.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Maximal X coordinate of the geometry.
        /// </summary>
        public double Right { get; set; }

        /// <summary>
        /// Minimal Z coordinate of the geometry.
        /// </summary>
        public double Bottom { get; set; }

        /// <summary>
        /// A collection of  <see cref="Point2D"/> being the origin of the structure:
        /// 1 collection for every layer, 
        /// 1 collection with points where multiple layers intersect and all Points that define their Curves.
        /// </summary>
        public ICollection<Point2D> Points { get; set; } = new List<Point2D>();
        
        /// <summary>
        /// A collection of  <see cref="Curve"/> being the description of every polyline in the structure. 
        /// </summary>
        public ICollection<Curve> Curves { get; set; } = new List<Curve>();

        /// <summary>
        /// A collection of  <see cref="Loop"/> being the description of the closed polygons in the structure. 
        /// </summary>
        public ICollection<Loop> Loops { get; set; } = new List<Loop>();

        /// <summary>
        /// A collection of  <see cref="Surface"/> being the description of the surfaces (enclosed by loops) in the structure. 
        /// </summary>
        public ICollection<Surface> Surfaces { get; set; } = new List<Surface>();
    }
}
