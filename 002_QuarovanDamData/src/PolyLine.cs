using System.Collections.Generic;
using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A line through points, in their order (as a head line along a dike).
    /// </summary>
    public class PolyLine<T> where T : GeometryPoint
    {
        public List<T> Points { get; } = new List<T>();
    }
}
