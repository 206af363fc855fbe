/*
 * Configures a slip-plane search area with two calculation grids, left and right, and one set of
 * tangent lines. Without publishing events, the constructor names these children and points the
 * grids' Owner and the tangent lines' boundaries at this object. XLeft and XRight span both grids,
 * widened by 7.5 and clipped to the model geometry, and the tangent lines read them. Visibility
 * depends only on ModelOption, and the StabilityModel reference is passed on to the tangent lines.
 */
namespace Quarovan.Stability
{
    using Quarovan.Geometry;
    using Quarovan.Geotechnics;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Validation;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    public class SlipPlaneUpliftVan : GeometryObject, IVisibleEnabled, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        /// <summary>
        /// Serialized, unlike ModelOption and StabilityModel, which carry XmlIgnore.
        /// </summary>
        private ActiveSideType activeSide;

        private SlipCircleGrid leftGrid = new SlipCircleGrid();

        /// <summary>
        /// Not serialized, so after loading it stays at the enum default until it is set, and
        /// IsVisible follows that value.
        /// </summary>
        private ModelOptions modelOption;

        private SlipCircleGrid rightGrid = new SlipCircleGrid();

        private SlipCircleTangentLine tangentLine = new SlipCircleTangentLine();

        private StabilityModel stabilityModel;

        public SlipPlaneUpliftVan()
        {
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                this.leftGrid.Name = "Calculation grid - Left";
                this.rightGrid.Name = "Calculation grid - Right";
                this.tangentLine.Name = "Calculation Tangent Lines";
                this.tangentLine.TangentLinesBoundaries = this;
                this.leftGrid.Owner = this;
                this.rightGrid.Owner = this;
            });
        }

        [XmlElement("LeftGrid")]
        [Browsable(false)]
        public SlipCircleGrid SlipPlaneLeftGrid
        {
            // Below the getter.
            get
            {
                return this.leftGrid;
            }

            // Below the setter.
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlaneLeftGrid");
                this.leftGrid = value;
                // The incoming grid gets this object as Owner, the same wiring the constructor
                // does.
                this.leftGrid.Owner = this;
                DataEventPublisher.AfterChange(this, "SlipPlaneLeftGrid");
            }
        }

        [Browsable(false)]
        [XmlElement("RightGrid")]
        public SlipCircleGrid SlipPlaneRightGrid
        {
            // Below the getter.
            get
            {
                return this.rightGrid;
            }

            // Below the setter.
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlaneRightGrid");
                this.rightGrid = value;
                this.rightGrid.Owner = this;
                DataEventPublisher.AfterChange(this, "SlipPlaneRightGrid");
            }
        }

        [Browsable(false)]
        [XmlElement("TangentLines")]
        public SlipCircleTangentLine SlipPlaneTangentLine
        {
            // Below the getter.
            get
            {
                return this.tangentLine;
            }

            // Below the setter.
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlaneTangentLine");
                if (this.tangentLine != null)
                {
                    // The outgoing tangent lines are disposed before the replacement is stored;
                    // the new ones then receive the boundaries and the current model.
                    this.tangentLine.Dispose();
                }

                this.tangentLine = value;
                this.tangentLine.TangentLinesBoundaries = this;
                this.tangentLine.StabilityModel = this.StabilityModel;
                DataEventPublisher.AfterChange(this, "SlipPlaneTangentLine");
            }
        }

        [XmlIgnore]
        public ModelOptions ModelOption
        {
            // Below the getter.
            get
            {
                return this.modelOption;
            }

            // Below the setter.
            set
            {
                DataEventPublisher.BeforeChange(this, "ModelOption");
                this.modelOption = value;
                DataEventPublisher.AfterChange(this, "ModelOption");
            }
        }

        public ActiveSideType ActiveSide
        {
            // Below the getter.
            get
            {
                return this.activeSide;
            }

            // Below the setter.
            set
            {
                DataEventPublisher.BeforeChange(this, "ActiveSide");
                this.activeSide = value;
                DataEventPublisher.AfterChange(this, "ActiveSide");
            }
        }

        #region IVisibleEnabled members

        public bool IsEnabled(string property)
        {
            // Every property is always editable on this object.
            return true;
        }

        public bool IsVisible(string property)
        {
            // Every property, whatever its name, is shown only for the UpliftVan and UpliftVanNorm
            // options and hidden for any other ModelOption.
            return (this.ModelOption == ModelOptions.UpliftVan) || (this.ModelOption == ModelOptions.UpliftVanNorm);
        }

        #endregion
        #region ITangentLinesBoundaries members

        [Browsable(false)]
        [XmlIgnore]
        public StabilityModel StabilityModel
        {
            // Below the getter.
            get
            {
                return this.stabilityModel;
            }

            // Below the setter.
            set
            {
                this.stabilityModel = value;
                // Keeps the tangent lines on the same model; the SlipPlaneTangentLine setter
                // copies it the other way, so the order of assignment does not matter.
                if (this.tangentLine != null)
                {
                    this.tangentLine.StabilityModel = value;
                }
            }
        }

        [Browsable(false)]
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            // Below the getter.
            get
            {
                // Read-only alias required by ITangentLinesBoundaries; the tangent lines are
                // replaced through SlipPlaneTangentLine.
                return SlipPlaneTangentLine;
            }
        }

        [Browsable(false)]
        public double XLeft
        {
            // Below the getter.
            get
            {
                // Takes the lower GridXLeft of the two grids minus 7.5, floored at the geometry's
                // left edge: grids starting at 10 and 30 with GeometryData.Left 0 give max(0, 2.5)
                // = 2.5. Reads StabilityModel.GeometryData, so a model must be attached.
                return Math.Max(StabilityModel.GeometryData.Left, Math.Min(this.SlipPlaneLeftGrid.GridXLeft, this.SlipPlaneRightGrid.GridXLeft) - 7.5D);
            }
        }

        [Browsable(false)]
        public double XRight
        {
            // Below the getter.
            get
            {
                // Mirror of XLeft: grids ending at 40 and 60 with GeometryData.Right 65 give
                // min(65, 67.5) = 65.
                return Math.Min(StabilityModel.GeometryData.Right, Math.Max(this.SlipPlaneLeftGrid.GridXRight, this.SlipPlaneRightGrid.GridXRight) + 7.5D);
            }
        }

        #endregion
        #region IDisposable Members

        public virtual void Dispose()
        {
            // Disposes the tangent lines; the two grids and their Owner references are left as
            // they are.
            this.tangentLine.Dispose();
        }

        #endregion
    }
}
