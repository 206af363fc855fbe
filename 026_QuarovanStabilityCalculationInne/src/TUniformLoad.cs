using System;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// TUniformLoad
    /// </summary>
    public class TUniformLoad
    {
        /// <summary>
        /// Angle
        /// </summary>
        private double FDistributionAngle;

        /// <summary>
        /// LoadType
        /// </summary>
        private TLoadTypeSet FLoadType;

        /// <summary>
        /// Magnitude
        /// </summary>
        private double FMagnitude;

        /// <summary>
        /// SurfaceLine
        /// </summary>
        private TPoints[] FSurfaceLine;

        /// <summary>
        /// UniformLoadName
        /// </summary>
        private string FUniformLoadName = string.Empty;

        /// <summary>
        /// X
        /// </summary>
        private double FXend;

        /// <summary>
        /// X
        /// </summary>
        private double FXstart;

        /// <summary>
        /// Initializes a new instance of the <see cref="TUniformLoad"/> class.
        /// </summary>
        public TUniformLoad()
        {
        }

        /// <summary>
        /// Gets or sets the name of the uniform load.
        /// </summary>
        /// <value>
        /// The name of the uniform load.
        /// </value>
        public string UniformLoadName
        {
            get
            {
                return this.FUniformLoadName;
            }

            set
            {
                this.FUniformLoadName = value;
            }
        }

        /// <summary>
        /// Gets or sets the magnitude.
        /// </summary>
        /// <value>
        /// The magnitude.
        /// </value>
        public double Magnitude
        {
            get
            {
                return this.FMagnitude;
            }

            set
            {
                this.FMagnitude = value;
            }
        }

        /// <summary>
        /// Gets or sets the xstart.
        /// </summary>
        /// <value>
        /// The xstart.
        /// </value>
        public double Xstart
        {
            get
            {
                return this.FXstart;
            }

            set
            {
                this.FXstart = value;
            }
        }

        /// <summary>
        /// Gets or sets the xend.
        /// </summary>
        /// <value>
        /// The xend.
        /// </value>
        public double Xend
        {
            get
            {
                return this.FXend;
            }

            set
            {
                this.FXend = value;
            }
        }

        /// <summary>
        /// Gets or sets the distribution angle.
        /// </summary>
        /// <value>
        /// The distribution angle.
        /// </value>
        public double DistributionAngle
        {
            get
            {
                return this.FDistributionAngle;
            }

            set
            {
                this.FDistributionAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the load.
        /// </summary>
        /// <value>
        /// The type of the load.
        /// </value>
        public TLoadTypeSet LoadType
        {
            get
            {
                return this.FLoadType;
            }

            set
            {
                this.FLoadType = value;
            }
        }

        /// <summary>
        /// Gets or sets the surface line.
        /// </summary>
        /// <value>
        /// The surface line.
        /// </value>
        public TPoints[] SurfaceLine
        {
            get
            {
                return this.FSurfaceLine;
            }

            set
            {
                this.FSurfaceLine = value;
            }
        }

        /// <summary>
        /// Gets the stress at position.
        /// </summary>
        /// <param name="AX">A x.</param>
        /// <param name="AY">A y.</param>
        /// <returns>Af</returns>
        public double GetStressAtPosition(double AX, double AY)
        {
            double hulp;
            double dZStart;
            double dZend;
            double dXendl;
            double dXendr;
            // The surface line has to be set on the load before this is called, because the
            // surface levels are taken from it.
            dZStart = MStabDatafunctions.ZTopAtSurface(this.FXstart, this.FSurfaceLine);
            dZend = MStabDatafunctions.ZTopAtSurface(this.FXend, this.FSurfaceLine);
            // The load spreads downward at the distribution angle, widening the strip by depth
            // times the tangent at each side.
            dXendl = (dZStart - AY) * Math.Tan(this.FDistributionAngle * (Math.PI / 180));
            dXendr = (dZend - AY) * Math.Tan(this.FDistributionAngle * (Math.PI / 180));
            if ((AX >= this.FXstart - dXendl) && (AX <= this.FXend + dXendr))
            {
                double som = this.FXend - this.FXstart;
                if (som + dXendl + dXendr != 0)
                {
                    // The total load is kept constant while it is spread over the wider strip.
                    // With a magnitude of 10, width 2 and 1 added at each side, the stress is 10 *
                    // 2 / 4 = 5.
                    hulp = this.FMagnitude * som / (som + dXendl + dXendr);
                }
                else
                {
                    hulp = 0;
                }
            }
            else
            {
                hulp = 0.0;
            }

            return hulp;
        }

        /// <summary>
        /// Gets the moment round x.
        /// </summary>
        /// <param name="AX">A x.</param>
        /// <param name="AXCircleEntry">Entry X axis.</param>
        /// <param name="AXCircleExit">Exit X axis.</param>
        /// <returns>Af</returns>
        public double GetMomentRoundX(double AX, double AXCircleEntry, double AXCircleExit)
        {
            double AXLeft;
            double AXRight;
            // The circle ends and the load ends are both put in order, so either can be given in
            // any direction.
            if (AXCircleEntry < AXCircleExit)
            {
                AXLeft = AXCircleEntry;
                AXRight = AXCircleExit;
            }
            else
            {
                AXRight = AXCircleEntry;
                AXLeft = AXCircleExit;
            }

            double AXCLeft;
            double AXCRight;
            if (this.FXstart < this.FXend)
            {
                AXCLeft = this.FXstart;
                AXCRight = this.FXend;
            }
            else
            {
                AXCRight = this.FXstart;
                AXCLeft = this.FXend;
            }

            double result;
            // No overlap between the circle span and the loaded strip gives zero moment.
            if ((AXRight < AXCLeft) || (AXLeft > AXCRight))
            {
                // no moment, because circle is outside load
                result = 0.0;
            }
            else
            {
                // interesting section, overlap of circle and load
                double AXMin = Math.Max(AXLeft, AXCLeft);
                double AXMax = Math.Min(AXRight, AXCRight);

                // force is -M*g*..., so m*g is, -Magnitude.
                // force is negative and always perpendicular to the surface.
                double weight = (AXMax - AXMin) * -this.FMagnitude;

                // moment round position X(AX), in loaded state moment is negative
                // around x value loading has a arm = 0, so no moment.
                result = weight * (((AXMin + AXMax) / 2) - AX);
            }

            return result;
        }
    }
}
