/*
 * Holds the editable settings of the stability model: slip-plane geometry limits, zoning, slice
 * checks, semi-probabilistic length-effect inputs, a preconsolidation stress factor and a model
 * uncertainty stochast. Every property setter stores its value through
 * DataEventPublisherHelper.SetAndNotify2, passing the backing field, the new value and an
 * expression that names the property. The attributes order, group, format and label the properties
 * for display. ModelUncertaintyParameter is read through TransformerManager, with the owned
 * stochast's mean as the fallback, so the value the model sees can differ from that mean.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Probabilistic;

namespace Quarovan.Stability
{
    /// <summary>
    /// Class with settings for the stability model
    /// </summary>
    public class StabilitySettings
    {

        /// <summary>
        /// Left at the double default of 0. Every other numeric setting in this class starts with a
        /// nonzero value.
        /// </summary>
        private double minimalCircleLength;
        private bool createZones = true;
        private double requiredForcePointsInSlices = 0.9;
        private double dikeSectionSensitiveLengthFraction = 0.75;
        private double lengthEffectIntensity = 300;
        private double maxAllowedAngleBetweenSlices = 90;
        private double maximumSlideWidth = 1.0;
        private double minimalPlaneDepth = 2.0;
        /// <summary>
        /// The Mean of this stochast (0.98 by default) is the default value that the
        /// ModelUncertaintyParameter getter hands to TransformerManager.
        /// </summary>
        private Stochast modelUncertaintyParameterStochast = new Stochast("ModelUncertaintyParameter") { Mean = 0.98, Deviation = 0.02, DeviationType = StochastDeviationType.Relative, DistributionType = DistributionType.Normal };
        private double preconsolidationStressFactor = 1.05;

        public StabilitySettings()
        {
            // Points the initial stochast back at these settings through its Owner.
            // StabilityTransformer.GetDesignFactor reads Stochast.Owner in the same way to choose
            // a design factor.
            modelUncertaintyParameterStochast.Owner = this;
        }

        [PropertyOrder(1, 7)]        
        [Category("SemiProbabilisticProperties")]
        [Unit(UnitType.m)]
        public double LengthEffectIntensity
        {
            //LengthEffectIntensity A-lengthScaleFactor is to be applied in the determination of [Pb]:=LengthEffectIntensity * dikeSectionBreachLength
            get
            {
                return lengthEffectIntensity;
            }
            set
            {
                // The field is passed as an out argument, so the assignment happens inside the
                // helper. The lambda names the property being set.
                DataEventPublisherHelper.SetAndNotify2(this, out lengthEffectIntensity, value, x => x.LengthEffectIntensity, true, true);
            }
        }

        [Unit(UnitType.fraction)]
        [Category("SemiProbabilisticProperties")]
        [PropertyOrder(1,8)]
        public double DikeSectionSensitiveLengthFraction
        {
            get
            {   
                return dikeSectionSensitiveLengthFraction;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out dikeSectionSensitiveLengthFraction, value, x => x.DikeSectionSensitiveLengthFraction, true, true);
            }
        }

        [Category("Settings")]
        [PropertyOrder(1,2)]
        public bool CreateZones
        {
            get
            {
                return createZones;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out createZones, value, ss => ss.CreateZones, true, true);
            }
        }

        /// <summary>
        /// The Translation key spells MaximumSliceWidth while the property is MaximumSlideWidth.
        /// Both names are used as they stand, and the lambda in the setter refers to the C# name.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(1,1)]
        [Unit(UnitType.m)]
        [Translation("MaximumSliceWidth")]
        [Format("F2")]
        public double MaximumSlideWidth
        {
            get
            {
                return maximumSlideWidth;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out maximumSlideWidth, value, ss => ss.MaximumSlideWidth, true, true);
            }
        }

        #region Settings

        /// <summary>
        /// F2 is the .NET two-decimal format string. The Translation key SlipPlaneMinLength differs
        /// from the property name.
        /// </summary>
        [Format("F2")]
        [PropertyOrder(1,3)]
        [Unit(UnitType.m)]
        [Translation("SlipPlaneMinLength")]
        [Category("Settings")]
        public double MinimalCircleLength
        {
            get
            {
                return minimalCircleLength;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out minimalCircleLength, value, ss => ss.MinimalCircleLength, true, true);
            }
        }

        [PropertyOrder(1,4)]
        [Category("Settings")]
        [Format("F2")]
        [Unit(UnitType.m)]
        public double MinimalPlaneDepth
        {
            get { return minimalPlaneDepth; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out minimalPlaneDepth, value, ss => ss.MinimalPlaneDepth, true, true); }
        }

        /// <summary>
        /// Browsable(false) hides this property from property grids. The value is a fraction with a
        /// default of 0.9, shown with three decimals.
        /// </summary>
        [XmlOldName("MinReqPercForcePointsInSlices")]
        [Category("Settings")]
        [Format("F3")]
        [Unit(UnitType.fraction)]
        [Browsable(false)]
        public double RequiredForcePointsInSlices
        {
            get { return requiredForcePointsInSlices; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out requiredForcePointsInSlices, value, ss => ss.RequiredForcePointsInSlices, true, true); }
        }

        /// <summary>
        /// Also hidden from property grids, and measured in degrees, with a default of 90.
        /// </summary>
        [Browsable(false)]
        [Format("F3")]
        [Unit(UnitType.deg)]
        [Category("Settings")]
        public double MaxAllowedAngleBetweenSlices
        {
            get { return maxAllowedAngleBetweenSlices; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out maxAllowedAngleBetweenSlices, value, ss => ss.MaxAllowedAngleBetweenSlices, true, true); }
        }

        /// <summary>
        /// ReadOnly(true) only blocks editing in a property grid. The public setter can still
        /// replace the stochast from code.
        /// </summary>
        [PropertyOrder(1,5)]
        [ReadOnly(true)]
        [Category("Settings")]
        [Translation("ModelUncertaintyParameter")]
        public Stochast ModelUncertaintyParameterStochast
        {
            get
            {
                return modelUncertaintyParameterStochast;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out modelUncertaintyParameterStochast, value, ss => ss.ModelUncertaintyParameter, true, true);
            }
        }

        [Unit(UnitType.none)]
        [PropertyOrder(1,6)]
        [Format("F3")]
        [Category("Settings")]
        public double PreconsolidationStressFactor
        {
            get
            {
                return preconsolidationStressFactor;
            }
            set
            {
                // StabilityTransformer uses this as a divisor when it transforms a
                // preconsolidation stress's StressValue. With the default 1.05, a 5% quantile of
                // 105 becomes 100.
                DataEventPublisherHelper.SetAndNotify2(this, out preconsolidationStressFactor, value, ss => ss.PreconsolidationStressFactor, true, true);
            }
        }

        [Format("F3")]
        [Browsable(false)]
        [Category("Settings")]
        [Unit(UnitType.none)]
        public virtual double ModelUncertaintyParameter
        {
            get
            {
                // The stochast mean is the fallback. StabilityTransformer, for example, returns
                // defaultValue for owner types it does not check, and StabilitySettings is not
                // among them.
                return TransformerManager.GetTransformedValue<StabilitySettings>(this, s => s.ModelUncertaintyParameter, modelUncertaintyParameterStochast.Mean);
            }
        }
        #endregion
    }
}
