/*
 * Revetment segment placed on a surface line taken from an IHasSurfaceLine provider. It inherits
 * its X positions and point links from RevetmentSegment. Z values are not stored: StartZ and EndZ
 * are read from the provider's surface line at StartX and EndX each time they are asked for.
 * Bounds are computed from these derived Z values.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    public abstract class SurfaceLineRevetmentSegment : RevetmentSegment
    {
        private IHasSurfaceLine surfaceLineProvider;

        /// <summary>
        /// Runs the base parameterless constructor implicitly, so the two end points are created
        /// and linked.
        /// </summary>
        protected SurfaceLineRevetmentSegment() { }
        /// <summary>
        /// Also chains implicitly to the base parameterless constructor, so the end points are
        /// linked here too, but no SegmentDescription is set.
        /// </summary>
        protected SurfaceLineRevetmentSegment(IHasSurfaceLine surfaceLineProvider)
        {
            SurfaceLineProvider = surfaceLineProvider;
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public IHasSurfaceLine SurfaceLineProvider
        {
            get
            {
                return surfaceLineProvider;
            }
            set
            {
                surfaceLineProvider = value;
            }
        }

        /// <summary>
        /// The z coordinate of the start point
        /// </summary>
        [XmlIgnore]
        [PropertyOrderAttribute(1, 2)]
        [FormatAttribute("F2")]
        [UnitAttribute(UnitType.Length)]
        public double StartZ
        {
            get
            {
                // Needs both a provider and a surface line; if either is missing the result is
                // NaN. There is no setter, so StartZ changes only when StartX or the surface line
                // changes.
                if (SurfaceLineProvider != null && SurfaceLineProvider.SurfaceLine != null)
                    return SurfaceLineProvider.SurfaceLine.GetZAtX(StartX);
                return Double.NaN;
            }
        }

        /// <summary>
        /// The z coordinate of the end point
        /// </summary>
        [PropertyOrderAttribute(1, 4)]
        [XmlIgnore]
        [UnitAttribute(UnitType.Length)]
        [FormatAttribute("F2")]
        public double EndZ
        {
            get
            {
                // Like StartZ, this is read from the surface line at EndX and is NaN without a
                // provider or a surface line.
                if (SurfaceLineProvider != null && SurfaceLineProvider.SurfaceLine != null)
                    return SurfaceLineProvider.SurfaceLine.GetZAtX(EndX);
                return Double.NaN;
            }
        }

        /// <summary>
        /// Returns null when no provider is set; otherwise it returns whatever the provider holds,
        /// which may also be null.
        /// </summary>
        public LocalizedGeometryPointString GetSurfaceLine()
        {
            return SurfaceLineProvider == null ? null : SurfaceLineProvider.SurfaceLine;
        }

        /// <summary>
        /// Builds temporary points at Y = 0 whose Z comes from StartZ and EndZ, so the bounds
        /// follow the surface line and not the Z stored in the shared end points.
        /// </summary>
        public override GeometryBounds GetGeometryBounds()
        {
            GeometryBounds geometryBounds = null;
            // The three conditions exclude each other, so at most one branch assigns a value; when
            // both X values are NaN the method returns null.
            if (!double.IsNaN(StartX) && !double.IsNaN(EndX))
            {
                var begin = new GeometryPoint(StartX, 0, StartZ);
                var end = new GeometryPoint(EndX, 0, EndZ);
                geometryBounds = begin.GetGeometryBounds() + end.GetGeometryBounds();
            }
            if (double.IsNaN(StartX) && !double.IsNaN(EndX))
            {
                var end = new GeometryPoint(EndX, 0, EndZ);
                geometryBounds = end.GetGeometryBounds();
            }
            if (double.IsNaN(EndX) && !double.IsNaN(StartX))
            {
                var begin = new GeometryPoint(StartX, 0, StartZ);
                geometryBounds = begin.GetGeometryBounds();
            }

            return geometryBounds;
        }
    }
}
