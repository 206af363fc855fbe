using System.Collections.Generic;
using System.Linq;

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

        /// <summary>The level of the line at x, linear between its points; level with the end points beyond them.</summary>
        public double ZFromX(double x)
        {
            if (x <= Points[0].X)
            {
                return Points[0].Z;
            }
            for (int i = 1; i < Points.Count; i++)
            {
                if (x <= Points[i].X)
                {
                    var left = Points[i - 1];
                    var right = Points[i];
                    return right.X > left.X ? left.Z + (x - left.X) * (right.Z - left.Z) / (right.X - left.X) : right.Z;
                }
            }
            return Points[Points.Count - 1].Z;
        }

        public double MinZ()
        {
            return Points.Min(p => p.Z);
        }
    }

    /// <summary>
    /// A layer of a 2D geometry: its soil and the boundary line on top of it.
    /// </summary>
    public class Geometry2DLayer
    {
        public string soilName;
        public Geometry2DBoundaryLine boundaryLine;
        public LayerType layerType;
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

        public void SetLayertype(int index, LayerType layerType)
        {
            layers[index].layerType = layerType;
        }
    }
}
