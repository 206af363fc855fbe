/*
 * Defines the tangent-line levels for a slip-circle search and the x range over which they are
 * drawn. TangentLine sorts highest first, so a sorted list has the top level at index 0.
 * SlipCircleTangentLine gives its levels either as the explicit BoundaryHeights list or as evenly
 * spaced heights from TangentLineZTop to TangentLineZBottom, chosen by SearchValuesType. It takes
 * its x range from the owner set in TangentLinesBoundaries, which the grid owners set to
 * themselves.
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
        public TangentLine()
        {
        }

        public TangentLine(double height)
        {
            Height = height;
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [Unit(UnitType.Depth)]
        public double Height { get; set; }

        #region Overrides

        public override string ToString()
        {
            return Height.ToString("F3");
        }

        /// <summary>
        /// Sorting with this comparison puts higher lines first: heights 1, 3, 2 sort to 3, 2, 1.
        /// </summary>
        public int CompareTo(TangentLine other)
        {
            // return the opposite of height comparison.
            return -Height.CompareTo(other.Height);
        }

        #endregion
    }

    /// <summary>
    /// Container for all data related to Constraints
    /// </summary>
    public class SlipCircleTangentLine : GeometryObject, IDisposable
    {
        /// <summary>
        /// Owners widen their grid x range by this length on each side to get the tangent-line x
        /// range.
        /// </summary>
        public const double TangentLineOffset = 7.5;

        public SlipCircleTangentLine()
        {
            TangentLineZBottom = 0;
            TangentLineZTop = 0;
        }

        [XmlIgnore]
        public List<TangentLine> BoundaryHeights { get; set; } = new List<TangentLine>();

        [Unit(UnitType.None)]
        public int TangentLineNumber { get; set; } = 1;

        [Unit(UnitType.Length)]
        public double TangentLineZTop { get; set; }

        [Unit(UnitType.Length)]
        public double TangentLineZBottom { get; set; }

        [XmlIgnore]
        public double TangentLineXLeft
        {
            get
            {
                // Without an owner, both x limits read as 0.
                if (TangentLinesBoundaries == null)
                {
                    return 0;
                }

                return TangentLinesBoundaries.XLeft;
            }
        }

        [XmlIgnore]
        public double TangentLineXRight
        {
            get
            {
                if (TangentLinesBoundaries == null)
                {
                    return 0;
                }

                return TangentLinesBoundaries.XRight;
            }
        }

        [XmlIgnore]
        public ITangentLinesBoundaries TangentLinesBoundaries { get; set; }

        public SearchValuesType SearchValuesType { get; set; }

        public int NumberOfRefinements { get; set; }

        public bool MoveTangentLines { get; set; }

        public List<TangentLine> GetTangentLines()
        {
            if (SearchValuesType == SearchValuesType.Enumerated)
            {
                // This is a new list over the same TangentLine objects, kept in BoundaryHeights
                // order and not sorted again.
                return new List<TangentLine>(BoundaryHeights);
            }

            List<TangentLine> tangentLines = new List<TangentLine>();
            // A count of zero, one or below zero gives a single line at TangentLineZTop.
            if (TangentLineNumber <= 1)
            {
                tangentLines.Add(new TangentLine(TangentLineZTop));
            }
            else
            {
                // Heights are evenly spaced from top to bottom: top 0, bottom -6 and 4 lines give
                // a step of 2 and heights 0, -2, -4, -6.
                double heightDifference = (TangentLineZTop - TangentLineZBottom) / (TangentLineNumber - 1);
                for (int i = 0; i < TangentLineNumber; ++i)
                {
                    tangentLines.Add(new TangentLine(TangentLineZTop - (i * heightDifference)));
                }
            }
            // Keeps the highest line first even when TangentLineZTop lies below
            // TangentLineZBottom.
            tangentLines.Sort();
            return tangentLines;
        }

        public bool ContainsPoint(GeometryPoint point, double tolerance)
        {
            return GetGeometryBounds().ContainsPoint(point.X, point.Z);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            double top = TangentLineZTop;
            double bottom = TangentLineZBottom;

            // Explicit heights replace the top and bottom values, reading the first entry as the
            // top and the last as the bottom, so BoundaryHeights must be kept highest first; an
            // empty list falls back to the Z limits.
            if (SearchValuesType == SearchValuesType.Enumerated
                && BoundaryHeights.Count > 0)
            {
                top = BoundaryHeights[0].Height;
                bottom = BoundaryHeights[BoundaryHeights.Count - 1].Height;
            }

            return new GeometryBounds(TangentLineXLeft, TangentLineXRight, bottom, top);
        }

        public void Dispose()
        {
        }
    }
}
