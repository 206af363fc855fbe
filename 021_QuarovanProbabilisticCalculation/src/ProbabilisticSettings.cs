/*
 * Holds the settings for a probabilistic calculation: the method, tolerances, iteration and sample
 * limits, the FORM start vector, the integration bounds and a list of per-stochast variance
 * settings. Most backed properties wrap the assignment in
 * DataEventPublisher.BeforeChange/AfterChange, so listeners see each edit; auto-properties and the
 * XML start-vector setter raise no events. The constructor registers a hook on the
 * stochast-settings list that gives each entry a back-reference to this object, and those entries
 * read their default variance factor and shift through it. UpdateVaryingSettings rebuilds that
 * list from a list of stochasts. IsVisible and GetName adapt which properties are shown, and how
 * the sample limits are labelled, to the current Method.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlNoKey]
    public class ProbabilisticSettings : IVisibleEnabled, IDescriptive, IDomain
    {
        #region Enums

        /// <summary>
        /// Value type of ErrorHandling; ThrowException is member 0, so it is what ErrorHandling
        /// holds unless set.
        /// </summary>
        public enum EnumErrorHandling
        {
            ThrowException,
            ReturnNaN
        }

        #endregion

        /// <summary>
        /// Left at the enum's default value unless the output-type constructor or the Method setter
        /// assigns it.
        /// </summary>
        private ProbabilisticMethod method;
        private int seed;
        private double varianceShift;
        private LimitStateCombineMethod limitStateCombineMethod;
        private DesignPointCombineMethod designPointCombineMethod;
        private ModelVaryingType modelVaryingType;
        private bool autoVariance;

        /// <summary>
        /// Readonly, so the add hook set in the constructor stays on this one list for the object's
        /// lifetime; UpdateVaryingSettings clears and refills it rather than replacing it.
        /// </summary>
        private readonly DelegatedList<ProbabilisticStochastSettings> stochastSettings = new DelegatedList<ProbabilisticStochastSettings>();
        /// <summary>
        /// Field initializers are the defaults; an XML property that is absent or ignored keeps
        /// these values after loading.
        /// </summary>
        private double epsilonBeta = 0.01;
        private double epsilonHohenbichler = 0.01;
        private double epsilonZFunction = 0.01;
        private int maximumIterations = 50;
        private int maximumSamples = 10000;
        private int minimumIterations = 20;
        private int minimumSamples = 1000;
        private int nrintervals = 200;
        private double relaxationFactor = 0.75;
        private StartMethodType startMethod = StartMethodType.StartZero;
        private double umax = 10;
        private double umin = -10;
        private double varianceFactor = 1.5;
        private double variationCoefficientFailure = 0.1;
        private double variationCoefficientNoFailure = 0.1;
        private int chunkSize = 16;
        private int autoVarianceUpdate = 32;

        /// <summary>
        /// Empty by default; filled either through StartVector or through XMLStartVector when
        /// loading.
        /// </summary>
        private List<double> startVector = new List<double>();

        /// <summary>
        /// Registers AddStochastSettings as the list's add hook, which sets each entry's Settings
        /// to this instance; entries need it because their variance getters read Settings when
        /// UseDefaultVariation is true.
        /// </summary>
        public ProbabilisticSettings()
        {
            stochastSettings.AddMethod = AddStochastSettings;
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the list hook is in place, then picks a
        /// method from the output type: DesignPoint gives FORM, BandWidth gives MonteCarlo, and any
        /// other value leaves method at its enum default.
        /// </summary>
        public ProbabilisticSettings(ProbabilisticOutputType outputType)
            : this()
        {
            // Assigned through the auto-property, so no change events are raised here.
            OutputType = outputType;

            switch (outputType)
            {
                case ProbabilisticOutputType.DesignPoint:
                    method = ProbabilisticMethod.FORM;
                    break;
                case ProbabilisticOutputType.BandWidth:
                    method = ProbabilisticMethod.MonteCarlo;
                    break;
            }
        }

        #region Common settings
        [XmlAttribute]
        [Browsable(false)]
        public string LogFile { get; set; } = "";

        /// <summary>
        /// Drives IsVisible and GetName, so changing it changes which properties are shown and how
        /// the sample limits are named.
        /// </summary>
        public ProbabilisticMethod Method
        {
            get { return method; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Method");
                method = value;
                DataEventPublisher.AfterChange(this, "Method");
            }
        }

        public int Seed
        {
            get { return seed; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Seed");
                seed = value;
                DataEventPublisher.AfterChange(this, "Seed");
            }
        }

        /// <summary>
        /// Declares a lower bound of 1.0; IsVisible shows it only for DirectionalSampling.
        /// </summary>
        [Format("G3")]
        [Minimum(1.0, true, 1e-6)]
        [Browsable(false)]
        public double MaximumLengthU { get; set; } = 20.0;

        /// <summary>
        /// XmlIgnore members are not stored, so after loading they hold their initializer values,
        /// here 1.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int TrialLoops { get; set; } = 1;
        [XmlIgnore]
        [Browsable(false)]
        public double StepSize { get; set; } = 0.3;
        [Browsable(false)]
        [Format("G5")]
        [Minimum(0.01, true, 1e-6)]
        public double Dsdu { get; set; } = 1.0;
        [XmlIgnore]
        [Browsable(false)]
        public double EpsilonStepSize { get; set; } = 0.001;

        [XmlIgnore]
        [Browsable(false)]
        public bool FastDerivative { get; set; } = true;
        [XmlIgnore]
        [Browsable(false)]
        public int DpOption { get; set; } = 1;
        /// <summary>
        /// Default 5, 50 and 95, stored as an XML attribute.
        /// </summary>
        [XmlAttribute]
        public double[] BandWidthPercentages { get; set; } = {5.0, 50.0, 95.0};
        public ProbabilisticOutputType OutputType { get; set; } = ProbabilisticOutputType.DesignPoint;
        /// <summary>
        /// 1.0 / 1.5 evaluates to about 0.667.
        /// </summary>
        [XmlAttribute]
        public double ThresholdRelaxationFactor { get; set; } = 1.0 / 1.5;
        #endregion // Common settings

        #region FORM
        [XmlAttribute]
        public StartMethodType StartMethod
        {
            get { return startMethod; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StartMethod");
                startMethod = value;
                DataEventPublisher.AfterChange(this, "StartMethod");
            }
        }

        /// <summary>
        /// Not serialized itself; XMLStartVector carries it to and from XML. The setter replaces
        /// the list reference, so a list obtained earlier from the getter is no longer the one
        /// used.
        /// </summary>
        [XmlIgnore]
        public List<double> StartVector
        {
            get { return startVector; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StartVector");
                startVector = value;
                DataEventPublisher.AfterChange(this, "StartVector");
            }
        }

        /// <summary>
        /// The getter wraps the vector as a single row before calling Support.ArrayToString; the
        /// setter parses the string and keeps only row [0]. The setter clears and refills the
        /// existing list in place without change events, so a list reference taken earlier from
        /// StartVector sees the new values.
        /// </summary>
        [XmlAttribute("StartVector")]
        public string XMLStartVector
        { 
            get
            {
                return Support.ArrayToString(new List<double[]> { StartVector.ToArray() });
            }
            set
            {
                startVector.Clear();
                startVector.AddRange(Support.StringToArray(value)[0]);
            } 
        }

        /// <summary>
        /// Declares a lower bound of 1; default 20.
        /// </summary>
        [Minimum(1.0, true, 1e-6)]
        public int MinimumIterations
        {
            get { return minimumIterations; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumIterations");
                minimumIterations = value;
                DataEventPublisher.AfterChange(this, "MinimumIterations");
            }
        }

        /// <summary>
        /// Its lower bound names MinimumIterations, so the declared rule is MaximumIterations ≥
        /// MinimumIterations (defaults 50 ≥ 20). IsVisible shows it for DirectionalSampling and
        /// FORM.
        /// </summary>
        [Minimum("MinimumIterations", true, 1e-6)]
        public int MaximumIterations
        {
            get { return maximumIterations; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaximumIterations");
                maximumIterations = value;
                DataEventPublisher.AfterChange(this, "MaximumIterations");
            }
        }

        /// <summary>
        /// Declares the range 0 to 1; default 0.75.
        /// </summary>
        [Label("Relaxation factor")]
        [Format("F3")]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1.0, true, 1e-6)]
        public double RelaxationFactor
        {
            get { return relaxationFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "RelaxationFactor");
                relaxationFactor = value;
                DataEventPublisher.AfterChange(this, "RelaxationFactor");
            }
        }

        /// <summary>
        /// Declares the range 0 to 1; default 0.01, as for the other two FORM epsilons below.
        /// </summary>
        [Label("Epsilon beta")]
        [Format("G5")]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1.0, true, 1e-6)]
        public double EpsilonBeta
        {
            get { return epsilonBeta; }
            set
            {
                DataEventPublisher.BeforeChange(this, "EpsilonBeta");
                epsilonBeta = value;
                DataEventPublisher.AfterChange(this, "EpsilonBeta");
            }
        }

        [Label("Epsilon Z Function")]
        [Format("G5")]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1.0, true, 1e-6)]
        public double EpsilonZFunction
        {
            get { return epsilonZFunction; }
            set
            {
                DataEventPublisher.BeforeChange(this, "EpsilonZFunction");
                epsilonZFunction = value;
                DataEventPublisher.AfterChange(this, "EpsilonZFunction");
            }
        }

        [Label("Epsilon Hohenbichler")]
        [Format("G5")]
        [Minimum(0.0, true, 1e-6)]
        [Maximum(1.0, true, 1e-6)]
        public double EpsilonHohenbichler
        {
            get { return epsilonHohenbichler; }
            set
            {
                DataEventPublisher.BeforeChange(this, "EpsilonHohenbichler");
                epsilonHohenbichler = value;
                DataEventPublisher.AfterChange(this, "EpsilonHohenbichler");
            }
        }
        #endregion // FORM

        #region CS
        /// <summary>
        /// Global default variance factor (1.5): every stochast-settings entry with
        /// UseDefaultVariation true returns this value from its own VarianceFactor.
        /// </summary>
        [Label("Variance factor")]
        [Format("G5")]
        public double VarianceFactor
        {
            get { return varianceFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "VarianceFactor");
                varianceFactor = value;
                DataEventPublisher.AfterChange(this, "VarianceFactor");
            }
        }

        /// <summary>
        /// Global default variance shift, 0 unless set; entries with UseDefaultVariation true
        /// return it as their shift and convert it to their preferred mean.
        /// </summary>
        [Label("Variance shift")]
        [Format("G5")]
        public double VarianceShift
        {
            get { return varianceShift; }
            set
            {
                DataEventPublisher.BeforeChange(this, "VarianceShift");
                varianceShift = value;
                DataEventPublisher.AfterChange(this, "VarianceShift");
            }
        }

        /// <summary>
        /// IsVisible hides this property and AutoVarianceUpdate for every method.
        /// </summary>
        [XmlOmit(false)]
        public bool AutoVariance
        {
            get { return autoVariance; }
            set
            {
                DataEventPublisher.BeforeChange(this, "AutoVariance");
                autoVariance = value;
                DataEventPublisher.AfterChange(this, "AutoVariance");
            }
        }

        /// <summary>
        /// Declared lower bound 32, equal to the default.
        /// </summary>
        [Minimum(32.0, true, 1e-6)]
        [XmlOmit(32)]
        public int AutoVarianceUpdate
        {
            get { return autoVarianceUpdate; }
            set
            {
                DataEventPublisher.BeforeChange(this, "AutoVarianceUpdate");
                autoVarianceUpdate = value;
                DataEventPublisher.AfterChange(this, "AutoVarianceUpdate");
            }
        }

        /// <summary>
        /// Declares a lower bound of 0; default 0.1, as for VariationCoefficientNoFailure.
        /// </summary>
        [Format("G5")]
        [Minimum(0.0, true, 1e-6)]
        public double VariationCoefficientFailure
        {
            get { return variationCoefficientFailure; }
            set
            {
                DataEventPublisher.BeforeChange(this, "VariationCoefficientFailure");
                variationCoefficientFailure = value;
                DataEventPublisher.AfterChange(this, "VariationCoefficientFailure");
            }
        }

        [Format("G5")]
        [Minimum(0.0, true, 1e-6)]
        public double VariationCoefficientNoFailure
        {
            get { return variationCoefficientNoFailure; }
            set
            {
                DataEventPublisher.BeforeChange(this, "VariationCoefficientNoFailure");
                variationCoefficientNoFailure = value;
                DataEventPublisher.AfterChange(this, "VariationCoefficientNoFailure");
            }
        }

        /// <summary>
        /// Not serialized and not browsable; holds ThrowException unless set.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public EnumErrorHandling ErrorHandling { get; set; }
        /// <summary>
        /// Declared lower bound 1; default 16.
        /// </summary>
        [Minimum(1.0, true, 1e-6)]
        public int ChunkSize
        {
            get { return chunkSize; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ChunkSize");
                chunkSize = value;
                DataEventPublisher.AfterChange(this, "ChunkSize");
            }
        }
        #endregion

        #region DS
        /// <summary>
        /// Default 1000; GetName relabels it as a minimum number of directions when Method is
        /// DirectionalSampling.
        /// </summary>
        [Minimum(1.0, true, 1e-6)]
        public int MinimumSamples
        {
            get { return minimumSamples; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumSamples");
                minimumSamples = value;
                DataEventPublisher.AfterChange(this, "MinimumSamples");
            }
        }

        /// <summary>
        /// Its lower bound names MinimumSamples, so the declared rule is MaximumSamples ≥
        /// MinimumSamples (defaults 10000 ≥ 1000). Unlike MinimumSamples it is stored as an XML
        /// attribute.
        /// </summary>
        [XmlAttribute]
        [Minimum("MinimumSamples", true, 1e-6)]
        public int MaximumSamples
        {
            get { return maximumSamples; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaximumSamples");
                maximumSamples = value;
                DataEventPublisher.AfterChange(this, "MaximumSamples");
            }
        }

        public LimitStateCombineMethod LimitStateCombineMethod
        {
            get { return limitStateCombineMethod; }
            set
            {
                DataEventPublisher.BeforeChange(this, "LimitStateCombineMethod");
                limitStateCombineMethod = value;
                DataEventPublisher.AfterChange(this, "LimitStateCombineMethod");
            }
        }
        #endregion //DS

        #region SS
        /// <summary>
        /// Lower end of the u range, default -10; Umin, Umax and Intervals are shown only for
        /// NumericalIntegration.
        /// </summary>
        [Label("U Min")]
        [Format("G5")]
        public double Umin
        {
            get { return umin; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Umin");
                umin = value;
                DataEventPublisher.AfterChange(this, "Umin");
            }
        }

        /// <summary>
        /// Declares Umin as its lower bound; default 10, so the default range is -10 to 10.
        /// </summary>
        [Label("U Max")]
        [Format("G5")]
        [Minimum("Umin", true, 1e-6)]
        public double Umax
        {
            get { return umax; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Umax");
                umax = value;
                DataEventPublisher.AfterChange(this, "Umax");
            }
        }

        /// <summary>
        /// Backed by nrintervals, default 200, with no declared bounds.
        /// </summary>
        [Label("Steps")]
        public int Intervals
        {
            get { return nrintervals; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Intervals");
                nrintervals = value;
                DataEventPublisher.AfterChange(this, "Intervals");
            }
        }
        #endregion //SS

        #region Design Point Settings
        public DesignPointCombineMethod DesignPointCombineMethod
        {
            get { return designPointCombineMethod; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DesignPointCombineMethod");
                designPointCombineMethod = value;
                DataEventPublisher.AfterChange(this, "DesignPointCombineMethod");
            }
        }

        public ModelVaryingType ModelVaryingType
        {
            get { return modelVaryingType; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ModelVaryingType");
                modelVaryingType = value;
                DataEventPublisher.AfterChange(this, "ModelVaryingType");
            }
        }

        /// <summary>
        /// Exposes the DelegatedList itself, not a copy, so items added through this IList go to
        /// the same list that carries the add hook.
        /// </summary>
        [ReadOnly(true)]
        [XmlOmit(0)]
        public IList<ProbabilisticStochastSettings> StochastSettings => stochastSettings;

        /// <summary>
        /// Rebuilds the entries so they follow varyingParameters in order: an existing entry whose
        /// Stochast equals (==) a parameter is reused with its custom values, a parameter without
        /// one gets a new entry with default settings, and entries for stochasts not in the input
        /// are dropped. Example: entries [A, B] and input [B, C] give [old B, new C]. An input with
        /// B twice adds the same old entry twice. One BeforeChange and one DataListModified bracket
        /// the whole rebuild.
        /// </summary>
        public void UpdateVaryingSettings(List<Stochast> varyingParameters)
        {
            DataEventPublisher.BeforeChange(stochastSettings);

            // The snapshot must be taken before Clear; afterwards the existing entries could no
            // longer be found for reuse.
            var oldList = new List<ProbabilisticStochastSettings>();
            oldList.AddRange(stochastSettings);

            stochastSettings.Clear();
            foreach (var varyingParameter in varyingParameters)
            {
                var newStochast = oldList.FirstOrDefault(p=>p.Stochast == varyingParameter);
                if (newStochast == null)
                {
                    newStochast = new ProbabilisticStochastSettings { Stochast = varyingParameter };
                }
                // Adds through the list, where the add hook registered in the constructor is
                // attached.
                stochastSettings.Add(newStochast);
            }
            DataEventPublisher.DataListModified(stochastSettings);
        }

        /// <summary>
        /// One value per entry in list order; each is the global VarianceFactor or the entry's own
        /// factor, depending on its UseDefaultVariation. An empty list gives an empty array.
        /// </summary>
        public double[] GetVarianceFactors()
        {
            return StochastSettings.Select(p => p.VarianceFactor).ToArray();
        }

        /// <summary>
        /// One value per entry in list order; an entry with its own variation gives the u value of
        /// its PreferredMean, computed by its stochast.
        /// </summary>
        public double[] GetVarianceShifts()
        {
            return StochastSettings.Select(p => p.VarianceShift).ToArray();
        }

        #endregion

        /// <summary>
        /// Only under DirectionalSampling, and only for MaximumSamples and MinimumSamples, does it
        /// return a translated name looked up under this type; every other case returns null.
        /// </summary>
        public string GetName(string property)
        {
            if (Method == ProbabilisticMethod.DirectionalSampling)
            {
                switch (property)
                {
                    case "MaximumSamples":
                        return LocalizationManager.GetTranslatedText(GetType(), "MaximumDirections");
                    case "MinimumSamples":
                        return LocalizationManager.GetTranslatedText(GetType(), "MinimumDirections");
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for every property, as do GetCategory, GetFormat, GetImpact and GetUnit
        /// below.
        /// </summary>
        public string GetDescription(string property)
        {
            return null;
        }
        public string GetCategory(string property)
        {
            return null;
        }

        public string GetFormat(string property)
        {
            return null;
        }
        public Impact? GetImpact(string property)
        {
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        /// <summary>
        /// No property has a restricted choice list: every value of its type can be chosen.
        /// </summary>
        public System.Collections.ICollection GetDomain(string property)
        {
            return null;
        }

        /// <summary>
        /// Maps each listed property name to the methods that show it; names not in the switch,
        /// such as Method or OutputType, are always visible. Example: with Method FORM,
        /// MaximumIterations is visible but MinimumIterations is not.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "Seed":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.DirectionalSampling ||
                           Method == ProbabilisticMethod.ImportanceSampling;
                case "Umin":
                    return Method == ProbabilisticMethod.NumericalIntegration;
                case "Umax":
                    return Method == ProbabilisticMethod.NumericalIntegration;
                case "Intervals":
                    return Method == ProbabilisticMethod.NumericalIntegration;

                case "StartMethod":
                    return Method == ProbabilisticMethod.FORM;
                case "RelaxationFactor":
                    return Method == ProbabilisticMethod.FORM;
                case "EpsilonBeta":
                    return Method == ProbabilisticMethod.FORM;
                case "EpsilonZFunction":
                    return Method == ProbabilisticMethod.FORM;
                case "EpsilonHohenbichler":
                    return Method == ProbabilisticMethod.FORM;

                case "MaximumLengthU":
                    return Method == ProbabilisticMethod.DirectionalSampling;
                case "Dsdu":
                    return Method == ProbabilisticMethod.DirectionalSampling;
                case "MinimumIterations":
                    return Method == ProbabilisticMethod.DirectionalSampling;
                case "MaximumIterations":
                    return Method == ProbabilisticMethod.DirectionalSampling ||
                           Method == ProbabilisticMethod.FORM;

                case "MinimumSamples":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.DirectionalSampling ||
                           Method == ProbabilisticMethod.ImportanceSampling;
                case "MaximumSamples":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.DirectionalSampling ||
                           Method == ProbabilisticMethod.ImportanceSampling;

                // VarianceFactor falls through to the VarianceShift case, so both are shown only
                // for ImportanceSampling.
                case "VarianceFactor":
                case "VarianceShift":
                    return Method == ProbabilisticMethod.ImportanceSampling;

                // Hidden whatever the method, as is AutoVarianceUpdate below.
                case "AutoVariance":
                    return false;
                case "AutoVarianceUpdate":
                    return false;
                case "VariationCoefficientFailure":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
                case "VariationCoefficientNoFailure":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
                case "ChunkSize":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
                // The per-stochast list is shown only for ImportanceSampling, the same method that
                // shows the global VarianceFactor and VarianceShift.
                case "StochastSettings":
                    return Method == ProbabilisticMethod.ImportanceSampling;
            }
            // Fallback for every property not matched above.
            return true;
        }

        /// <summary>
        /// No property is ever disabled; visibility alone reflects the method.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// The parameter shadows the field of the same name; this sets the back-reference on the
        /// entry being added, not on the list.
        /// </summary>
        private void AddStochastSettings(ProbabilisticStochastSettings stochastSettings)
        {
            stochastSettings.Settings = this;
        }
    }
}
