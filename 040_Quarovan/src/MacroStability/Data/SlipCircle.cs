using System;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Defines a slip circle, used for stability calculations.
    /// </summary>
    public class SlipCircle : GeometryObject, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        private SlipCircleTangentLine slipCircleTangentLine = new SlipCircleTangentLine();

        /// <summary>
        /// Gets or sets the slip circle grid.
        /// </summary>
        /// <value>
        /// The grid.
        /// </value>
        [System.Xml.Serialization.XmlElement("CalculationGrid")]
        public SlipCircleGrid SlipCircleGrid { get; set; } = new SlipCircleGrid();

        /// <summary>
        /// Gets or sets the fixed point.
        /// </summary>
        /// <value>
        /// The fixed point.
        /// </value>
        public SlipCircleFixedPoint FixedPoint { get; set; } = new SlipCircleFixedPoint();

        /// <summary>
        /// Initializes a new instance of the <see cref="SlipCircle"/> class.
        /// </summary>
        public SlipCircle()
        {
            // Names the default parts and links the tangent lines back to this circle, so their X
            // extent comes from XLeft and XRight.
            SlipCircleGrid.Name = "Calculation Grid";
            SlipCircleTangentLine.Name = "Calculation Tangent Lines";
            SlipCircleTangentLine.TangentLinesBoundaries = this;
        }

        public bool UseFixedPoint { get; set; }

        [System.Xml.Serialization.XmlElement("TangentLines")]
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            get
            {
                return slipCircleTangentLine;
            }
            // The previous tangent line is disposed before the new one is linked to this circle.
            // The value must not be null, because it is dereferenced right away.
            set 
            {
                if (slipCircleTangentLine != null)
                {
                    slipCircleTangentLine.Dispose();
                }

                slipCircleTangentLine = value;
                slipCircleTangentLine.TangentLinesBoundaries = this;
            }
        }

        /// <summary>
        /// Gets or sets the stability model.
        /// </summary>
        /// <value>
        /// The stability model.
        /// </value>
        [System.Xml.Serialization.XmlIgnore]
        public StabilityModel StabilityModel { get; set; }

        public double XLeft
        {
            get
            {
                // Calculate x left, take surface into account
                if (StabilityModel != null && StabilityModel.LastStage != null)
                {
                    // Grid left edge minus the 7.5 offset, clipped to the geometry left edge. For
                    // example, GridXLeft 20 gives 12.5, and a geometry left of 15 raises this to
                    // 15. Without a model or last stage, no clipping is done.
                    return Math.Max(StabilityModel.LastStage.GeometryData.Left, SlipCircleGrid.GridXLeft - SlipCircleTangentLine.TangentLineOffset);
                }
                return SlipCircleGrid.GridXLeft - SlipCircleTangentLine.TangentLineOffset;
            }
        }

        public double XRight
        {
            get
            {
                // Calculate x right, take surface into account
                if (StabilityModel != null && StabilityModel.LastStage != null)
                {
                    // Mirror of XLeft. GridXRight 40 gives 47.5, and a geometry right of 45 lowers
                    // this to 45.
                    return Math.Min(StabilityModel.LastStage.GeometryData.Right, SlipCircleGrid.GridXRight + SlipCircleTangentLine.TangentLineOffset);
                }
                return SlipCircleGrid.GridXRight + SlipCircleTangentLine.TangentLineOffset;
            }
        }
        
        /// <summary>
        /// Disposes only the tangent line; the grid and fixed point are not touched.
        /// </summary>
        public virtual void Dispose()
        {
            slipCircleTangentLine.Dispose();
        }
    }
}
