using System;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// TTreeOnSlope
    /// </summary>
    public class TTreeOnSlope
    {
        /// <summary>
        /// Angle
        /// </summary>
        private double FAngleOfDistribution;

        /// <summary>
        /// IsUsed
        /// </summary>
        private bool FIsUsed;

        /// <summary>
        /// LineLoad template
        /// </summary>
        private TLineLoad FLineLoad;

        /// <summary>
        /// Index if Lineload is added to data
        /// </summary>
        private int FLineLoadIndex;

        /// <summary>
        /// SurfaceLine
        /// </summary>
        private TPoints[] FSurfaceLine;

        /// <summary>
        /// UniformLoading Template
        /// </summary>
        private TUniformLoad FUniformLoading;

        /// <summary>
        /// Uniform loading added to the collection
        /// </summary>
        private int FUniformLoadingIndex;

        /// <summary>
        /// Uniform Unloading template
        /// </summary>
        private TUniformLoad FUniformUnLoading;

        /// <summary>
        /// Indey if uniform loading is added to the collection
        /// </summary>
        private int FUniformUnloadingIndex;

        /// <summary>
        /// SlopeWidth
        /// </summary>
        private double FWidthOfRootZone;

        /// <summary>
        /// WindForce
        /// </summary>
        private double FWindForce;

        /// <summary>
        /// XCoordinate
        /// </summary>
        private double FXCoordinate;

        /// <summary>
        /// ZCoordinate
        /// </summary>
        private double FZCoordinate;

        /// <summary>
        /// Gets or sets the wind force.
        /// </summary>
        /// <value>
        /// The wind force.
        /// </value>
        public double WindForce
        {
            get
            {
                return this.FWindForce;
            }

            set
            {
                this.FWindForce = value;
            }
        }

        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        /// <value>
        /// The x coordinate.
        /// </value>
        public double XCoordinate
        {
            get
            {
                return this.FXCoordinate;
            }

            set
            {
                this.FXCoordinate = value;
            }
        }

        /// <summary>
        /// Gets or sets the z coordinate.
        /// </summary>
        /// <value>
        /// The z coordinate.
        /// </value>
        public double ZCoordinate
        {
            get
            {
                return this.FZCoordinate;
            }

            set
            {
                this.FZCoordinate = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the root zone.
        /// </summary>
        /// <value>
        /// The width of the root zone.
        /// </value>
        public double WidthOfRootZone
        {
            get
            {
                return this.FWidthOfRootZone;
            }

            set
            {
                this.FWidthOfRootZone = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle of distribution.
        /// </summary>
        /// <value>
        /// The angle of distribution.
        /// </value>
        public double AngleOfDistribution
        {
            get
            {
                return this.FAngleOfDistribution;
            }

            set
            {
                this.FAngleOfDistribution = value;
            }
        }

        /// <summary>
        /// Gets or sets the uniform loading.
        /// </summary>
        /// <value>
        /// The uniform loading.
        /// </value>
        public TUniformLoad UniformLoading
        {
            get
            {
                return this.FUniformLoading;
            }

            set
            {
                this.FUniformLoading = value;
            }
        }

        /// <summary>
        /// Gets or sets the uniform un loading.
        /// </summary>
        /// <value>
        /// The uniform un loading.
        /// </value>
        public TUniformLoad UniformUnLoading
        {
            get
            {
                return this.FUniformUnLoading;
            }

            set
            {
                this.FUniformUnLoading = value;
            }
        }

        /// <summary>
        /// Gets or sets the line load.
        /// </summary>
        /// <value>
        /// The line load.
        /// </value>
        public TLineLoad LineLoad
        {
            get
            {
                return this.FLineLoad;
            }

            set
            {
                this.FLineLoad = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is used; otherwise, <c>false</c>.
        /// </value>
        public bool IsUsed
        {
            get
            {
                return this.FIsUsed;
            }

            set
            {
                this.FIsUsed = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the uniform loading.
        /// </summary>
        /// <value>
        /// The index of the uniform loading.
        /// </value>
        public int UniformLoadingIndex
        {
            get
            {
                return this.FUniformLoadingIndex;
            }

            set
            {
                this.FUniformLoadingIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the uniform unloading.
        /// </summary>
        /// <value>
        /// The index of the uniform unloading.
        /// </value>
        public int UniformUnloadingIndex
        {
            get
            {
                return this.FUniformUnloadingIndex;
            }

            set
            {
                this.FUniformUnloadingIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the line load.
        /// </summary>
        /// <value>
        /// The index of the line load.
        /// </value>
        public int LineLoadIndex
        {
            get
            {
                return this.FLineLoadIndex;
            }

            set
            {
                this.FLineLoadIndex = value;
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
        /// Creates the load templates with data.
        /// </summary>
        public void CreateLoads()
        {
            // No loads are built when there is no wind; the templates and line load then keep
            // their earlier values.
            if (Math.Abs(this.FWindForce) > 0.0)
            {
                const double ADirectionAngle = 45;
                double directionAngle;
                if (this.FWindForce > 0.0)
                {
                    // The line load points nearly horizontally, against the sign of the wind
                    // force; 89.9 is used rather than 90.
                    directionAngle = -89.9;
                }
                else
                {
                    directionAngle = 89.9;
                }

                double localSurface = MStabDatafunctions.ZTopAtSurface(this.FXCoordinate, this.FSurfaceLine);
                // The moment arm is the height of the point above the local surface, times the
                // wind force.
                double dist = this.FWindForce * (this.FZCoordinate - localSurface);
                // A triangular pair of half-width blocks balances this moment. With wind 2, a
                // height of 3 and a width of 4, the moment is 6 and the magnitude is 4 * 6 / 16 =
                // 1.5. A zero root-zone width divides by zero.
                double magnitude = Math.Abs(4.0 * dist / (this.FWidthOfRootZone * this.FWidthOfRootZone));

                this.FUniformLoading = new TUniformLoad();
                this.FUniformUnLoading = new TUniformLoad();

                // The sign of the moment decides which half of the root zone is loaded and which
                // is unloaded.
                if (dist > 0.0)
                {
                    this.FUniformLoading.Xstart = this.FXCoordinate;
                    this.FUniformLoading.Xend = this.FXCoordinate + (0.5 * this.FWidthOfRootZone);
                    this.FUniformUnLoading.Xstart = this.FXCoordinate - (0.5 * this.FWidthOfRootZone);
                    this.FUniformUnLoading.Xend = this.FXCoordinate;
                }
                else
                {
                    this.FUniformUnLoading.Xstart = this.FXCoordinate;
                    this.FUniformUnLoading.Xend = this.FXCoordinate + (0.5 * this.FWidthOfRootZone);
                    this.FUniformLoading.Xstart = this.FXCoordinate - (0.5 * this.FWidthOfRootZone);
                    this.FUniformLoading.Xend = this.FXCoordinate;
                }

                this.FUniformLoading.Magnitude = magnitude;
                // The unloading block has the same size with the opposite sign, so the two
                // vertical loads cancel out.
                this.FUniformUnLoading.Magnitude = -magnitude;

                this.FUniformLoading.UniformLoadName = "Rootloading";
                this.FUniformUnLoading.UniformLoadName = "Rootunloading";

                this.FUniformLoading.DistributionAngle = this.FAngleOfDistribution;
                this.FUniformUnLoading.DistributionAngle = this.FAngleOfDistribution;

                this.FLineLoad = new TLineLoad();
                this.FLineLoad.Magnitude = Math.Abs(this.FWindForce);
                this.FLineLoad.X = this.FXCoordinate;
                // The line load acts at the surface under the tree, not at the given Z coordinate.
                this.FLineLoad.Z = localSurface;
                this.FLineLoad.DirectionAngle = directionAngle;
                this.FLineLoad.DistributionAngle = ADirectionAngle;
            }
        }
    }
}
