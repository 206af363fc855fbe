using System;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Slip plane, part of the Uplift-Van model.
    /// </summary>
    public class SlipPlaneUpliftVan : GeometryObject, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        /// <summary>
        /// Links the tangent lines back to this object as their boundaries.
        /// </summary>
        public SlipPlaneUpliftVan()
        {
            SlipPlaneLeftGrid.Name = "Calculation grid - Left";
            SlipPlaneRightGrid.Name = "Calculation grid - Right";
            tangentLine.Name = "Calculation Tangent Lines";
            tangentLine.TangentLinesBoundaries = this;
        }
        
        /// <summary>
        /// Calculation grid on the left side of the slipPlaneGeneratedFromSurface center.
        /// </summary>
        [XmlElement("LeftGrid")]
        public SlipCircleGrid SlipPlaneLeftGrid { get; set; } = new SlipCircleGrid();

        /// <summary>
        /// Calculation grid on the right side of the slipPlaneGeneratedFromSurface center.
        /// </summary>
        [XmlElement("RightGrid")]
        public SlipCircleGrid SlipPlaneRightGrid { get; set; }= new SlipCircleGrid();

        private SlipCircleTangentLine tangentLine = new SlipCircleTangentLine();

        /// <summary>
        /// Tangent lines for the calculation grids (below the surface).
        /// </summary>
        [XmlElement("TangentLines")]
        public SlipCircleTangentLine SlipPlaneTangentLine
        {
            get { return tangentLine; }
            // Disposes the old lines before linking the new ones. A null value throws on the last
            // line.
            set
            {
                if (tangentLine != null) { tangentLine.Dispose(); }
                tangentLine = value;
                tangentLine.TangentLinesBoundaries = this;
            }
        }

        [XmlIgnore]
        public StabilityModel StabilityModel { get; set; }

        /// <summary>
        /// Read-only alias of SlipPlaneTangentLine, so both names give the same object.
        /// </summary>
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            get { return SlipPlaneTangentLine; }
        }

        /// <summary>
        /// Linkerrand van de mogelijke cirkels.
        /// </summary>
        public Double XLeft
        {
            // The leftmost of the two grids minus 7.5, but not left of the geometry. Grids at 4
            // and 12 with geometry left 0 give 0. StabilityModel and its LastStage must be set, or
            // this throws.
            get { return Math.Max(this.StabilityModel.LastStage.GeometryData.Left, Math.Min(SlipPlaneLeftGrid.GridXLeft, SlipPlaneRightGrid.GridXLeft) - 7.5d); }
        }

        /// <summary>
        /// Rechterrand van de mogelijke cirkels.
        /// </summary>
        public Double XRight
        {
            // The rightmost of the two grids plus 7.5, capped at the geometry right edge. It has
            // the same need for StabilityModel as XLeft.
            get { return Math.Min(this.StabilityModel.LastStage.GeometryData.Right, Math.Max(SlipPlaneLeftGrid.GridXRight, SlipPlaneRightGrid.GridXRight) + 7.5d); }
        }

        public virtual void Dispose()
        {
            tangentLine.Dispose();
        }
    }
}
