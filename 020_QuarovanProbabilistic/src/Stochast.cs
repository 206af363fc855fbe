using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Quarovan.Probabilistic.Distributions;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// <para>
    /// A stochast is a random or stochastic variable. A stochast can have one or more distribution parameters.
    /// Distribution parameters can be e.g. mean, variation, minimum or maximum. For example, wind has a certain
    /// mean and variation, or it has minimum of 0 and a maximum of 30.
    /// </para>
    /// <para>
    /// A stochast does not have one specific value, hence it is 'stochastic'. It does have the capability to
    /// generate random numbers within the defined distribution (in the interval 0-100%).
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Typical relations between parameters, to understand how parameters depend on each other are:
    /// </para>
    /// <table>
    /// <tr>
    /// <td>Minimum</td>
    /// <td>can be lower than Maximum but not lower than Shift</td>
    /// </tr>
    /// <tr>
    /// <td>Maximum</td>
    /// <td>can be higher than Minimum</td>
    /// </tr>
    /// <tr>
    /// <td>Deviation</td>
    /// <td>can be lower than Mean</td>
    /// </tr>
    /// <tr>
    /// <td>Shift</td>
    /// <td>can be lower than Mean</td>
    /// </tr>
    /// </table>
    /// </remarks>
    [TrackChanges]
    public class Stochast : IStochastProperties, IComparable, IVisibleEnabled, IDescriptive, IName, IDomain, IAssociatedProperty, IParse
    {
        #region Fields

        /// <summary>
        /// Reflection information on the Deviation commonly used as a variation coefficient to store during a session.
        /// Fetching anew every time it is used takes a long time.
        /// </summary>
        private static readonly BindPropertyInfo deviationPropertyInfo = PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), nameof(Deviation));

        /// <summary>
        /// <para>
        /// Reflection information on the Variation to store during a session.
        /// Fetching anew every time it is used takes a long time.
        /// </para>
        /// </summary>
        private static readonly BindPropertyInfo variationPropertyInfo = PropertyInfoSupport.GetPropertyInfo(typeof(Stochast), nameof(Variation));

        /// <summary>
        /// Fixed definition of the stochast.
        /// </summary>
        private readonly StochastDefaultValues definition = new();

        /// <summary>
        /// Number of evenly spaced u steps used to build the plotted PDF and CDF values in Values.
        /// </summary>
        private readonly int maxStochastValues = 100;

        /// <summary>
        /// A list of ranges defining the upper and lower bound of each range. Ranges are filled in between the bounds.
        /// </summary>
        private readonly DelegatedList<Distributions.StochastRange> ranges = new();

        /// <summary>
        /// A cached list of stochast values.
        /// </summary>
        /// <remarks>
        /// This value has a specific purpose. It is used to cache calculations between the stochast (PDF, CDF) calculations
        /// and the values intended for plotting the PDF and CDF. It is expected that every time any of the distribution
        /// parameters change, the cached stochast values should become dirty and thus should be recalculated (on demand).
        /// </remarks>
        private readonly List<StochastValue> stochastValues = new();

        /// <summary>
        /// This flag is readonly and starts true, so Values rebuilds its list on every read.
        /// </summary>
        private readonly bool stochastValuesDirty = true;
        private BindPropertyInfo associatedPropertyInfo;
        private double correlationLength;
        private double correlationPeriod;
        private double designDeviation;
        /// <summary>
        /// NaN marks an actual value that has not been given; ToString and the XML form test for
        /// NaN in the same way on mean and deviation.
        /// </summary>
        private double actualValue = double.NaN;
        private StochastDeviationType deviationType;
        private Distribution distribution = new DeterministicDistribution();
        private DistributionType distributionType;
        private double designFactor = 1;

        /// <summary>
        /// Set to true to disable editing the deviation.
        /// </summary>
        private bool errorDisabled;

        /// <summary>
        /// Set to true to stop the mean from showing even though the stochast displays it.
        /// </summary>
        private bool errorOnly;
        /// <summary>
        /// Deviation, mean and variation start as NaN so that an unset parameter can be told apart
        /// from a real zero.
        /// </summary>
        private double deviation = double.NaN;
        private bool hasDesign;
        private double highDefinition = 0.9;
        private double lowDefinition = 0.1;
        private double maximum;
        private double mean = double.NaN;
        private BindPropertyInfo meanPropertyInfo;
        private bool meanDisabled;
        private double minimum;
        private string name = "";
        /// <summary>
        /// Starts at 2 to match the Minimum(2) rule on Observations and its XmlOmit(2) default.
        /// </summary>
        private int observations = 2;
        private double location;
        /// <summary>
        /// Scale also backs Rate as its reciprocal, so both properties write to this one field.
        /// </summary>
        private double scale = 1;
        private double shape = 1;
        private double shapeB = 1;
        private double shift;
        private BindPropertyInfo stochastPropertyInfo;
        private Quarovan.Standard.Validation.MaximumAttribute maximumAttribute;
        private Quarovan.Standard.Validation.MinimumAttribute minimumAttribute;
        private bool useActualValue;
        private bool userDefinedDefinition;
        private double variation = double.NaN;

        #endregion

        #region Constructors

        /// <summary>
        /// <para>
        /// Creates a new stochast without a name. It is expected that the name will be filled in later on from a Reliability
        /// "View" method. This method will establish the relation between a parameter and a name given a group.
        /// </para>
        /// </summary>
        public Stochast()
        {
            // The same handler runs when a range is added or removed. It links the range back to
            // this stochast and marks the distribution dirty.
            ranges.AddMethod = AddRemoveRange;
            ranges.DeleteMethod = AddRemoveRange;
        }

        /// <summary>
        /// Constructor for a stochast with a specified name.
        /// </summary>
        /// <param name="name">Preferably a camelcased name of a variable e.g. myParameter</param>
        public Stochast(string name) : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Constructor for a stochast with a specified name and deterministic value.
        /// </summary>
        /// <param name="name">Preferably a camelcased name of a variable e.g. myParameter</param>
        /// <param name="value">The intended value of the stochast</param>
        public Stochast(string name, double value) : this()
        {
            this.name = name;
            Mean = value;
        }

        /// <summary>
        /// Constructor for a stochast with a specified distribution, and an array of values.
        /// The first value is the mean, the second the deviation, the third the minimum value,
        /// and the fourth the maximum value.
        /// </summary>
        /// <param name="distributionType">Distribution</param>
        /// <param name="values">Array of values</param>
        public Stochast(DistributionType distributionType, params double[] values) : this(string.Empty,
            distributionType, values) { }

        /// <summary>
        /// Constructor for a stochast with a specified name, distribution, and an array of values.
        /// The first value is the mean, the second the deviation, the third the minimum value,
        /// and the fourth the maximum value.
        /// </summary>
        /// <param name="name">Preferably a camelcased name of a variable e.g. myParameter</param>
        /// <param name="distributionType">Distribution</param>
        /// <param name="values">Array of values</param>
        public Stochast(string name, DistributionType distributionType, params double[] values) : this()
        {
            Name = name;
            // The distribution type is set before the values. The setter replaces the distribution
            // object, and the Mean setter runs against whatever distribution is current.
            DistributionType = distributionType;

            if (values.Length > 0)
            {
                // Only the mean goes through its property, so it can reach a bound owner property.
                // Deviation, minimum and maximum are written straight to the fields, which raises
                // no change events and skips derived-property handling.
                Mean = values[0];
            }

            if (values.Length > 1)
            {
                deviation = values[1];
            }

            if (values.Length > 2)
            {
                minimum = values[2];
            }

            if (values.Length > 3)
            {
                maximum = values[3];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The correlation coefficients of this stochast.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double[] Correlation { get; set; } = new double[0];

        /// <summary>
        /// The index of this stochast, used for ordering.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int Index { get; set; } = -1;

        /// <summary>
        /// The group this stochast resides.
        /// </summary>
        [PropertyOrder(0, 0)]
        [ReadOnly(true)]
        [Group]
        [XmlOrder(1)]
        public object Owner { get; set; }

        [Browsable(false)]
        public virtual string AssociatedPropertyName
        {
            get
            {
                // With no name yet, the owner's property metadata is resolved, since that can
                // assign the name from the associated property. This version runs even while event
                // publishing is stopped.
                if (string.IsNullOrEmpty(name))
                {
                    InitializePropertyInfoForStochastName();
                }

                return name;
            }
        }

        /// <summary>
        /// Gets a translated name for a stochast. The formatted name consists of the translated name of the
        /// stochast as defined by its <see cref="AssociatedPropertyName"/>. The updated could e.g. look like
        /// 'Breach width' instead of WidthStochast, or the unit could be specified if available, 'Breach width (m)'.
        /// </summary>
        [PropertyOrder(0, 1)]
        [Label("Name")]
        [Translation("Name")]
        public string TranslatedName
        {
            get
            {
                InitializePropertyInfo();

                // The label and unit come from the owner property that holds this stochast.
                // Without an owner, the raw name is used.
                if (Owner != null && stochastPropertyInfo != null)
                {
                    return stochastPropertyInfo.GetLabel(Owner) + " " +
                        stochastPropertyInfo.GetUnitString(Owner);
                }

                return name;
            }
        }

        /// <summary>
        /// <para>
        /// The distribution type of a stochast defines the shape of the distribution. E.g. if the stochast should cover
        /// the whole range of the real numbers the distribution would most likely be a normal distribution.
        /// </para>
        /// </summary>
        [Label("Distribution")]
        [PropertyOrder(1, 0)]
        [XmlOrder(10)]
        public DistributionType DistributionType
        {
            get => distributionType;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(DistributionType));

                distributionType = value;
                // Each type change swaps in a fresh distribution object. All derived-property,
                // visibility and validity checks then follow the new type.
                distribution = DistributionLibrary.GetDistribution(distributionType);

                DataEventPublisher.AfterChange(this, nameof(DistributionType));

                // The owner is notified under the name of its property that holds this stochast,
                // so views bound to that property refresh as well.
                if (Owner != null && stochastPropertyInfo != null)
                {
                    DataEventPublisher.AfterChange(Owner, stochastPropertyInfo.Name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the variation value.
        /// </para>
        /// </summary>
        /// <remarks>
        /// The variation with a sign. When it is not set, it is derived from the <see cref="Deviation"/> property.
        /// (See constructors or setter of <see cref="XMLVariation"/>)
        /// </remarks>
        /// <value>The variation.</value>
        [XmlIgnore]
        [Browsable(false)]
        [Unit(UnitType.Percentage)]
        [Format("G5")]
        [Clearable]
        public double Variation
        {
            get
            {
                // The ratio is undefined when the mean is zero, so the stored variation is
                // returned as it was set.
                if (Mean == 0)
                {
                    return variation;
                }

                // Example: deviation 2 and mean 10 give 0.2, and deviation -2 gives -0.2. The sign
                // of the deviation is kept, while the magnitude comes from the absolute ratio.
                return Math.Abs(Deviation / Mean) * GetSign(Deviation);
            }
            set
            {
                variation = value;
                // Example: with mean 10, a variation of 0.2 gives deviation 2 and -0.2 gives -2.
                // The field is still stored so a zero mean can return it.
                Deviation = Math.Abs(Mean * value) * GetSign(value);
            }
        }

        /// <summary>
        /// Gets or sets the variation, for xml serialization
        /// </summary>
        [XmlElement("Variation")]
        [XmlOmit(0.0)]
        [Browsable(false)]
        [XmlOrder(15)]
        public double XMLVariation
        {
            // The variation is written only when the mean is zero. In every other case the
            // deviation element already carries it, and 0 is omitted from the XML.
            get => Mean == 0 ? variation : 0;
            set => Variation = value;
        }

        /// <summary>
        /// An editable property that acts similarly to <see cref="Deviation"/>. Both properties can be used.
        /// </summary>
        [Translation("Deviation")]
        [XmlIgnore]
        [Minimum(0, true)]
        [PropertyOrder(1, 2)]
        [Format("G5")]
        public double DeviationVariation
        {
            // One editable field for both modes: in Relative mode it shows and edits the
            // variation, otherwise the absolute deviation.
            get => DeviationType == StochastDeviationType.Relative ? Variation : Deviation;
            set
            {
                if (DeviationType == StochastDeviationType.Relative)
                {
                    Variation = value;
                }
                else
                {
                    Deviation = value;
                }
            }
        }

        /// <remarks>
        /// Must be defined AFTER the Deviationproperty for correct serialization
        /// as the order of serializing Variation/Deviation/DeviationType might already be set
        /// to Variation/Deviation/DeviationType, in which case the Deviation/Variation are mixed up,
        /// as the assignment of "Variation" and "Deviation" properties depend on the "DeviationType".
        /// </remarks>
        [Browsable(false)]
        [XmlOmit(StochastDeviationType.Absolute)]
        [XmlOrder(12)]
        public StochastDeviationType DeviationType
        {
            get => deviationType;
            set
            {
                // Any owner bound to this stochast is told, using the stochast's name, so the
                // owner's display picks up the new mode.
                DataEventPublisherHelper.SetAndNotify2(this, out deviationType, value, s => s.DeviationType);

                deviationType = value;

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// Bindable property for the combobox, supply the string representation of the DeviationType.
        /// </summary>
        [PropertyOrder(1, 3)]
        [XmlIgnore]
        [Domain]
        [Translation("DeviationType")]
        public string DeviationTypeString
        {
            get
            {
                if (DeviationType == StochastDeviationType.Relative)
                {
                    return variationPropertyInfo.GetUnitString(this);
                }

                return deviationPropertyInfo.GetUnitString(this);
            }
            set
            {
                // Only an exact match with the deviation unit string selects Absolute. Any other
                // text, including an empty one, selects Relative.
                if (value == deviationPropertyInfo.GetUnitString(this))
                {
                    DeviationType = StochastDeviationType.Absolute;
                }
                else
                {
                    DeviationType = StochastDeviationType.Relative;
                }
            }
        }

        /// <summary>
        /// A stochast has correlation coefficients for all other stochasts. If the stochast is the first stochast in
        /// the group the correlation coefficients should be empty.
        /// </summary>
        /// <remarks>
        /// In general if a stochast has n correlation coefficients <br />
        /// a stochast has n - 1 correlation coefficients.
        /// If the stochast is not the first stochast in the group its correlation coefficients should not be empty.<br />
        /// </remarks>
        [Browsable(false)]
        [XmlOrder(60)]
        public string XmlCorrelation
        {
            // The correlation row is stored as a one-row table. Reading back takes the first row.
            get => Support.ArrayToString(new List<double[]> { Correlation });
            set => Correlation = Support.StringToArray(value)[0];
        }

        /// <summary>
        /// The P10 value of the stochast, which is <see cref="GetXFromP"/> with 10%.
        /// This property is calculated from the value of <see cref="GetXFromP"/>.
        /// </summary>
        [Label("10 %")]
        [PropertyOrder(2, 2)]
        [Format("G5")]
        [Browsable(false)]
        public double P10Value => GetXFromP(0.1);

        /// <summary>
        /// The P50 value of the stochast, which is <see cref="GetXFromP"/> with 50%.
        /// This property is calculated from the value of <see cref="GetXFromP"/>.
        /// </summary>
        [Label("50 %")]
        [PropertyOrder(2, 3)]
        [Format("G5")]
        [Browsable(false)]
        public double P50Value => GetXFromP(0.5);

        /// <summary>
        /// The P90 value of the stochast, which is <see cref="GetXFromP"/> with 90%.
        /// This property is calculated from the value of <see cref="GetXFromP"/>.
        /// </summary>
        [Label("90 %")]
        [PropertyOrder(2, 4)]
        [Format("G5")]
        [Browsable(false)]
        public double P90Value => GetXFromP(0.9);

        /// <summary>
        /// The Low value of the stochast, which is <see cref="GetXFromP"/> with <see cref="LowDefinition"/>.
        /// This property is calculated from the value of <see cref="GetXFromP"/>.
        /// </summary>
        [Clearable]
        [PropertyOrder(2, 5)]
        [Format("G5")]
        [Browsable(false)]
        public double LowValue => GetXFromP(LowDefinition);

        /// <summary>
        /// The High value of the stochast, which is <see cref="GetXFromP"/> with <see cref="HighDefinition"/>.
        /// This property is calculated from the value of <see cref="GetXFromP"/>.
        /// </summary>
        [Format("G5")]
        [PropertyOrder(2, 6)]
        [Browsable(false)]
        public double HighValue => GetXFromP(HighDefinition);

        /// <summary>
        /// <para>
        /// Gets or sets the value denoting the strength of correlation in its length direction.
        /// </para>
        /// </summary>
        /// <remarks>
        /// If the correlation between * is residing between 0 (full uncorrelated) and 1 (fully correlated)
        /// with random variables X_1 ... X_n, either located in points L_1 ... L_n, and with a correlation
        /// length g, The covariance function is defined as "COR(X_i, X_j) = COR = e^{-\frac{d^2}{g^2}}
        /// in which d is the distance between L_i and L_j.
        /// </remarks>
        [Unit(UnitType.Length)]
        [Format("G5")]
        [XmlOmit(0)]
        [PropertyOrder(3, 1)]
        [XmlIgnore]
        [ReadOnly(true)]
        public double CorrelationLength
        {
            get => correlationLength;
            // Changes go through the change publisher so tracked edits and bound views see them.
            set => DataEventPublisherHelper.SetAndNotify2(this, out correlationLength, value,
                s => s.CorrelationLength);
        }

        /// <summary>
        /// Gets or sets the correlation value to correlate input to the same parameter time stamps
        /// in case timeseries are applied.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the correlation between * is residing between 0 (full uncorrelated) and 1 (fully correlated)
        /// with random variables X_1, ... X_n, the correlation in temporal units T is determined as "COR(x_1, x_2)
        /// = 2^{-\frac{t}{T}}" where t is the difference in temporal units between observations.
        /// </para>
        /// <para>
        /// This value is ignored in case different stochast parameters have different timestamps.
        /// </para>
        /// </remarks>
        [Unit(UnitType.None)]
        [Format("G5")]
        [Minimum(-1, true)]
        [Maximum(1, true)]
        [XmlOmit(0)]
        [PropertyOrder(3, 2)]
        [ReadOnly(true)]
        public double FixedLengthCorrelation => CorrelationGroup == null ? 0 : CorrelationGroup.FixedLengthCorrelation;

        /// <summary>
        /// Gets or sets the temporal correlation period in 1/temporal unit where the correlation is defined.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the correlation between * is residing between 0 (full uncorrelated) and 1 (fully correlated)
        /// with random variables X_1, ... X_n, the correlation in temporal units T is determined as "COR(x_1, x_2)
        /// = 2^{-\frac{t}{T}}" where t is the difference in temporal units between observation.
        /// </para>
        /// <para>
        /// This value is ignored in case different stochast parameters have different timestamps.
        /// </para>
        /// </remarks>
        [Unit(UnitType.Time)]
        [Format("G5")]
        [XmlOmit(0)]
        [PropertyOrder(3, 3)]
        [XmlIgnore]
        [ReadOnly(true)]
        public double CorrelationPeriod
        {
            get => correlationPeriod;
            set => DataEventPublisherHelper.SetAndNotify2(this, out correlationPeriod, value,
                s => s.CorrelationPeriod);
        }

        /// <summary>
        /// Gets or sets the temporal correlation between stochast parameters with identical time stamps and name.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the correlation between * is residing between 0 (full uncorrelated) and 1 (fully correlated)
        /// with random variables (X_{i,t_1, ... X{i,t_n}, correlated to random variables (X_{j, t_1}, ..., X_{j, t_n}),
        /// then COR(X_{i, t_i}, X_{j, t_j}) = COR.
        /// </para>
        /// <para>
        /// This value is ignored in case different stochast parameters have different timestamps.
        /// </para>
        /// </remarks>
        [Unit(UnitType.None)]
        [Format("G5")]
        [Minimum(-1, true)]
        [Maximum(1, true)]
        [XmlOmit(0)]
        [PropertyOrder(3, 4)]
        [ReadOnly(true)]
        public double FixedTemporalCorrelation => CorrelationGroup == null
            ? 0
            : CorrelationGroup.FixedTemporalCorrelation;

        /// <summary>
        /// The group of stochasts is correlated with this stochast.
        /// </summary>
        [Browsable(false)]
        public CorrelationGroup CorrelationGroup { get; set; }

        /// <summary>
        /// Gets or sets the multiplicating factor in a design point.
        /// </summary>
        [Minimum(0, true)]
        [Maximum(1e6, true)]
        [Format("G5")]
        [XmlOmit(1.0)]
        [XmlOrder(80)]
        public double DesignFactor
        {
            get => designFactor;
            set => DataEventPublisherHelper.SetAndNotify2(this, out designFactor, value, s => s.DesignFactor);
        }

        /// <summary>
        /// Gets or sets the additive differing factor in a design point.
        /// </summary>
        [Minimum(-100, true)]
        [Maximum(1e6, true)]
        [Format("G5")]
        [XmlOmit(0.0)]
        public double DesignDeviation
        {
            get => designDeviation;
            set => DataEventPublisherHelper.SetAndNotify2(this, out designDeviation, value, s => s.DesignDeviation);
        }

        /// <summary>
        /// Gets a list of values of type <see cref="StochastValue"/> that can be used to specifically plot the PDF and
        /// CDF. <see cref="IStochastProperties.Values"/>
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<StochastValue> Values
        {
            get
            {
                // The list is cleared and refilled in place, so callers holding the returned
                // reference see the new values.
                if (stochastValuesDirty)
                {
                    // first clear the values
                    stochastValues.Clear();

                    // then fill with new values
                    if (distribution.IsValid(this))
                    {
                        double uMin = distribution.GetMinUForDisplay(this);
                        double uMax = distribution.GetMaxUForDisplay(this);
                        // Example: a display range from -5 to 5 in u gives du = 0.1. The loop
                        // covers u = -5 up to 4.9, so the upper end itself is not sampled.
                        double du = (uMax - uMin) / maxStochastValues;

                        for (int i = 0; i < maxStochastValues; i++)
                        {
                            var u = uMin + i * du;
                            var x = GetXFromU(u);
                            var fu = GetPDFFromX(x);
                            var quantile = Reliability.GetPQFromU(u).p;
                            // Points where the density is NaN are skipped rather than plotted. The
                            // list can therefore hold fewer than 100 sampled points.
                            if (double.IsNaN(fu))
                            {
                                continue;
                            }

                            stochastValues.Add(new StochastValue(x, fu, quantile));
                        }

                        // Special points of the distribution are appended after the sampled ones.
                        // The final sort puts everything in order for plotting.
                        stochastValues.AddRange(distribution.GetSpecialPoints(this));
                    }

                    stochastValues.Sort();
                }

                return stochastValues;
            }
        }

        /// <remarks>
        /// This property should be marked as XmlOmit, but this is not allowed for StochastDefaultValues,
        /// as this property should be deserialized equally to the default value.
        /// </remarks>
        [Browsable(false)]
        [XmlOmit(false)]
        [XmlOrder(8)]
        public bool MeanDisabled
        {
            get
            {
                // Reading the flag first resolves the owner metadata, because the
                // StochastAttribute on the owner property can override it.
                InitializePropertyInfo();
                return meanDisabled;
            }
            set
            {
                if (value)
                {
                    // The metadata is resolved before storing. Resolving resets this flag from the
                    // attribute and would otherwise overwrite a value just set.
                    InitializePropertyInfo();
                }

                meanDisabled = value;
            }
        }

        [Browsable(false)]
        [XmlOmit(false)]
        public bool ErrorDisabled
        {
            get
            {
                // This flag has no setter. It comes only from the StochastAttribute on the owner
                // property.
                InitializePropertyInfo();
                return errorDisabled;
            }
        }

        [Browsable(false)]
        [XmlOmit(false)]
        [XmlOrder(9)]
        public bool ErrorOnly
        {
            get
            {
                InitializePropertyInfo();
                return errorOnly;
            }

            set
            {
                if (value)
                {
                    // Same order as for MeanDisabled: the attribute is read first so that an
                    // explicit true set here is not replaced by it.
                    InitializePropertyInfo();
                }

                errorOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use actual value].
        /// </summary>
        /// <value><c>true</c> if [use actual value]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [XmlOmit(false)]
        [XmlOrder(10)]
        public bool UseActualValue
        {
            get => useActualValue;
            set => DataEventPublisherHelper.SetAndNotify2(this, out useActualValue, value, (x) => x.UseActualValue);
        }

        /// <summary>
        /// Gets or sets the actual value.
        /// </summary>
        /// <value>The actual value.</value>
        [XmlAttribute]
        [Format("G5")]
        [XmlOrder(5)]
        [Clearable]
        public double ActualValue
        {
            get => actualValue;
            set => DataEventPublisherHelper.SetAndNotify2(this, out actualValue, value, (x) => x.ActualValue);
        }

        /// <summary>
        /// <para>
        /// The low <see cref="Standard.Reliability"/> definition. This is the <see cref="Standard.Reliability"/> at the end of the low range.
        /// </para>
        /// </summary>
        [Format("G5")]
        [Minimum(0.0001, true)]
        [Maximum("HighDefinition", true)]
        [Unit(UnitType.Percentage)]
        [NotClear]
        [Browsable(false)]
        [XmlIgnore]
        public double LowDefinition
        {
            // Without a user definition, the shared defaults apply and the local field is ignored.
            get => UserDefinedDefinition ? lowDefinition : StochastDefaultValues.Definition.LowDefinition;

            set
            {
                // Writes are dropped unless UserDefinedDefinition is true, so that flag has to be
                // set before the definition itself.
                if (UserDefinedDefinition)
                {
                    DataEventPublisherHelper.SetAndNotify2(this, out lowDefinition, value, s => s.LowDefinition);
                }
            }
        }

        /// <summary>
        /// how the user has defined the low reliability definition (what the object itself containts)
        /// </summary>
        [Browsable(false)]
        [XmlElement("LowDefinition")]
        [XmlOmit(0.1)]
        public double UserLowDefinition
        {
            // This member reads and writes the field directly for XML, so a user value survives
            // loading even while UserDefinedDefinition is still false.
            get => lowDefinition;
            set => lowDefinition = value;
        }

        /// <summary>
        /// <para>
        /// The high reliability definition. This is the reliability at the start of the high range.
        /// </para>
        /// </summary>
        [Format("G5")]
        [Minimum("LowDefinition", true)]
        [Maximum(0.9999, true)]
        [Unit(UnitType.Percentage)]
        [NotClear]
        [Browsable(false)]
        [XmlIgnore]
        public double HighDefinition
        {
            get => UserDefinedDefinition ? highDefinition : StochastDefaultValues.Definition.HighDefinition;

            set
            {
                if (UserDefinedDefinition)
                {
                    DataEventPublisherHelper.SetAndNotify2(this, out highDefinition, value, s => s.HighDefinition);
                }
            }
        }

        /// <summary>
        /// how the user has defined the high reliability definition (what the object itself containts)
        /// </summary>
        [Browsable(false)]
        [XmlElement("HighDefinition")]
        [XmlOmit(0.9)]
        [XmlOrder(41)]
        public double UserHighDefinition
        {
            get => highDefinition;
            set => highDefinition = value;
        }

        /// <summary>
        /// <para>
        /// Indicates that the <see cref="HighDefinition"/> and <see cref="LowDefinition"/> are specified by the
        /// user of the stochast.
        /// </para>
        /// </summary>
        [Browsable(false)]
        [XmlOmit(false)]
        [XmlOrder(40)]
        public virtual bool UserDefinedDefinition
        {
            get => userDefinedDefinition;
            set => DataEventPublisherHelper.SetAndNotify2(this, out userDefinedDefinition, value,
                s => s.UserDefinedDefinition);
        }

        /// <summary>
        /// <para>
        /// Defines the horizontal centering of the distribution.
        /// </para>
        /// </summary>
        /// <remarks>
        /// Not accessible because the value is only supplied when necessary through xml writing by using
        /// <see cref="XMLLocation"/>. see also AnalyticalDistribution.SetOmittedProperties
        /// </remarks>
        [Format("G5")]
        [PropertyOrder(1, 8)]
        [XmlIgnore]
        public double Location
        {
            get
            {
                // Some distributions compute Location from their other parameters. Then the stored
                // field is ignored and a write is sent to the distribution.
                return distribution.IsDerivedProperty(nameof(Location))
                    ? distribution.GetDerivedValue(this, nameof(Location))
                    : location;
            }
            set
            {
                if (distribution.IsDerivedProperty(nameof(Location)))
                {
                    // While publishing is stopped, for example during loading, a derived value is
                    // not pushed back. Doing so would rewrite the independent parameters being
                    // restored.
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        distribution.SetDerivedValue(this, nameof(Location), value);
                    }
                }
                else
                {
                    DataEventPublisherHelper.SetAndNotify2(this, out location, value, s => s.Location);
                }

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <remarks>
        /// Keep as property to refresh its value outside initialization.
        /// </remarks>
        [Label("Name")]
        [Browsable(false)]
        [ReadOnly(true)]
        [PropertyOrder(1, 999)]
        [XmlOrder(2)]
        public virtual string Name
        {
            get
            {
                // An empty name is filled lazily from the owner metadata, which can copy the
                // associated property name into the field.
                if (string.IsNullOrEmpty(name))
                {
                    InitializePropertyInfo();
                }

                return name;
            }

            set => name = value;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the mean value of the stochast. The mean value is a distribution property stating the mean value
        /// of the distribution given the distribution type and properties defining that distribution type. So for a
        /// normal distribution the mean value specifies the mean value of the normal distribution. However for a lognormal
        /// distribution the mean value specifies the mean value in the lognormal distribution in logarithmic space.
        /// </para>
        /// </summary>
        /// <remarks>
        /// This property attempts to bind to the associated property, if the associated object has been assigned by <see cref="Owner"/>
        /// and a fitting associated property is found.
        /// </remarks>
        [XmlIgnore]
        [Format("G5")]
        [PropertyOrder(1, 1)]
        [Clearable]
        public virtual double Mean
        {
            get
            {
                InitializePropertyInfo();

                // When the owner declares a mean property, the mean lives on the owner and this
                // field is ignored on reading.
                if (Owner != null && meanPropertyInfo != null)
                {
                    return (double)meanPropertyInfo.GetValue(Owner, null);
                }

                return mean;
            }

            set
            {
                InitializePropertyInfo();

                // In Relative mode the deviation is rescaled before the mean changes. It has to
                // happen first, because the variation is still read from the old mean. Example:
                // mean 10, deviation 2 and new mean 20 give deviation 4. The sign is dropped.
                if (DeviationType == StochastDeviationType.Relative)
                {
                    var factor = DeviationVariation;
                    deviation = Math.Abs(factor * value);
                }

                DataEventPublisherHelper.SetAndNotify2(this, out mean, value, s => s.Mean);

                // The value is copied to the owner's mean property only while that property is
                // enabled. The local field is updated in either case.
                if (Owner != null && meanPropertyInfo != null && meanPropertyInfo.IsEnabled(Owner))
                {
                    meanPropertyInfo.SetValue(Owner, value, null);
                }

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// Gets or sets the deviation value of the stochast. The deviation is a distribution property stating the deviation
        /// value of the distribution given the distribution type and properties defining that distribution type. So for
        /// a normal distribution the deviation specifies the standard deviation of the normal distribution. However for
        /// a lognormal distribution the deviation specifies the deviation in the lognormal distribution in logarithmic
        /// space, effectively it specifies the standard deviation in the log normal distribution.
        /// </para>
        /// <para>
        /// This property is not bindable (yet). Because of its definition it should probably only be bindable to a Stochast
        /// which belongs to another Stochast and exposes the Stochast directly. Meaning that Stochast A in Stochast B has
        /// this property bound to Stochast B. The property name to specify is "ThisStochastFromB.Deviation".
        /// </para>
        /// </summary>
        [Format("G5")]
        [XmlOldName(new[] { "Par2" })]
        [Browsable(false)]
        [XmlOrder(16)]
        [Clearable]
        public virtual double Deviation
        {
            get => deviation;

            set
            {
                // The before and after events around the write let change tracking record the old
                // and new value.
                DataEventPublisher.BeforeChange(this, nameof(Deviation));
                deviation = value;
                DataEventPublisher.AfterChange(this, nameof(Deviation));

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The minimum value is a distribution property stating the smallest value in the stochast definition. So as in
        /// the case of a lognormal distribution, where the log minimum value is 0 (log_x(1) = 0), the lower 0.0001 %
        /// range limit results in a value of 1, which is the minimum of the lognormal distribution. Note that Minimum
        /// values of -inf indicate the lower limit of the distribution.
        /// </para>
        /// </summary>
        [Format("G5")]
        [PropertyOrder(1, 4)]
        [XmlIgnore]
        [Maximum("Maximum", true)]
        public double Minimum
        {
            get
            {
                return distribution.IsDerivedProperty(nameof(Minimum))
                    ? distribution.GetDerivedValue(this, nameof(Minimum))
                    : minimum;
            }
            set
            {
                // Same rule as Location: a derived minimum is routed to the distribution, and it
                // is not pushed while publishing is stopped.
                if (distribution.IsDerivedProperty(nameof(Minimum)))
                {
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        distribution.SetDerivedValue(this, nameof(Minimum), value);
                    }
                }
                else
                {
                    DataEventPublisher.BeforeChange(this, nameof(Minimum));
                    minimum = value;
                    DataEventPublisher.AfterChange(this, nameof(Minimum));
                }

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The maximum value is a distribution property stating the largest value in the stochast definition. So as in
        /// the case of a lognormal distribution, where the log maximum value is an upperlimit to the mean, the upper
        /// 99.9999 % range limit results in a value of maximum value, depending on the distribution type. Note that
        /// maximum values of -inf indicate the lower limit of the distribution.
        /// </para>
        /// </summary>
        [Label("Maximum")]
        [Format("G5")]
        [PropertyOrder(1, 5)]
        [XmlIgnore]
        [Minimum("Minimum", true)]
        public double Maximum
        {
            get
            {
                return distribution.IsDerivedProperty(nameof(Maximum))
                    ? distribution.GetDerivedValue(this, nameof(Maximum))
                    : maximum;
            }
            set
            {
                // Same rule as Minimum, applied to the upper bound.
                if (distribution.IsDerivedProperty(nameof(Maximum)))
                {
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        distribution.SetDerivedValue(this, nameof(Maximum), value);
                    }
                }
                else
                {
                    DataEventPublisher.BeforeChange(this, nameof(Maximum));
                    maximum = value;
                    DataEventPublisher.AfterChange(this, nameof(Maximum));
                }

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The shift is a distribution property stating the smallest value in the stochast definition. Often the output
        /// value may not be smaller than the shift, such as in a lognormal distribution, where the bound is usually
        /// set on 0. Thus in this case the shift is usually set to 0.
        /// </para>
        /// </summary>
        [Label("Shift")]
        [Format("G5")]
        [PropertyOrder(1, 6)]
        [Maximum("Mean", true)]
        [XmlOrder(20)]
        public double Shift
        {
            get => shift;

            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out shift, value, s => s.Shift);

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The rate is a low level parameter stating the rate value in either e.g. exponential or logistic distributions.
        /// The rate is defined as 1/<see cref="Scale"/>. Therefore changing the Rate effectively changes the Scale.
        /// </para>
        /// </summary>
        [Format("G5")]
        [PropertyOrder(1, 7)]
        [Minimum(0.001, true)]
        [XmlIgnore]
        public double Rate
        {
            // Example: a scale of 4 reads as a rate of 0.25. The stored scale is used even when
            // the distribution derives Scale.
            get => 1d / scale;

            set
            {
                // The reciprocal is stored in scale. A rate of 0 gives an infinite scale by IEEE
                // division rather than an exception.
                DataEventPublisherHelper.SetAndNotify2(this, out scale, 1d / value, s => s.Rate);

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The scale is a low level parameter stating the scale value in either e.g. exponential or logistic distributions.
        /// So for example a scale of 1 resulting in a Rate of 1 results in an exponential function having an increase
        /// of 1 for a shift of 1 in the x direction. The scale is defined as 1/<see cref="Rate"/>. Therefore changing the
        /// Scale effectively changes the Rate.
        /// </para>
        /// </summary>
        [Format("G5")]
        [PropertyOrder(1, 9)]
        [Minimum(0.001, true)]
        [XmlIgnore]
        public double Scale
        {
            get
            {
                return distribution.IsDerivedProperty(nameof(Scale))
                    ? distribution.GetDerivedValue(this, nameof(Scale))
                    : scale;
            }
            set
            {
                // Same derived-property routing as Location. Rate, which is also 1/scale, does not
                // go through this routing.
                if (distribution.IsDerivedProperty(nameof(Scale)))
                {
                    if (!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        distribution.SetDerivedValue(this, nameof(Scale), value);
                    }
                }
                else
                {
                    DataEventPublisherHelper.SetAndNotify2(this, out scale, value, s => s.Scale);
                }

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The shape is a low level parameter stating the shape value in either e.g. normal or logistic distributions.
        /// In a normal distribution the shape is defined by the PDF's width. In a logistic distribution the shape
        /// defined's the PDF's skewness (a:b fraction).
        /// </para>
        /// </summary>
        [Format("G5")]
        [PropertyOrder(1, 10)]
        [Minimum(0.001, true)]
        [XmlOmit(1)]
        [XmlOrder(22)]
        public double Shape
        {
            get => shape;

            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out shape, value, s => s.Shape);

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// The shapeB is a low level parameter stating a second shape value in either e.g. beta or gamma distributions.
        /// In a beta distribution the shape refers to the "a" property. In a gamma distribution the shapeB refers
        /// to the shape factor "p".
        /// </para>
        /// </summary>
        [Format("G5")]
        [PropertyOrder(1, 11)]
        [Minimum(0.001, true)]
        [XmlOmit(1)]
        [XmlOrder(23)]
        public double ShapeB
        {
            get => shapeB;

            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out shapeB, value, s => s.ShapeB);

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        /// <summary>
        /// <para>
        /// Ranges define to Or ranges within a distribution. They may or may not be touching, they cannot
        /// overlap however.
        /// </para>
        /// </summary>
        [XmlOmit(0)]
        [Validate]
        [Label("Ranges")]
        [Browsable(false)]
        public IList<Distributions.StochastRange> Ranges => ranges;

        /// <summary>
        /// The number of observations is a stochastic property that can be supplied. It is only relevant in case this
        /// variable is to be used in a calculation in data based methods, for example. It has no significance in computations
        /// with this stochast.
        /// </summary>
        [XmlOmit(2)]
        [Minimum(2, true)]
        [XmlOrder(25)]
        public int Observations
        {
            get => observations;

            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out observations, value, s => s.Observations);

                if (Owner != null)
                {
                    DataEventPublisher.AfterChange(Owner, name);
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Fits this stochast based on a sample of data. This will refresh the fittable properties in accordance with the
        /// dataset and the definition of stochast properties.
        /// </summary>
        /// <param name="x">The sample of data to fit the stochast to.</param>
        public void Fit(double[] x)
        {
            // The distribution overwrites its fittable parameters on this stochast directly.
            distribution.Fit(this, x);
        }

        /// <summary>
        /// <para>
        /// Gets a value for a certain quantile value p, where p is a percentage value between
        /// 0 and 1, and the value is expressed including its physical dimension (if supplied).
        /// </para>
        /// </summary>
        /// <param name="p">The quantile value in [0,1]</param>
        /// <returns>The value expressed with its physical dimension.</returns>
        public double GetXFromP(double p)
        {
            // The distribution works with the exceedance probability 1 - p, so p = 0.9 is passed
            // on as 0.1.
            double u = Reliability.GetUFromQ(1 - p);
            return GetXFromU(u);
        }

        /// <summary>
        /// <para>
        /// Sets the value of the distribution given a certain quantile factor with the inverse normal distribution
        /// function. In Python, this would be similar to the ppf, or percent point function.
        /// </para>
        /// <para>Input:</para>
        /// <list type="bullet">
        /// <item><description>x: the value to set at that location</description></item>
        /// <item><description>p: the quantile value in [0,1]</description></item>
        /// </list>
        /// </summary>
        public void SetXAtP(double x, double p)
        {
            // Same conversion as GetXFromP. The distribution then adjusts this stochast's
            // parameters so that x sits at that u.
            double u = Reliability.GetUFromQ(1 - p);
            SetXAtU(x, u);
        }

        /// <summary>
        /// <para>
        /// Gets the mean of the distribution derived from a known p and x.
        /// </para>
        /// <para>Input:</para>
        /// <list type="bullet">
        /// <item><description>p: the quantile of the stochast the x value resides</description></item>
        /// <item><description>x: the Random Variable value expressed including its physical dimension</description></item>
        /// </list>
        /// <para>Output: the mean value of the distribution, expressed including its physical dimension.</para>
        /// </summary>
        /// <param name="p">the quantile [0,1] of the stochast the x value resides</param>
        /// <param name="x">the Random Variable value expressed including its physical dimension</param>
        /// <returns>the mean value of the distribution</returns>
        public double GetMeanFromX(double p, double x)
        {
            double u = GetUFromX(x);
            double pqU = Reliability.GetPQFromU(u).p;

            u = p / pqU;
            return GetXFromU(u);
        }

        /// <summary>
        /// Gets the value of the stochast by using an inverse normal function on the supplied u value.
        /// </summary>
        /// <remarks>In python the inverse normal function is called ppf.</remarks>
        /// <param name="u">The u value</param>
        /// <returns>The value of the stochast including the natural dimension e.g. meter</returns>
        public double GetXFromU(double u)
        {
            return distribution.GetXFromU(u, this);
        }

        /// <summary>
        /// Sets the value of the stochast so that the parametric distribution function has the requested value.
        /// </summary>
        /// <param name="x">The value of x at which the parametric function should have value u</param>
        /// <param name="u">The value to set <see cref="GetXFromU"/></param>
        public void SetXAtU(double x, double u)
        {
            distribution.SetXAtU(x, u, this);
        }

        /// <summary>
        /// Gets the value of u at the stochast value x.
        /// </summary>
        /// <param name="x">The x value to transform with the distribution function and a following normal function.</param>
        /// <returns>The value of u at the x value.</returns>
        public double GetUFromX(double x)
        {
            return distribution.GetUFromX(x, this);
        }

        public void CreateOwnCorrelationGroup()
        {
            // The new group takes this stochast's name and replaces any group it was in before.
            CorrelationGroup = new CorrelationGroup
            {
                Name = Name
            };
        }

        /// <remarks>
        /// Some distribution types do not have a mean value such as uniform.
        /// </remarks>
        public string Validate()
        {
            // An empty string means valid. Otherwise the first failing check is reported. Uniform
            // takes its range from the bounds, so its mean is not checked.
            if (DistributionType != DistributionType.Uniform && (double.IsNaN(Mean) || double.IsInfinity(Mean)))
            {
                return "Parameter " + Name + " has mean " + Mean;
            }

            // For Normal and TruncatedNormal a deviation of zero or less is rejected, as well as
            // NaN and infinity.
            if ((DistributionType == DistributionType.Normal || distributionType == DistributionType.TruncatedNormal) &&
                (Deviation <= 0 || double.IsNaN(Deviation) || double.IsInfinity(Deviation)))
            {
                return "Parameter " + Name + " has deviation " + Deviation;
            }

            if ((distributionType == DistributionType.Uniform || distributionType == DistributionType.TruncatedNormal) &&
                (double.IsNaN(Minimum) || double.IsInfinity(Minimum)))
            {
                return "Parameter " + Name + " has minimum " + Minimum;
            }

            if ((distributionType == DistributionType.Uniform || distributionType == DistributionType.TruncatedNormal) &&
                (double.IsNaN(Maximum) || double.IsInfinity(Maximum)))
            {
                return "Parameter " + Name + " has maximum " + Maximum;
            }

            // The bounds have to form a real interval, so equal bounds count as an error.
            if ((distributionType == DistributionType.Uniform || distributionType == DistributionType.TruncatedNormal) &&
                (Minimum >= Maximum))
            {
                return "Parameter " + Name + " minimum should be less than maximum: " + minimum + ", " + maximum;
            }


            return string.Empty;
        }

        [Validate]
        public Quarovan.Standard.Validation.ValidationResult[] ValidateRange()
        {
            // An empty range list is only an error for distributions that show ranges. Other types
            // pass with no results.
            if (IsVisible(nameof(Ranges)))
            {
                if (ranges.Count == 0)
                {
                    string message = string.Format(LocalizationManager.GetTranslatedText(this, "AtLeastItems{0}"), 0);

                    return new[]
                    {
                        new Quarovan.Standard.Validation.ValidationResult(ValidationResultType.Error, message)
                    };
                }

                return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
            }

            return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
        }

        [Validate]
        public Quarovan.Standard.Validation.ValidationResult[] ValidateOwner()
        {
            // The metadata is resolved even while publishing is stopped, so the messages can name
            // the associated property.
            InitializePropertyInfoForStochastName();

            if (Owner != null)
            {
                // An invalid stochast is reported as an error. A valid one that does not vary only
                // draws a warning, and that warning is not given for Deterministic.
                if (!IsValid())
                {
                    string message = string.Format(
                        LocalizationManager.GetTranslatedText(typeof(Stochast), "InvalidStochast"),
                        LocalizationManager.GetTranslatedText(Owner.GetType(), associatedPropertyInfo?.Name ?? Name));
                    return new[]
                    {
                        new Quarovan.Standard.Validation.ValidationResult(ValidationResultType.Error, message,
                            Owner, stochastPropertyInfo.Name, "stochast")
                    };
                }

                if (!IsVarying() && DistributionType != DistributionType.Deterministic)
                {
                    string message = string.Format(
                        LocalizationManager.GetTranslatedText(typeof(Stochast), "NonVaryingStochast"),
                        LocalizationManager.GetTranslatedText(Owner.GetType(), associatedPropertyInfo?.Name ?? Name));
                    return new[]
                    {
                        new Quarovan.Standard.Validation.ValidationResult(ValidationResultType.Warning, message,
                            Owner, stochastPropertyInfo.Name, "nonvaryingstochast")
                    };
                }
            }

            return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
        }

        public bool IsValid()
        {
            return distribution.IsValid(this);
        }

        [Validate]
        public Quarovan.Standard.Validation.ValidationResult[] ValidateExtremes()
        {
            // Bounds are not checked on an invalid parameter set, because quantiles and extremes
            // would mean nothing.
            if (!IsValid())
            {
                return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
            }

            if (Owner != null && stochastPropertyInfo != null)
            {
                // check minimum / maximum
                var validationResults = new List<Quarovan.Standard.Validation.ValidationResult>();

                // A varying stochast is checked through the lowest and highest values it can
                // reach. A fixed one is checked through its mean alone.
                if (IsVarying())
                {
                    // minimum
                    var eps = double.MinValue;
                    if (IsVisible(nameof(Minimum)))
                    {
                        eps = Minimum;
                    }

                    // When a shift is shown, the higher of the stored minimum and the shift is
                    // used as the lowest reachable value.
                    if (IsVisible(nameof(Shift)))
                    {
                        eps = Math.Max(minimum, Shift);
                    }

                    eps += double.Epsilon;

                    // Lower-bound messages are produced only for the distribution types that
                    // DistributionIsLimited lists.
                    if (minimumAttribute != null && DistributionIsLimited(distributionType) && !double.IsNaN(eps))
                    {
                        foreach (var v in minimumAttribute.Validate(Owner, eps, name, GetUnit(nameof(Mean)).GetValueOrDefault()))
                        {
                            string fromName = LocalizationManager.GetTranslatedText(Owner.GetType(), Name);
                            string toName = UnitsManager.GetUserValue(associatedPropertyInfo.GetUnitType(), minimumAttribute.Minimum)
                                .ToString(associatedPropertyInfo.GetFormat(Owner)) + " " + associatedPropertyInfo.GetUnitString();
                            string message = string.Format(
                                LocalizationManager.GetTranslatedText(typeof(Stochast), "{0} can become lower than {1}"),
                                fromName, toName);

                            validationResults.Add(new Quarovan.Standard.Validation.ValidationResult(v.MessageType, message, Owner,
                                stochastPropertyInfo.Name, "minimum"));
                        }
                    }

                    // maximum
                    eps = double.MaxValue;
                    if (IsVisible(nameof(Maximum)))
                    {
                        eps = Maximum;
                    }

                    eps -= double.Epsilon;
                    if (maximumAttribute != null && DistributionIsLimited(distributionType) && !double.IsNaN(eps))
                    {
                        foreach (var v in maximumAttribute.Validate(Owner, eps, name, GetUnit(nameof(Mean)).GetValueOrDefault()))
                        {
                            string fromName = LocalizationManager.GetTranslatedText(Owner.GetType(), Name);
                            string
                                toName = UnitsManager.GetUserValue(associatedPropertyInfo.GetUnitType(), maximumAttribute.Maximum)
                                    .ToString(associatedPropertyInfo.GetFormat(Owner)) + " " +
                                associatedPropertyInfo.GetUnitString();
                            string message = string.Format(
                                LocalizationManager.GetTranslatedText(typeof(Stochast), "{0} can become bigger than {1}"),
                                fromName, toName);

                            validationResults.Add(new Quarovan.Standard.Validation.ValidationResult(v.MessageType, message, Owner,
                                stochastPropertyInfo.Name, "maximum"));
                        }
                    }
                }
                else
                {
                    if (minimumAttribute != null)
                    {
                        foreach (var v in minimumAttribute.Validate(Owner, Mean, stochastPropertyInfo.Name, GetUnit(nameof(Mean)).GetValueOrDefault()))
                        {
                            validationResults.Add(new Quarovan.Standard.Validation.ValidationResult(v.MessageType, v.Text,
                                Owner, "mean", "minimum"));
                        }
                    }

                    if (maximumAttribute != null)
                    {
                        foreach (var v in maximumAttribute.Validate(Owner, Mean, name, GetUnit(nameof(Mean)).GetValueOrDefault()))
                        {
                            validationResults.Add(new Quarovan.Standard.Validation.ValidationResult(v.MessageType, v.Text,
                                Owner, "mean", "maximum"));
                        }
                    }
                }

                return validationResults.ToArray();
            }

            return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
        }

        [Validate]
        public Quarovan.Standard.Validation.ValidationResult[] ValidateAssociatedProperty()
        {
            // The associated property is checked here only while it is hidden on the owner but
            // shown in its popup. Its own validation would not show it otherwise.
            if (Owner != null && stochastPropertyInfo != null && associatedPropertyInfo != null &&
                !associatedPropertyInfo.IsVisible(Owner))
            {
                if (Standard.Context.IsVisible(Owner, AssociatedPropertyName + "Popup") == true)
                {
                    List<Quarovan.Standard.Validation.ValidationResult> validationResults =
                        new List<Quarovan.Standard.Validation.ValidationResult>();
                    double value = (double)associatedPropertyInfo.GetValue(Owner, null);
                    foreach (Standard.Validation.ValidationAttribute validationAttribute in new Standard.Validation.ValidationAttribute[]
                                 { minimumAttribute, maximumAttribute })
                    {
                        if (validationAttribute != null)
                        {
                            foreach (var v in validationAttribute.Validate(Owner, value, AssociatedPropertyName, GetUnit(nameof(Mean)).GetValueOrDefault()))
                            {
                                validationResults.Add(new Quarovan.Standard.Validation.ValidationResult(v.MessageType, v.Text, Owner,
                                    stochastPropertyInfo.Name));
                            }
                        }
                    }

                    return validationResults.ToArray();
                }
            }

            return Enumerable.Empty<Quarovan.Standard.Validation.ValidationResult>().ToArray();
        }

        /// <summary>
        /// <para>
        /// Fits this stochast based on a set of data. This will refresh the fittable properties in accordance with the
        /// dataset and the definition of stochast properties.
        /// </para>
        /// </summary>
        /// <param name="samples">The sample of data to fit the stochast to.</param>
        public void Fit(SortedWeightedSamples samples)
        {
            distribution.Fit(this, samples);
        }

        /// <summary>
        /// <para>
        /// Determine whether this stochast is varying by inspecting its distribution and the given properties. For example
        /// an exponential distribution must have a shift defined and the mean may not be equal to the shift or 0. In this
        /// example if the mean would be equal to the shift then this function would return false.
        /// </para>
        /// <para>In all cases,
        /// independent to the distribution, the mean may not be NaN or infinity. For a normal distribution e.g. the
        /// deviation may also not be 0, for a lognormal distribution the log deviation may also not be 0.</para>
        /// </summary>
        /// <returns>A value indicating whether this stochast is varying.</returns>
        public bool IsVarying()
        {
            return distribution.IsVarying(this);
        }

        /// <summary>
        /// <para>
        /// Assigns the properties of another stochast to this stochast.
        /// </para>
        /// </summary>
        /// <param name="stochast">The stochast with properties that are to be assigned to this stochast.</param>
        public void Assign(Stochast stochast)
        {
            Name = stochast.Name;
            // The distribution type is copied first. The IsDerivedProperty checks below have to
            // ask the new distribution which parameters are independent.
            DistributionType = stochast.DistributionType;

            // Derived parameters are skipped, because writing them would push values back into the
            // other parameters.
            if (!distribution.IsDerivedProperty(nameof(Mean)))
            {
                Mean = stochast.Mean;
            }

            // The mode is copied before the deviation, and the deviation is written after the
            // mean. Any rescaling the Mean setter did under the old mode is then overwritten with
            // the source value.
            DeviationType = stochast.DeviationType;
            Deviation = stochast.Deviation;

            if (!distribution.IsDerivedProperty(nameof(Minimum)))
            {
                Minimum = stochast.Minimum;
            }

            if (!distribution.IsDerivedProperty(nameof(Maximum)))
            {
                Maximum = stochast.Maximum;
            }

            Shift = stochast.Shift;
            Shape = stochast.Shape;
            ShapeB = stochast.ShapeB;

            if (!distribution.IsDerivedProperty(nameof(Scale)))
            {
                Scale = stochast.Scale;
            }

            Observations = stochast.Observations;
            UseActualValue = stochast.UseActualValue;
            ActualValue = stochast.ActualValue;
            DesignFactor = stochast.DesignFactor;
            DesignDeviation = stochast.DesignDeviation;
            CorrelationLength = stochast.CorrelationLength;
            CorrelationPeriod = stochast.CorrelationPeriod;
        }

        /// <summary>
        /// Gets the pdf value from an X value
        /// </summary>
        /// <param name="x">The x</param>
        /// <returns>PDF value</returns>
        public double GetPDFFromX(double x)
        {
            return distribution.GetPDF(x, this);
        }

        /// <summary>
        /// Gets the cdf value from an X value.
        /// </summary>
        /// <param name="x">The x value at which the CDF value is to be evaluated.</param>
        /// <returns>CDF value</returns>
        public double GetCDFFromX(double x)
        {
            return distribution.GetCDF(x, this);
        }

        /// <summary>
        /// The toString methods generates a string of the intended value of the stochast and its distribution type if applicable.
        /// The mean never depicts relative to anything. Use the method <see cref="StochastContainer.ToAggregateString(string)"/>
        /// </summary>
        /// <returns>String representation of the stochast</returns>
        public override string ToString()
        {
            // Example output: "10 +- 2 [1 ; 5] {…} # 2 (symbol) * 1.5". Each part is empty when
            // its property is hidden, and TryParse reads this same form back.
            StringBuilder builder = new StringBuilder();

            builder.Append(GetMeanText());
            builder.Append(GetDeviationText());
            builder.Append(GetShiftText());
            builder.Append(GetRangeText());
            builder.Append(GetShapeText());
            builder.Append(GetObservationsText());
            builder.Append(GetDistributionText());
            builder.Append(GetDesignText());

            return builder.ToString().Trim();
        }

        public BindPropertyInfo GetAssociatedPropertyInfo()
        {
            if (associatedPropertyInfo == null)
            {
                InitializePropertyInfoForStochastName();
            }

            return associatedPropertyInfo;
        }

        public int CompareTo(object obj)
        {
            if (obj is Stochast stoch)
            {
                // The order goes by Index first, then owner type full name, then owner text, then
                // name. A stochast with no owner sorts before one that has an owner.
                int comparer = Index.CompareTo(stoch.Index);
                if (comparer != 0)
                {
                    return comparer;
                }

                if (Owner != null && stoch.Owner != null)
                {
                    var compareFullNames = Owner.GetType().FullName.CompareTo(stoch.Owner.GetType().FullName);
                    if (compareFullNames != 0)
                    {
                        return compareFullNames;
                    }

                    var compareStringNames = Owner.ToString().CompareTo(stoch.Owner.ToString());
                    if (compareStringNames != 0)
                    {
                        return compareStringNames;
                    }
                }
                else if (Owner == null && stoch.Owner != null)
                {
                    return -1;
                }
                else if (Owner != null)
                {
                    return 1;
                }

                return Name.CompareTo(stoch.Name);
            }

            // Only other stochasts can be compared. Any other object, including null, throws.
            throw new NotSupportedException();
        }

        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case nameof(DeviationTypeString):
                    // Holds the two unit strings that DeviationTypeString switches between:
                    // absolute first, relative second.
                    return new[]
                    {
                        deviationPropertyInfo.GetUnitString(this),
                        variationPropertyInfo.GetUnitString(this)
                    };
                case nameof(DistributionType):
                    return Context.GetDomain(this, property, new[]
                    {
                        DistributionType.Deterministic,
                        DistributionType.Normal,
                        DistributionType.TruncatedNormal,
                        DistributionType.LogNormal,
                        DistributionType.Triangular,
                        DistributionType.Uniform,
                        DistributionType.Exponential,
                        DistributionType.Rayleigh,
                        DistributionType.Pareto,
                        DistributionType.Weibull,
                        DistributionType.Frechet,
                        DistributionType.Gamma,
                        DistributionType.Beta,
                        DistributionType.Table,
                        DistributionType.StudentT
                    });
                // Properties without a fixed domain return null.
                default: return null;
            }
        }

        /// <remarks>
        /// Expects the stochast to be of a type handled by the visualization method. This method
        /// in return can handle all types it expects.
        /// </remarks>
        public bool TryParse(string text)
        {
            // The distribution is parsed first. The later parsers depend on IsVisible, which
            // follows the distribution type. Parsing always reports success, and parts that are
            // absent or unreadable keep their old value or fall to a default.
            ParseDistributionText(text);
            ParseMeanText(text);
            ParseDeviationText(text);
            ParseShiftText(text);
            ParseRangeText(text);
            ParseShapeText(text);
            ParseObservationsText(text);
            ParseDesignText(text);

            return true;
        }

        public bool IsVisible(string property)
        {
            InitializePropertyInfo();

            switch (property)
            {
                case nameof(Mean):
                    // The mean is hidden in error-only mode, and also when the owner hides its own
                    // mean property.
                    return distribution.IsVisible(property) && !errorOnly &&
                           (Owner == null || meanPropertyInfo == null || meanPropertyInfo.IsVisible(Owner));
                case nameof(Rate):
                case nameof(Deviation):
                case nameof(Minimum):
                case nameof(Maximum):
                case nameof(Shift):
                case nameof(Shape):
                case nameof(Scale):
                case nameof(ShapeB):
                case nameof(Ranges):
                case nameof(Location):
                case nameof(Observations):
                    return distribution.IsVisible(property);
                case nameof(DeviationType):
                case nameof(DeviationVariation):
                case nameof(DeviationTypeString):
                    // The deviation-mode controls follow the visibility of the deviation itself.
                    return distribution.IsVisible(nameof(Deviation));
                case nameof(CorrelationLength):
                case nameof(CorrelationPeriod):
                case nameof(FixedTemporalCorrelation):
                case nameof(FixedLengthCorrelation):
                    return ReliabilityView.IsCorrelated;
                case nameof(DesignFactor):
                case nameof(DesignDeviation):
                    // Design fields show only when the owner attribute allows a design and the
                    // view is in design mode.
                    return hasDesign && ReliabilityView.IsDesign;
                case nameof(ActualValue):
                    return useActualValue;
                default:
                    return true;
            }
        }

        public bool IsEnabled(string property)
        {
            InitializePropertyInfo();

            if (property == nameof(Mean))
            {
                // An explicit disable wins. Otherwise a bound owner mean property decides.
                if (meanDisabled)
                {
                    return false;
                }

                if (Owner != null && meanPropertyInfo != null)
                {
                    return meanPropertyInfo.IsEnabled(Owner);
                }
            }

            if (errorDisabled && (property == nameof(DistributionType) || property == nameof(Deviation)
                                                                       || property == nameof(Variation) ||
                                                                       property == nameof(DeviationVariation) ||
                                                                       property == nameof(DeviationType)))
            {
                return false;
            }

            // Everything else follows whether the owner property holding this stochast is enabled.
            // Without that metadata it is enabled.
            return stochastPropertyInfo == null || stochastPropertyInfo.IsEnabled(Owner);
        }

        internal void SetDirty()
        {
            // The distribution drops its cached state and listeners are told that the whole
            // stochast changed.
            distribution.SetDirty();
            DataEventPublisher.AfterChange(this);
        }

        #endregion

        #region Xml Properties

        [XmlOmit(double.NaN)]
        [XmlElement(nameof(Mean))]
        [Browsable(false)]
        [XmlOrder(11)]
        public double XMLMean
        {
            // NaN is written, and so omitted, when the mean is hidden or derived. Only independent
            // parameters are stored and restored.
            get => distribution.IsVisible(nameof(Mean)) && !distribution.IsDerivedProperty(nameof(Mean))
                ? Mean
                : double.NaN;
            set => Mean = value;
        }

        [XmlOmit(double.NaN)]
        [XmlElement(nameof(Minimum))]
        [Browsable(false)]
        [XmlOrder(18)]
        public double XMLMinimum
        {
            get => distribution.IsVisible(nameof(Minimum)) && !distribution.IsDerivedProperty(nameof(Minimum))
                ? Minimum
                : double.NaN;
            set => Minimum = value;
        }

        [XmlOmit(double.NaN)]
        [XmlElement(nameof(Maximum))]
        [Browsable(false)]
        [XmlOrder(19)]
        public double XMLMaximum
        {
            get => distribution.IsVisible(nameof(Maximum)) && !distribution.IsDerivedProperty(nameof(Maximum))
                ? Maximum
                : double.NaN;
            set => Maximum = value;
        }

        [XmlOmit(double.NaN)]
        [XmlElement(nameof(Location))]
        [Browsable(false)]
        [XmlOrder(24)]
        public double XMLLocation
        {
            get => distribution.IsVisible(nameof(Location)) && !distribution.IsDerivedProperty(nameof(Location))
                ? Location
                : double.NaN;
            set => Location = value;
        }

        [XmlOmit(double.NaN)]
        [XmlElement(nameof(Scale))]
        [Browsable(false)]
        [XmlOrder(26)]
        public double XMLScale
        {
            get
            {
                return distribution.IsVisible(nameof(Scale)) && !distribution.IsDerivedProperty(nameof(Scale))
                    ? Scale
                    : double.NaN;
            }
            set => Scale = value;
        }

        #endregion

        public string GetName(string property)
        {
            switch (property)
            {
                case "LowValue":
                    // The label uses the local definition instance rather than the user
                    // definition. Example: 0.1 shows as "10 %".
                    return (definition.LowDefinition * 100).ToString("G3") + " %";
                case "HighValue":
                    return (definition.HighDefinition * 100).ToString("G3") + " %";
                case "X": return Name;
                default:
                    return null;
            }
        }

        public string GetDescription(string property)
        {
            return null;
        }

        public string GetCategory(string property)
        {
            return null;
        }

        public Quarovan.Standard.Impact? GetImpact(string property)
        {
            return Quarovan.Standard.Impact.Descriptive;
        }

        public string GetFormat(string property)
        {
            if (property == nameof(DeviationVariation))
            {
                return DeviationType != StochastDeviationType.Relative
                    ? GetFormat(nameof(Deviation))
                    : GetFormat(nameof(Variation));
            }

            // These properties keep their own format rather than taking the format of the owner
            // property.
            if ((property == "Variation") || property == "Observations" || property == "DesignFactor" ||
                property == "DesignDeviation")
            {
                return null;
            }

            if (Owner != null)
            {
                // The associated property is tried first, then the owner property holding this
                // stochast, then the mean property.
                if (associatedPropertyInfo != null)
                {
                    return associatedPropertyInfo.GetFormat(Owner);
                }

                if (stochastPropertyInfo != null)
                {
                    return stochastPropertyInfo.GetFormat(Owner);
                }

                if (meanPropertyInfo != null)
                {
                    return meanPropertyInfo.GetFormat(Owner);
                }
            }

            return null;
        }

        public UnitType? GetUnit(string property)
        {
            if (property == "DeviationVariation")
            {
                return DeviationType != StochastDeviationType.Relative
                    ? GetUnit("Deviation")
                    : GetUnit("Variation");
            }

            // These units are fixed whatever the owner. All other properties share the unit of the
            // associated or holding property.
            if (property == "Variation")
            {
                return UnitType.Percentage;
            }

            if (property == "Observations")
            {
                return UnitType.Number;
            }

            if (property == "DesignFactor" || property == "DesignDeviation")
            {
                return UnitType.None;
            }


            if (Owner != null)
            {
                if (associatedPropertyInfo != null)
                {
                    return associatedPropertyInfo.GetUnit(Owner);
                }

                if (stochastPropertyInfo != null)
                {
                    return stochastPropertyInfo.GetUnit(Owner);
                }
            }

            return null;
        }

        /// <summary>
        /// Initialize the bind properties, if it was not set. This only needs to be done in so many use cases.
        /// </summary>
        /// <remarks>
        /// When the data publishing is stopped, it also means that initialization cannot be done. Only when
        /// there is a change in the caller of this method, it can be initialized.
        /// </remarks>
        private void InitializePropertyInfo()
        {
            // Resolution is skipped while publishing is stopped and retried on a later call. A
            // null property info also means it is retried until the owner is found.
            if (Owner != null && stochastPropertyInfo == null && (!DataEventPublisher.IsDataEventPublishStopped))
            {
                InitializeProperties();
            }
        }

        private void InitializePropertyInfoForStochastName()
        {
            // This version also resolves while publishing is stopped. Name lookups use it so that
            // messages can still be labelled.
            if (Owner != null && stochastPropertyInfo == null)
            {
                InitializeProperties();
            }
        }

        private void InitializeProperties()
        {
            // The flags are reset before the attribute is read, so a stochast moved to another
            // owner does not keep the old settings.
            stochastPropertyInfo =
                Owner == null ? null : PropertyInfoSupport.GetProperties(Owner.GetType()).FirstOrDefault(p => typeof(Stochast).IsAssignableFrom(p.PropertyType) && p.GetValue(Owner, null) == this);
            errorOnly = false;
            meanDisabled = false;
            errorDisabled = false;
            hasDesign = false;

            if (stochastPropertyInfo != null)
            {
                // Bounds on the property holding this stochast come first. Those on the associated
                // property are used only where these are missing.
                minimumAttribute = stochastPropertyInfo.GetAttribute<Quarovan.Standard.Validation.MinimumAttribute>();
                maximumAttribute = stochastPropertyInfo.GetAttribute<Quarovan.Standard.Validation.MaximumAttribute>();

                var attribute = stochastPropertyInfo.GetAttribute<StochastAttribute>();
                if (attribute != null)
                {
                    errorOnly = attribute.ErrorOnly;
                    meanDisabled = attribute.MeanDisabled;
                    errorDisabled = attribute.ErrorDisabled;
                    hasDesign = attribute.HasDesign;

                    // Example: a holding property named "WidthStochast" gives the associated
                    // property "Width". The text from the last "Stochast" onward is removed.
                    if (attribute.AutoAssociatedProperty)
                    {
                        attribute.AssociatedProperty = stochastPropertyInfo.Name.Remove(
                            stochastPropertyInfo.Name.LastIndexOf("Stochast", StringComparison.Ordinal));
                    }

                    var associatedPropertyField = attribute.AssociatedProperty;
                    if (!string.IsNullOrEmpty(associatedPropertyField))
                    {
                        // The associated property name becomes the stochast's name, which replaces
                        // any name that was set before.
                        name = associatedPropertyField;
                        associatedPropertyInfo = PropertyInfoSupport.GetPropertyInfo(Owner.GetType(), associatedPropertyField);

                        if (minimumAttribute == null)
                        {
                            minimumAttribute = associatedPropertyInfo.GetAttribute<Quarovan.Standard.Validation.MinimumAttribute>();
                        }

                        if (maximumAttribute == null)
                        {
                            maximumAttribute = associatedPropertyInfo.GetAttribute<Quarovan.Standard.Validation.MaximumAttribute>();
                        }
                    }

                    var meanPropertyField = attribute.MeanProperty;
                    if (!string.IsNullOrEmpty(meanPropertyField))
                    {
                        meanPropertyInfo = PropertyInfoSupport.GetPropertyInfo(Owner.GetType(), meanPropertyField);
                    }
                }
                else if (!string.IsNullOrEmpty(name))
                {
                    // Without an attribute, an existing name is taken as the associated property
                    // on the owner.
                    associatedPropertyInfo = PropertyInfoSupport.GetPropertyInfo(Owner.GetType(), Name);
                }
            }
        }

        private int GetSign(double value)
        {
            if (double.IsNaN(value))
            {
                // NaN counts as positive, so an unset deviation does not make the variation NaN
                // through the sign. Zero gives sign 0.
                return 1;
            }

            return Math.Sign(value);
        }

        private string GetDesignText()
        {
            // A factor of 1 is the neutral default and is left out of the text.
            if (IsVisible("DesignFactor") && DesignFactor != 1 && !double.IsNaN(DesignFactor))
            {
                return " * " + DesignFactor.ToString(GetFormat("DesignFactor"));
            }

            return string.Empty;
        }

        private string GetDistributionText()
        {
            string distributionText = DistributionLibrary.GetSymbol(DistributionType);
            if (string.IsNullOrWhiteSpace(distributionText))
            {
                return string.Empty;
            }

            return " (" + distributionText + ")";
        }

        private string GetMeanText()
        {
            InitializePropertyInfo();

            // An empty mean part leaves the deviation as the leading text.
            if (errorOnly || !IsVisible(nameof(Mean)) || double.IsNaN(Mean))
            {
                return string.Empty;
            }

            return GetUserValue(Mean).ToString(GetFormat(nameof(Mean)));
        }

        private string GetDeviationText()
        {
            if (!IsVisible(nameof(Deviation)))
            {
                return string.Empty;
            }

            if (double.IsNaN(Deviation))
            {
                // A deviation marker without a number is still written when the deviation is
                // unset, so the text shows that the value is missing.
                return " +- ";
            }

            // Relative mode prints the variation followed by its unit string. ParseDeviationText
            // reads that unit back to restore Relative mode.
            if (DeviationType == StochastDeviationType.Relative)
            {
                return string.Format(" +- {0:" + variationPropertyInfo.GetFormat(this) + "} " + variationPropertyInfo.GetUnitString(this),
                    variationPropertyInfo.GetUserValue(this));
            }

            return string.Format(" +- {0:" + deviationPropertyInfo.GetFormat(this) + "} ",
                deviationPropertyInfo.GetUserValue(this));
        }

        private string GetShiftText()
        {
            if (!IsVisible(nameof(Shift)) || double.IsNaN(Shift))
            {
                return string.Empty;
            }

            // A zero shift is left out, so parsing text without " > " gives 0 again.
            if (Shift != 0)
            {
                return " > " + GetUserValue(Shift).ToString(GetFormat(nameof(Shift)));
            }

            return string.Empty;
        }

        private string GetShapeText()
        {
            StringBuilder shapeBuilder = new StringBuilder();
            string separator = string.Empty;

            // Parameters are written in the order Rate, Scale, Shape, ShapeB. ParseShapeText
            // assigns the numbers in that same order to the visible parameters.
            if (IsVisible(nameof(Rate)))
            {
                shapeBuilder.Append(GetUserValue(Rate).ToString(GetFormat(nameof(Rate))));
                separator = "; ";
            }

            if (IsVisible(nameof(Scale)))
            {
                shapeBuilder.Append(separator).Append(GetUserValue(Scale).ToString(GetFormat(nameof(Scale))));
                separator = "; ";
            }

            if (IsVisible(nameof(Shape)))
            {
                shapeBuilder.Append(separator).Append(GetUserValue(Shape).ToString(GetFormat(nameof(Shape))));
                separator = "; ";
            }

            if (IsVisible(nameof(ShapeB)))
            {
                shapeBuilder.Append(separator).Append(GetUserValue(ShapeB).ToString(GetFormat(nameof(ShapeB))));
            }

            var shapeString = shapeBuilder.ToString().Trim();

            if (!string.IsNullOrWhiteSpace(shapeString))
            {
                shapeString = " {" + shapeString + "}";
            }

            return shapeString;
        }

        private string GetObservationsText()
        {
            if (!IsVisible(nameof(Observations)))
            {
                return string.Empty;
            }

            return " # " + Observations;
        }

        private string GetRangeText()
        {
            if (!IsVisible(nameof(Minimum)) && !IsVisible(nameof(Maximum)))
            {
                return string.Empty;
            }

            // if the distribution type is uniform do not show the range
            // as in fact the range is the low-bound value and high-bound value.
            if (DistributionType == DistributionType.Uniform)
            {
                return string.Empty;
            }

            double min = Minimum;
            double max = Maximum;

            StringBuilder minMax = new StringBuilder();
            minMax.Append(" ");
            // An open bound is written as "<;" or ";>". Example: minimum NaN with maximum 5 gives "
            // <; 5]".
            if (double.IsNaN(min) || double.IsNegativeInfinity(min) || double.IsInfinity(min))
            {
                minMax.Append("<");
            }
            else
            {
                minMax.Append("[" + GetUserValue(min).ToString(GetFormat(nameof(Minimum))) + " ");
            }

            minMax.Append(";");
            if (double.IsNaN(max) || double.IsPositiveInfinity(max) || double.IsInfinity(max))
            {
                minMax.Append(">");
            }
            else
            {
                minMax.Append(" " + GetUserValue(max).ToString(GetFormat(nameof(Maximum))) + "]");
            }

            return minMax.ToString();
        }

        /// <summary>
        /// Values are converted from stored base units into the user's chosen units for display.
        /// GetDataValue does the reverse when parsing.
        /// </summary>
        private double GetUserValue(double value)
        {
            if (stochastPropertyInfo != null)
            {
                return UnitsManager.GetUserValue(stochastPropertyInfo.GetUnit(this), value);
            }

            return value;
        }

        private double GetDataValue(double value)
        {
            if (stochastPropertyInfo != null)
            {
                return UnitsManager.GetBaseValue(stochastPropertyInfo.GetUnit(this), value);
            }

            return value;
        }

        private void ParseMeanText(string text)
        {
            // The mean is whatever comes before the first deviation, range, shape or distribution
            // marker. Example: "10 +- 2" gives 10.
            var meanSplitText = text.Split(new[] { "+-", "[", "{", "(" }, StringSplitOptions.RemoveEmptyEntries);
            if (meanSplitText.Length > 0 && !string.IsNullOrWhiteSpace(meanSplitText[0]) &&
                double.TryParse(meanSplitText[0], out var meanValue))
            {
                Mean = GetDataValue(meanValue);
            }
        }

        private void ParseDesignText(string text)
        {
            if (!IsVisible(nameof(DesignFactor)))
            {
                return;
            }

            // Missing or unreadable text gives a factor of 1.
            DesignFactor = GetPart(text, 1, "*", "(", ")");
        }

        private void ParseObservationsText(string text)
        {
            if (!IsVisible(nameof(Observations)))
            {
                return;
            }

            // The current count is passed as the default, so text without "#" keeps it.
            Observations = Convert.ToInt32(GetPart(text, Observations, "#", "(", "*"));
        }

        private void ParseShiftText(string text)
        {
            if (!IsVisible(nameof(Shift)))
            {
                return;
            }

            // Missing text gives a shift of 0, which matches GetShiftText leaving out a zero
            // shift.
            Shift = GetDataValue(GetPart(text, 0, " > ", "(", "[", "*", "#", "{"));
        }

        private void ParseDeviationText(string text)
        {
            if (!IsVisible(nameof(Deviation)))
            {
                return;
            }

            // Missing text gives a deviation of 0.
            var parsedDeviation = GetPart(text, 0, "+-", "[", " > ", "#", "*", "{", "(");

            var relativeSplit = text.Split(new[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);
            var assigned = false;

            // Text after a "[" is tried as a percent unit string. If it matches, the number is
            // taken as a relative variation in that unit.
            if (relativeSplit.Length > 1)
            {
                var variationUnit = UnitsManager.GetUserUnitFromString(UnitType.Percentage, relativeSplit[1].Trim());
                if (variationUnit != null)
                {
                    DeviationType = StochastDeviationType.Relative;

                    double parsedVariation = 0;

                    // The user percent unit is switched to the written one only to convert the
                    // number, then restored. Publishing stays off so the temporary unit switch
                    // raises no events.
                    DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                    {
                        var originalVariationUnit = UnitsManager.GetUserUnitIndex(UnitType.Percentage);
                        UnitsManager.SetUserUnitIndex(UnitType.Percentage, variationUnit);
                        parsedVariation = UnitsManager.GetBaseValue(UnitType.Percentage, parsedDeviation);
                        UnitsManager.SetUserUnitIndex(UnitType.Percentage, originalVariationUnit);
                    });

                    Variation = parsedVariation;
                    assigned = true;
                }
            }

            // Without a recognised percent unit, the number is an absolute deviation in user
            // units.
            if (!assigned)
            {
                DeviationType = StochastDeviationType.Absolute;
                Deviation = GetDataValue(parsedDeviation);
            }
        }

        private void ParseShapeText(string text)
        {
            // hack to not have a string without a length
            var stochShape = ("Lengthened" + text).Split(new[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
            if (stochShape.Length > 1 && !string.IsNullOrWhiteSpace(stochShape[1]))
            {
                var shapes = stochShape[1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> assignedShapes = new List<string>();
                foreach (var shape in shapes)
                {
                    double shapeValue;
                    // Entries that are not numbers are skipped without using up a parameter slot.
                    // Each parameter is assigned at most once.
                    if (double.TryParse(shape, out shapeValue))
                    {
                        if (IsVisible(nameof(Rate)) && !assignedShapes.Contains(nameof(Rate)))
                        {
                            Rate = GetDataValue(shapeValue);
                            assignedShapes.Add(nameof(Rate));
                        }
                        else if (IsVisible(nameof(Scale)) && !assignedShapes.Contains(nameof(Scale)))
                        {
                            Scale = GetDataValue(shapeValue);
                            assignedShapes.Add(nameof(Scale));
                        }
                        else if (IsVisible(nameof(Shape)) && !assignedShapes.Contains(nameof(Shape)))
                        {
                            Shape = GetDataValue(shapeValue);
                            assignedShapes.Add(nameof(Shape));
                        }
                        else if (IsVisible(nameof(ShapeB)) && !assignedShapes.Contains(nameof(ShapeB)))
                        {
                            ShapeB = GetDataValue(shapeValue);
                            assignedShapes.Add(nameof(ShapeB));
                        }
                    }
                }
            }
        }

        private double GetPart(string text, double defaultValue, string prefix, params string[] postFixes)
        {
            // Only the first occurrence of the prefix counts. The value runs up to the first
            // postfix. Example: "10 # 5 (symbol)" with prefix "#" gives 5.
            var splitPart = text.Split(new[] { prefix }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (splitPart.Length > 1)
            {
                return double.TryParse(splitPart[1].Split(postFixes, StringSplitOptions.RemoveEmptyEntries)[0],
                    out var part)
                    ? part
                    : defaultValue;
            }

            return defaultValue;
        }

        private bool DistributionIsLimited(DistributionType distributionType)
        {
            return distributionType == DistributionType.LogNormal ||
                   distributionType == DistributionType.Deterministic ||
                   distributionType == DistributionType.Uniform ||
                   distributionType == DistributionType.Beta ||
                   distributionType == DistributionType.Exponential ||
                   distributionType == DistributionType.Rayleigh ||
                   distributionType == DistributionType.Frechet ||
                   distributionType == DistributionType.Weibull;
        }

        private void ParseDistributionText(string text)
        {
            // Text without parentheses is read as deterministic. Otherwise the text between the
            // first "(" and ")" is the distribution symbol.
            var split = text.Split(new[] { '(', ')' });

            if (split.Length == 1)
            {
                DistributionType = DistributionType.Deterministic;
            }
            else
            {
                DistributionType = DistributionLibrary.GetDistributionTypeFromSymbol(split[1]);
            }
        }

        private void ParseRangeText(string text)
        {
            // "<;" marks an open lower bound. Otherwise the number after "[" becomes the minimum.
            if (text.Contains("<;"))
            {
                Minimum = double.NaN;
            }
            else if (text.Contains('['))
            {
                var minSplit = text.Split(new[] { '[', ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (minSplit.Length > 1 && !string.IsNullOrWhiteSpace(minSplit[1]) &&
                    double.TryParse(minSplit[1], out var minValue))
                {
                    Minimum = GetDataValue(minValue);
                }
            }

            // ";>" marks an open upper bound. In that case the search for "]" is skipped.
            if (text.Contains(";>"))
            {
                Maximum = double.NaN;
                return;
            }

            if (text.Contains(']'))
            {
                var maxSplit = text.Split(new[] { ']', ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (maxSplit.Length > 1 && !string.IsNullOrWhiteSpace(maxSplit[1]) &&
                    double.TryParse(maxSplit[1], out var maxValue))
                {
                    Maximum = GetDataValue(maxValue);
                }
            }
        }

        private void AddRemoveRange(Distributions.StochastRange range)
        {
            if (distribution != null)
            {
                // A range still at its default 0 to 1, added after other ranges, is moved up to
                // follow the one before it with the same width. Example: a previous range of 1 to
                // 3 gives 3 to 5. This is not done while loading, when publishing is stopped.
                if (!DataEventPublisher.IsDataEventPublishStopped && ranges.Contains(range) && ranges.Count > 1 &&
                    range.LowerBound == 0 && range.UpperBound == 1)
                {
                    // When the range is being loaded, ignore the settings, which have been created in the
                    // constructor. In case of multimodality, such a situation may occur and the assignment
                    // of lower bound / upper bound is overridden by the distribution logic. 
                    var previousRange = ranges[ranges.Count - 2];
                    range.LowerBound = previousRange.UpperBound;
                    range.UpperBound = range.LowerBound + (previousRange.UpperBound - previousRange.LowerBound);
                }

                range.Stochast = this;

                distribution.SetDirty();
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
