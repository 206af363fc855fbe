/*
 * Configures the search area for a circular slip surface. It owns a calculation grid, a read-only
 * moved grid, a fixed point and a set of tangent lines. Each of these points back at this object
 * through Owner, and the tangent lines through TangentLinesBoundaries. The tangent lines read
 * XLeft and XRight from here: a horizontal window around the fixed point or grid, widened by 7.5
 * and clipped to the model geometry. Auto, IsVisible and both bounds read the attached
 * StabilityModel, which is passed on to the tangent lines whichever of the two is assigned.
 * Dispose clears the Owner references and disposes the tangent lines.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geometry;
using System.Drawing;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using System.Xml.Serialization;
using Quarovan.Standard.EventPublisher;
using System.Linq.Expressions;
using Quarovan.Geotechnics.Soils;


namespace Quarovan.Stability
{
    /// <summary>
    /// Circle for the calculation of the safety factor for sliding.
    /// </summary>
    public class SlipCircle : GeometryObject, IVisibleEnabled, ITangentLinesBoundaries, ISlipCircleGridOwner, IDisposable
    {
        private bool auto;

        /// <summary>
        /// Marked read-only at creation, and the setter marks any replacement read-only too, so
        /// this grid stays non-editable unless its IsReadOnly is changed directly.
        /// </summary>
        private SlipCircleGrid movedSlipCircleGrid = new SlipCircleGrid {Color = Color.LightCoral, IsReadOnly = true};


        private GridOrientation orientation;

        private SlipCircleFixedPoint slipCircleFixedPoint = new SlipCircleFixedPoint();

        private SlipCircleGrid slipCircleGrid = new SlipCircleGrid();

        private SlipCircleTangentLine slipCircleTangenTLine = new SlipCircleTangentLine();
        /// <summary>
        /// Not serialized (the property carries XmlIgnore). Without it, Auto reads false, IsVisible
        /// hides everything, and XLeft and XRight cannot be computed.
        /// </summary>
        private StabilityModel stabilityModel;

        public SlipCircle()
        {
            // Suppresses events while the child objects are named and wired, so constructing a
            // SlipCircle publishes no change notifications.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                SlipCircleGrid.Name = "Calculation Grid";
                SlipCircleTangentLine.Name = "Calculation Tangent Lines";
                SlipCircleFixedPoint.Name = "Fixed Point";
                // Lets the tangent lines ask this object for XLeft and XRight.
                SlipCircleTangentLine.TangentLinesBoundaries = this;

                slipCircleGrid.Owner = this;
                movedSlipCircleGrid.Owner = this;
                slipCircleFixedPoint.Owner = this;
            });
        }

        [XmlElement("FixedPoint")]
        [Browsable(false)]
        public SlipCircleFixedPoint SlipCircleFixedPoint
        {
            get { return slipCircleFixedPoint; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipCircleFixedPoint");
                slipCircleFixedPoint = value;
                // Rewires Owner so the incoming fixed point refers back to this circle, as the
                // constructor does for the initial one.
                slipCircleFixedPoint.Owner = this;
                DataEventPublisher.AfterChange(this, "SlipCircleFixedPoint");
            }
        }

        [XmlElement("CalculationGrid")]
        [Browsable(false)]
        public SlipCircleGrid SlipCircleGrid
        {
            get { return slipCircleGrid; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipCircleGrid");
                slipCircleGrid = value;
                slipCircleGrid.Owner = this;
                DataEventPublisher.AfterChange(this, "SlipCircleGrid");
            }
        }

        [Browsable(false)]
        public SlipCircleGrid MovedSlipCircleGrid
        {
            get { return movedSlipCircleGrid; }
            set
            {
                if (value != null)
                {
                    // Forces any incoming grid to read-only before it is stored.
                    value.IsReadOnly = true;
                }
                DataEventPublisher.BeforeChange(this, "MovedSlipCircleGrid");
                movedSlipCircleGrid = value;
                movedSlipCircleGrid.Owner = this;
                DataEventPublisher.AfterChange(this, "MovedSlipCircleGrid");
            }
        }

        public virtual bool Auto
        {
            // True only when a model is attached, its CalculationModel is RTO and the stored flag
            // is set. The flag itself survives a switch to another calculation model and takes
            // effect again once RTO is selected.
            get { return (stabilityModel != null) && (stabilityModel.CalculationModel == CalculationModel.RTO) && auto; }

            set { this.SetAndNotify(out auto, value, s=> s.Auto); }
        }

        public GridOrientation Orientation
        {
            get { return orientation; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Orientation");
                orientation = value;
                DataEventPublisher.AfterChange(this, "Orientation");
            }
        }

        #region IVisibleEnabled Members

        /// <summary>
        /// Description:
        /// Checks whether the property can be enabled.
        /// </summary>
        /// <param name="property">The property to check.</param>
        /// <returns>True if the property can be enabled, otherwise false.</returns>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "Orientation":
                    // Orientation can be edited only while Auto reports true.
                    return Auto;
                case "SlipCircleFixedPoint":
                    return slipCircleFixedPoint.UseFixedPoint;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Description:
        /// Checks whether the property can be shown.
        /// </summary>
        /// <param name="property">The property to check.</param>
        /// <returns>True if the property can be shown, otherwise false.</returns>
        public bool IsVisible(string property)
        {
            // With no model attached, every property is hidden.
            if (stabilityModel == null)
            {
                return false;
            }

            switch (property)
            {
                case "Auto":
                    return stabilityModel.CalculationModel == CalculationModel.RTO;
                case "SlipCircleFixedPoint":
                    return slipCircleFixedPoint.UseFixedPoint;
                default:
                    // Any property not named above is shown only for the DStability,
                    // WaternetCreator and Other model options.
                    return stabilityModel.ModelOption == ModelOptions.DStability ||
                           stabilityModel.ModelOption == ModelOptions.WaternetCreator ||
                           stabilityModel.ModelOption == ModelOptions.Other;
            }
        }

        #endregion

        #region ITangentLinesBoundaries Members

        [XmlElement("TangentLines")]
        [Browsable(false)]
        public SlipCircleTangentLine SlipCircleTangentLine
        {
            get { return slipCircleTangenTLine; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipCircleTangentLine");
                if (slipCircleTangenTLine != null)
                {
                    // The outgoing tangent lines are disposed before the new ones are wired, so
                    // only one set stays live.
                    slipCircleTangenTLine.Dispose();
                }
                slipCircleTangenTLine = value;
                slipCircleTangenTLine.TangentLinesBoundaries = this;
                // Copies the current model across; with the StabilityModel setter below, the
                // tangent lines end up with the model whichever of the two is assigned last.
                slipCircleTangenTLine.StabilityModel = this.StabilityModel;
                DataEventPublisher.AfterChange(this, "SlipCircleTangentLine");
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set
            {
                stabilityModel = value;
                if (slipCircleTangenTLine != null)
                {
                    slipCircleTangenTLine.StabilityModel = value;
                }
            }
        }

        [Browsable(false)]
        public double XLeft
        {
            get
            {
                if (SlipCircleFixedPoint.UseFixedPoint)
                {
                    // The window is the fixed point's X minus 7.5, floored at the geometry's left
                    // edge: XFixed 20 with GeometryData.Left 0 gives max(0, 12.5) = 12.5.
                    return Math.Max(stabilityModel.GeometryData.Left, SlipCircleFixedPoint.XFixed - 7.5);
                }
                else
                {
                    return Math.Max(stabilityModel.GeometryData.Left, SlipCircleGrid.GridXLeft - 7.5);
                }
            }
        }

        [Browsable(false)]
        public double XRight
        {
            get
            {
                if (SlipCircleFixedPoint.UseFixedPoint)
                {
                    return Math.Min(stabilityModel.GeometryData.Right, SlipCircleFixedPoint.XFixed + 7.5);
                }
                else
                {
                    // GridXRight 40 with GeometryData.Right 45 gives min(45, 47.5) = 45, so the
                    // geometry edge wins when the widened grid goes past it.
                    return Math.Min(stabilityModel.GeometryData.Right, SlipCircleGrid.GridXRight + 7.5);
                }
            }
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {            
            // Clears the back references of both grids and the fixed point without disposing them;
            // only the tangent lines are disposed.
            slipCircleGrid.Owner = null;
            movedSlipCircleGrid.Owner = null;
            slipCircleFixedPoint.Owner = null;

            slipCircleTangenTLine.Dispose();
        }

        #endregion
    }
}
