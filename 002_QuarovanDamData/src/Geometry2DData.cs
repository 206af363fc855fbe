using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A point of a boundary of a 2D geometry (X horizontal, Z vertical).
    /// </summary>
    public class Geometry2DPoint
    {
        public double X { get; set; }

        public double Z { get; set; }
    }

    /// <summary>
    /// A boundary line of a 2D geometry: its points from left to right.
    /// </summary>
    public class Geometry2DBoundaryLine
    {
        public List<Geometry2DPoint> Points { get; } = new List<Geometry2DPoint>();
    }

    /// <summary>
    /// A layer of a 2D geometry: its soil and the boundary line on top of it.
    /// </summary>
    public class Geometry2DLayer
    {
        public string soilName;
        public Geometry2DBoundaryLine boundaryLine;
    }

    /// <summary>
    /// The layers of a 2D geometry, from its boundaries, in the order of the geometry.
    /// </summary>
    public class Geometry2DData
    {
        private readonly List<Geometry2DLayer> layers = new List<Geometry2DLayer>();

        public int LayerCount => layers.Count;

        public void AddLayer(Geometry2DLayer layer)
        {
            layers.Add(layer);
        }

        public Geometry2DLayer GetLayer(int index)
        {
            return layers[index];
        }
    }
}
