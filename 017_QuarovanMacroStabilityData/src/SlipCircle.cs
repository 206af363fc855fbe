/*
 * Groups the calculation grid, tangent lines and optional fixed point used to search slip circles,
 * and computes the horizontal band those circles may occupy. It registers itself as the tangent
 * lines' boundary owner, so XLeft and XRight set their limits. Disposing it disposes only the
 * tangent lines.
 */
using System;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Slip circle groep
    /// </summary>
    public class SlipCircle : GeometryObject, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        public SlipCircle()
        {
            // The field initialisers run before this body, so the grid and tangent lines already
            // exist when they are named and linked here.
            SlipCircleGrid.Name = "Calculation Grid";
            SlipCircleTangentLine.Name = "Calculation Tangent Lines";
            SlipCircleTangentLine.TangentLinesBoundaries = this;
        }
        

        private SlipCircleTangentLine slipCircleTangentLine = new SlipCircleTangentLine();

        public SlipCircleFixedPoint FixedPoint { get; set; } = new SlipCircleFixedPoint();

        public bool UseFixedPoint { get; set; }

        [XmlElement("CalculationGrid")]
        public SlipCircleGrid SlipCircleGrid { get; set; }= new SlipCircleGrid();

        [XmlElement("TangentLines")]
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            get { return slipCircleTangentLine; }
            // The old tangent lines are disposed before being replaced, and the new ones are
            // linked back to this object. A null value therefore cannot be assigned.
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

        [XmlIgnore]
        public StabilityModel StabilityModel { get; set; }

        public Double XLeft
        {
            get
            {
                // The grid's left edge minus a 7.5 margin, clipped to the geometry's left edge
                // when a last stage exists. For example, GridXLeft 10 with a geometry left of 0
                // gives 2.5, while GridXLeft 5 gives 0.
                return this.StabilityModel != null && this.StabilityModel.LastStage != null
                    ? Math.Max(this.StabilityModel.LastStage.GeometryData.Left, this.SlipCircleGrid.GridXLeft - 7.5d)
                    : this.SlipCircleGrid.GridXLeft - 7.5d;
            }
        }

        public Double XRight
        {
            get
            {
                // The same rule on the right: the grid's right edge plus 7.5, capped at the
                // geometry's right edge when a last stage exists.
                return this.StabilityModel != null && this.StabilityModel.LastStage != null
                    ? Math.Min(this.StabilityModel.LastStage.GeometryData.Right, this.SlipCircleGrid.GridXRight + 7.5d)
                    : this.SlipCircleGrid.GridXRight + 7.5d;
            }
        }

        public virtual void Dispose()
        {
            slipCircleTangentLine.Dispose();
        }
    }
}
