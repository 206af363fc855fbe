/*
 * Holds one stochast's importance-sampling variance settings, which either follow the global
 * VarianceFactor and VarianceShift of the owning ProbabilisticSettings when UseDefaultVariation is
 * true or use this entry's own values. The shift and the preferred mean are two views of one
 * stored value, converted by the stochast's GetUFromX and GetXFromU. Settings, and for most
 * members Stochast, must be set before the variance getters are read. Each instance subscribes to
 * the global after-change event and republishes a change for itself whenever its stochast or
 * owning settings change.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlNoKey]
    public class ProbabilisticStochastSettings : IVisibleEnabled
    {
        /// <summary>
        /// preferredMean and preferredRange start as NaN, meaning "not chosen"; the PreferredMean
        /// getter fills preferredMean lazily.
        /// </summary>
        private Stochast stochast = null;
        private bool useDefaultVariation = true;
        private double varianceFactor = 1;
        private double preferredMean = double.NaN;
        private double preferredRange = double.NaN;
        /// <summary>
        /// Not serialized; set by the owning ProbabilisticSettings when this entry is added to its
        /// list.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ProbabilisticSettings Settings { get; set; }

        /// <summary>
        /// Stochast for which the <see cref="VarianceFactor"/> (and thus settings)
        /// are related.
        /// </summary>
        [Browsable(false)]
        public Stochast Stochast
        {
            get { return stochast; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Stochast");
                stochast = value;
                DataEventPublisher.AfterChange(this, "Stochast");
            }
        }

        /// <summary>
        /// Name of the associated stochast
        /// </summary>
        [PropertyOrder(0,1)]
        public string Name => stochast.Name;

        /// <summary>
        /// True by default, so a new entry follows the global variance settings until this is
        /// switched off.
        /// </summary>
        [PropertyOrder(1, 0)]
        public bool UseDefaultVariation
        {
            get { return useDefaultVariation; }
            set
            {
                DataEventPublisher.BeforeChange(this, "UseDefaultVariation");
                useDefaultVariation = value;
                DataEventPublisher.AfterChange(this, "UseDefaultVariation");
            }
        }

        /// <summary>
        /// With default variation on, returns the global factor and ignores the stored one; the
        /// setter still stores its value, which takes effect once UseDefaultVariation is false.
        /// Example: set 2.0 while default is on and it reads 1.5; switch default off and it reads
        /// 2.0.
        /// </summary>
        [PropertyOrder(1, 3)]
        [Format("G5")]
        [XmlIgnore]
        public double VarianceFactor
        {
            get
            {
                if (useDefaultVariation)
                {
                    return Settings.VarianceFactor;
                }
                return varianceFactor;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "VarianceFactor");
                varianceFactor = value;
                DataEventPublisher.AfterChange(this, "VarianceFactor");
            }
        }

        /// <summary>
        /// Has no field of its own: with own variation the getter returns the u of PreferredMean,
        /// and the setter stores the x for the given u in preferredMean without raising change
        /// events. Example: setting 1.0 stores the x the stochast maps to u = 1.0.
        /// </summary>
        [PropertyOrder(1, 4)]
        [Format("G5")]
        [XmlIgnore]
        public double VarianceShift
        {
            get
            {
                if (useDefaultVariation)
                {
                    return Settings.VarianceShift;
                }
                return stochast.GetUFromX(PreferredMean);
            }
            set
            {
                preferredMean = stochast.GetXFromU(value);
            }
        }

        /// <summary>
        /// With default variation on, returns the x of the global VarianceShift. Otherwise a NaN
        /// value is filled with the x at u = 0, written from inside the getter without events, when
        /// a stochast is present; with no stochast it stays NaN.
        /// </summary>
        [PropertyOrder(1, 1)]
        [Format("G5")]
        public double PreferredMean
        {
            get
            {
                if (useDefaultVariation)
                {
                    return stochast.GetXFromU(Settings.VarianceShift);
                }

                if (double.IsNaN(preferredMean) && stochast != null)
                {
                    preferredMean = stochast.GetXFromU(0.0);
                }

                return preferredMean;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PreferredMean");
                preferredMean = value;
                DataEventPublisher.AfterChange(this, "PreferredMean");
            }
        }

        [PropertyOrder(1, 2)]
        [Browsable(false)]
        [Format("G5")]
        public double PreferredRange
        {
            get { return preferredRange; }
            set
            {
                DataEventPublisher.BeforeChange(this, "PreferredRange");
                preferredRange = value;
                DataEventPublisher.AfterChange(this, "PreferredRange");
            }
        }

        /// <summary>
        /// Subscribes to the static publisher event, so every instance receives every published
        /// after-change.
        /// </summary>
        public ProbabilisticStochastSettings()
        {
            DataEventPublisher.OnAfterChange += new EventHandler<PublishEventArgs>(DataEventPublisher_OnAfterChange);
        }

        /// <summary>
        /// VarianceFactor, VarianceShift and PreferredMean are editable only when
        /// UseDefaultVariation is false; all other properties are always enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return (property != "VarianceFactor" && property != "VarianceShift" && property != "PreferredMean") || !UseDefaultVariation;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        /// <summary>
        /// Republishes a change for this entry when its stochast or owning settings change, because
        /// its derived variance values depend on both.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender == stochast || sender == Settings)
                DataEventPublisher.AfterChange(this);
        }
    }
}
