/*
 * Produces the heights of tangent lines, either spread evenly from a top level down to a bottom
 * level or taken as given from BoundaryHeights when SearchValuesType is MultipleParameter.
 * TangentLine orders by descending height, so sorted lists run from top to bottom. The X extent is
 * not stored; it is read from the TangentLinesBoundaries object and falls back to 0 when none is
 * set. GetGeometryBounds uses the same choice between BoundaryHeights and the top and bottom
 * levels as GetTangentLines.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SearchAlgorithms;

namespace Quarovan.MacroStability.Data
{
    public class TangentLine : IComparable<TangentLine>
    {
        public TangentLine() {}
        public TangentLine(double height)
        {
            Height = height;
        }

        [Unit(UnitType.Height)]
        public double Height { get; set; }

        public override string ToString()
        {
            // Uses three decimals, so a height of 2.5 prints as 2.500.
            return Height.ToString("F3");
        }

        public int CompareTo(TangentLine other)
        {
            // The sign is flipped so List.Sort orders tangent lines from highest to lowest;
            // heights 4, 10, 6 sort to 10, 6, 4.
            return -Height.CompareTo(other.Height);
        }
    }

    public class SlipCircleTangentLine : GeometryObject, IDisposable
    {
        public const double TangentLineOffset = 7.5;

        [XmlIgnore]
        public List<TangentLine> BoundaryHeights { get; } = new List<TangentLine>();

        [Unit(UnitType.None)]
        public int TangentLineNumber { get; set; } = 1;

        public SlipCircleTangentLine()
        {
            TangentLineZBottom = 0.0;
            TangentLineZTop = 0.0;
        }

        [Unit(UnitType.Length)]
        public double TangentLineZTop { get; set; }

        [Unit(UnitType.Length)]
        public double TangentLineZBottom { get; set; }

        [XmlIgnore]
        public double TangentLineXLeft
        {
            get
            {
                return TangentLinesBoundaries == null ? 0.0 : TangentLinesBoundaries.XLeft;
            }
        }

        [XmlIgnore]
        public double TangentLineXRight
        {
            get
            {
                return TangentLinesBoundaries == null ? 0.0 : TangentLinesBoundaries.XRight;
            }
        }

        [XmlIgnore]
        public ITangentLinesBoundaries TangentLinesBoundaries { get; set; }

        public SearchValuesType SearchValuesType { get; set; }

        public int NumberOfRefinements { get; set; }

        public bool MoveTangentLines { get; set; }

        /// <summary>
        /// Creates a <see cref="List{TangentLine}"/> which contains all
        /// <see cref="TangentLine"/> with the correct height.
        /// This list is sorted using the CompareTo.
        /// </summary>
        /// <returns>A <see cref="List{TangentLine}"/> containing all tangent lines.</returns>
        public List<TangentLine> GetTangentLines()
        {
            // return tangentlines from Boundary Heights
            if (SearchValuesType == SearchValuesType.MultipleParameter)
            {
                // Returns a new list holding the same TangentLine objects, in the order
                // BoundaryHeights already has; this branch does not sort them.
                return new List<TangentLine>(BoundaryHeights);
            }

            // determine tangent line heights
            var tanLineHeightList = new List<TangentLine>();
            
            // A count of 0, 1 or less gives a single line at the top level, which also avoids
            // dividing by zero below.
            if (TangentLineNumber <= 1)
            {
                tanLineHeightList.Add(new TangentLine(TangentLineZTop));
            }
            else
            {
                // The spacing includes both ends; with top 10, bottom 4 and 4 lines the spacing is
                // 2, giving heights 10, 8, 6 and 4.
                var distance = (TangentLineZTop - TangentLineZBottom)/(TangentLineNumber - 1);
                for (var i = 0; i < TangentLineNumber; i++)
                {
                    tanLineHeightList.Add(new TangentLine(TangentLineZTop - (i * distance)));
                }
            }
            tanLineHeightList.Sort();
            return tanLineHeightList;
        }

        public bool ContainsPoint(GeometryPoint point, double tolerance)
        {
            // The tolerance argument is not applied here; the point is tested against the bounds
            // exactly.
            return GetGeometryBounds().ContainsPoint(point.X, point.Z);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            double maxHeight = TangentLineZTop;
            double minHeight = TangentLineZBottom;
            // The first entry is taken as the top and the last as the bottom, so BoundaryHeights
            // is expected in the highest-first order that CompareTo gives. An empty list falls
            // back to the top and bottom levels.
            if (SearchValuesType == SearchValuesType.MultipleParameter && BoundaryHeights.Count > 0)
            {
                maxHeight = BoundaryHeights[0].Height;
                minHeight = BoundaryHeights[BoundaryHeights.Count - 1].Height;
            }
            return new GeometryBounds(TangentLineXLeft, TangentLineXRight, minHeight, maxHeight);
        }

        public void Dispose()
        {
            // No managed or unmanaged resources to dispose
        }
    }
}
