using System;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    public class SlipPlaneUpliftVan : GeometryObject, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        private SlipCircleTangentLine tangentLine = new SlipCircleTangentLine();

        /// <summary>
        /// Gets or sets the left grid.
        /// </summary>
        /// <value>
        /// The left grid.
        /// </value>
        [XmlElement("LeftGrid")]
        public SlipCircleGrid SlipPlaneLeftGrid { get; set; } = new SlipCircleGrid();

        /// <summary>
        /// Gets or sets the right grid.
        /// </summary>
        /// <value>
        /// The right grid.
        /// </value>
        [XmlElement("RightGrid")]
        public SlipCircleGrid SlipPlaneRightGrid { get; set; } = new SlipCircleGrid();

        /// <summary>
        /// Names the default parts and links the tangent lines to this object, so their X extent
        /// comes from XLeft and XRight.
        /// </summary>
        public SlipPlaneUpliftVan()
        {
            SlipPlaneLeftGrid.Name = "Calculation grid - Left";
            SlipPlaneRightGrid.Name = "Calculation grid - Right";
            tangentLine.Name = "Calculation Tangent Lines";
            tangentLine.TangentLinesBoundaries = this;
        }

        [XmlElement("TangentLines")]
        public SlipCircleTangentLine SlipPlaneTangentLine
        {
            get
            {
                return tangentLine;
            }
            // The previous tangent line is disposed before the new one is linked here. The value
            // must not be null.
            set
            {
                if (tangentLine != null)
                {
                    tangentLine.Dispose();
                }

                tangentLine = value;
                tangentLine.TangentLinesBoundaries = this;
            }
        }

        /// <summary>
        /// Gets or sets the stability model.
        /// </summary>
        /// <value>
        /// The stability model.
        /// </value>
        [XmlIgnore]
        public StabilityModel StabilityModel { get; set; }

        /// <summary>
        /// Read-only alias of SlipPlaneTangentLine; assignments go through that property.
        /// </summary>
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            get
            {
                return SlipPlaneTangentLine;
            }
        }

        public double XLeft
        {
            get
            {
                // Calculate x left, take surface into account
                return Math.Max(StabilityModel.LastStage.GeometryData.Left, Math.Min(SlipPlaneLeftGrid.GridXLeft, SlipPlaneRightGrid.GridXLeft) - SlipCircleTangentLine.TangentLineOffset);
            }
        }

        public double XRight
        {
            get
            {
                // Calculate x right, take surface into account
                return Math.Min(StabilityModel.LastStage.GeometryData.Right, Math.Max(SlipPlaneLeftGrid.GridXRight, SlipPlaneRightGrid.GridXRight) + SlipCircleTangentLine.TangentLineOffset);
            }
        }

        public virtual void Dispose()
        {
            tangentLine.Dispose();
        }
    }
}
