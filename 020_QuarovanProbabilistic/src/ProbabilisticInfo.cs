using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Contains the parameters which are used for/with probabilistic\reliability calculations.
    /// </summary>
    [XmlNoKey]
    public class ProbabilisticInfo : IVisibleEnabled, IDescriptive, IDomain
    {
        /// <summary>
        /// The algorithm for computing the probability/reliability level.
        /// </summary>
        private ProbabilisticMethod method;

        /// <summary>
        /// A seed number for the random number generator in case of sampling
        /// methods. By valuing this number it is possible to create repetitive computational
        /// experiments.
        /// </summary>
        private int seed;

        /// <summary>
        /// Relative tolerance on the reliability index between successive iterations; 0.01 means
        /// the run may stop once beta changes by less than one percent.
        /// </summary>
        private double epsilonBeta = 0.01; // i.e. 1 percent

        /// <summary>
        /// Relative tolerance for the Hohenbichler step, kept in the same 0..1 range as the other
        /// epsilons.
        /// </summary>
        private double epsilonHohenbichler = 0.01; // i.e. 1 percent

        /// <summary>
        /// Tolerance on the limit-state function value at the design point; the property restricts
        /// it to 0..1.
        /// </summary>
        private double epsilonZFunction = 0.01; // i.e. 1 percent

        /// <summary>
        /// Upper iteration bound; validation requires it to be at least MinimumIterations (20 by
        /// default).
        /// </summary>
        private int maximumIterations = 50; // default value

        /// <summary>
        /// Upper sample bound; validation requires it to be at least MinimumSamples, so the
        /// defaults give a 1000..10000 range.
        /// </summary>
        private int maximumSamples = 10000; // default value

        private int minimumIterations = 20; // default value

        private int minimumSamples = 1000; // default value

        /// <summary>
        /// The number of integration intervals to be used in case of the
        /// numerical integration algorithm.
        /// </summary>
        private int nrintervals = 200;

        /// <summary>
        /// Relaxation factor is the factor with which the next value is scaled using
        /// the previous one and the new search direction factors. 
        /// In a lot of cases the algorithm does not converge to the physically correct
        /// value. By using the relaxation factor, the path traveled in the direction that is
        /// closer to the physically correct value is smaller in percentage but larger in absolute
        /// numbers, thus improving convergence.
        /// </summary>
        private double relaxationFactor = 0.75;

        /// <summary>
        /// Default start for FORM is a ray search rather than the origin or a FOSM point.
        /// </summary>
        private StartMethodType startMethod = StartMethodType.StartRaySearch;

        /// <summary>
        /// Empty means no user-chosen direction; it is serialized only through XMLStartVector.
        /// </summary>
        private List<double> startVector = new List<double>();

        // In the integration scheme the integration is from umin (standardized lower value) to umax (standardized upper
        // value). Depending on the Reliability this can be done efficiently or not. In case of a high reliability,
        // a very high umax can be necessary. In case of a low reliability an umax of 10 is in most situations
        // more than enough. The same holds for the umin: since the distribution functions are symmetric a small
        // range of say -10 will for low reliability not be sufficient, whereas for high reliabilities this
        // will be able to cover everything. Therefore it might be necessary to adjust the integration range accordingly.
        private double umax = 10.0;

        /// <summary>
        /// Umax is validated against this value, so lowering Umax below Umin is rejected rather
        /// than Umin being adjusted.
        /// </summary>
        private double umin = -10.0;
        /// <summary>
        /// Only shown for importance sampling; it has no range validation, so values at or below
        /// zero are not blocked here.
        /// </summary>
        private double varianceFactor = 1.5;
        /// <summary>
        /// Stop criteria for the sampling methods; the property setters accept any value, including
        /// zero or negative.
        /// </summary>
        private double variationCoefficientFailure = 0.1;
        private double variationCoefficientNoFailure = 0.1;

        /// <summary>
        /// The name of the log file that will be written during the application.
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        public string LogFile { get; set; } = "";

        /// <summary>
        /// The solver-tuning values from here on are neither shown in property grids nor written to
        /// XML, so they always restart at these defaults after loading.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double MaximumLengthU { get; set; } = 20.0;

        [Browsable(false)]
        [XmlIgnore]
        public int TrialLoops { get; set; } = 1;

        [Browsable(false)]
        [XmlIgnore]
        public double StepSize { get; set; } = 0.3;

        [Browsable(false)]
        [XmlIgnore]
        public double Dsdu { get; set; } = 1;
        [Browsable(false)]
        [XmlIgnore]
        public double EpsilonStepSize { get; set; } = 0.001;

        [Browsable(false)]
        [XmlIgnore]
        public bool FastDerivative { get; set; } = true;

        [Browsable(false)]
        [XmlIgnore]
        public int DpOption { get; set; } = 1;

        /// <summary>
        /// Serialized as an attribute; the default percentiles 5, 50 and 95 give a lower, median
        /// and upper band.
        /// </summary>
        [XmlAttribute]
        public double[] BandWidthPercentages { get; set; } = { 5, 50, 95 };

        public ProbabilisticOutputType OutputType { get; set; } = ProbabilisticOutputType.DesignPoint;
        [XmlAttribute] 
        public double ThresholdRelaxationFactor { get; set; } = (2.0 / 3.0);
        #region Constructor

        /// <summary>
        /// The parameterless constructor leaves method at its enum default, because XML
        /// deserialization needs this constructor and sets Method afterwards.
        /// </summary>
        public ProbabilisticInfo() { }
        /// <summary>
        /// Taking into account the desired output type (probabilistic output or reliability output)
        /// it chooses the corresponding probabilistic solver. It has to be used in cases when the user doesn't specify
        /// the solver to be used.
        /// </summary>
        /// <param name="outputType">The output requested (probabilistic output or reliability output).</param>
        public ProbabilisticInfo(ProbabilisticOutputType outputType)
        {
            // Only DesignPoint and BandWidth pick a solver; any other output type leaves method at
            // its enum default.
            OutputType = outputType;
            if (outputType == ProbabilisticOutputType.DesignPoint)
            {
                method = ProbabilisticMethod.FORM;
            }
            else if (outputType == ProbabilisticOutputType.BandWidth)
            {
                method = ProbabilisticMethod.FOSM;
            }
        }

        /// <summary>
        /// Controls whether a failing calculation throws or yields NaN; it is not persisted, so a
        /// loaded instance always starts at ThrowException.
        /// </summary>
        public enum EnumErrorHandling
        {
            ThrowException,
            ReturnNaN
        }

        #endregion

        #region General information

        [Browsable(false)]
        [XmlIgnore]
        // this property should not be shown in the XML file
        public EnumErrorHandling ErrorHandling { get; set; }


        #endregion

        #region Variables to be used by ProbabilisticSolver
        
        /// <summary>
        /// Every setter below brackets the assignment with BeforeChange and AfterChange so that
        /// undo and change listeners see both states; keep that order when adding properties.
        /// </summary>
        public ProbabilisticMethod Method
        {
            get { return method; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Method");
                method = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Method");
            }
        }

        public int Seed
        {
            get { return seed; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Seed");
                seed = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Seed");
            }
        }

        [Label("U Min")]
        [Format("F3")]
        public double Umin
        {
            get { return umin; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Umin");
                umin = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Umin");
            }
        }

        [Label("U Max")]
        [Format("F3")]
        [Minimum("Umin", true)]
        public double Umax
        {
            get { return umax; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Umax");
                umax = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Umax");
            }
        }

        [Label("Steps")]
        public int Intervals
        {
            get { return nrintervals; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "Intervals");
                nrintervals = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "Intervals");
            }
        }

        /// <summary>
        /// At least one sample is required so that the Minimum("MinimumSamples") bound on
        /// MaximumSamples always holds for a positive number.
        /// </summary>
        [Minimum(1, true)]
        public int MinimumSamples
        {
            get { return minimumSamples; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "MinimumSamples");
                minimumSamples = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "MinimumSamples");
            }
        }

        [Minimum("MinimumSamples", true)]
        [XmlAttribute]
        public int MaximumSamples
        {
            get { return maximumSamples; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "MaximumSamples");
                maximumSamples = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "MaximumSamples");
            }
        }

        /// <summary>
        /// This is the method that is used to find a start point for the FORM algorithm. It can be
        /// either the cross in the origin of R-space, the design point found with FOSM or a random value found 
        /// with ray search. 
        /// </summary>
        [XmlAttribute]
        public StartMethodType StartMethod
        {
            get { return startMethod; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "StartMethod");
                startMethod = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "StartMethod");
            }
        }

        /// <summary>
        /// If the user  wants to choose its own initial direction he can through this  vector.
        /// </summary>
        /// <example>((0.954,-0.299),(0.311,0.95)) </example>
        [XmlIgnore]
        public List<double> StartVector
        {
            get { return startVector; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "StartVector");
                startVector = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "StartVector");
            }
        }

        /// <summary>So this vector is serialized as a string 0.1;1.0;2.0</summary>
        [XmlAttribute("StartVector")]
        public string XMLStartVector
        {
            // Written as a single row, so the value read back is row zero of the parsed array.
            get { return Support.ArrayToString(new List<double[]> { StartVector.ToArray() }); }
            set
            {
                // Clearing the existing list in place instead of replacing it means no change
                // events are raised and references held elsewhere see the new values; an empty
                // string must still yield at least one row, or indexing row zero fails.
                startVector.Clear();
                startVector.AddRange(Support.StringToArray(value)[0]);
            }
        }

        [Minimum(1, true)]
        public int MinimumIterations
        {
            get { return minimumIterations; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "MinimumIterations");
                minimumIterations = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "MinimumIterations");
            }
        }

        /// <summary>
        /// Must not drop below MinimumIterations; the check is done through the validation
        /// attribute, not in the setter.
        /// </summary>
        [Minimum("MinimumIterations", true)]
        public int MaximumIterations
        {
            get { return maximumIterations; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "MaximumIterations");
                maximumIterations = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "MaximumIterations");
            }
        }

        /// <summary>
        /// Bounded to 0..1 inclusive; a value of 1 takes the full new step, while smaller values
        /// damp each step.
        /// </summary>
        [XmlAttribute]
        [Label("Relaxation factor")]
        [Format("F3")]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double RelaxationFactor
        {
            get { return relaxationFactor; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "RelaxationFactor");
                relaxationFactor = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "RelaxationFactor");
            }
        }

        [XmlAttribute]
        [Label("Epsilon beta")]
        [Format("F3")]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double EpsilonBeta
        {
            get { return epsilonBeta; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "EpsilonBeta");
                epsilonBeta = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "EpsilonBeta");
            }
        }

        [XmlAttribute]
        [Label("Epsilon Z Function")]
        [Format("F3")]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double EpsilonZFunction
        {
            get { return epsilonZFunction; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "EpsilonZFunction");
                epsilonZFunction = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "EpsilonZFunction");
            }
        }

        [XmlAttribute]
        [Label("Epsilon Hohenbichler")]
        [Format("F3")]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double EpsilonHohenbichler
        {
            get { return epsilonHohenbichler; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "EpsilonHohenbichler");
                epsilonHohenbichler = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "EpsilonHohenbichler");
            }
        }

        [XmlAttribute]
        [Label("Variance factor")]
        public double VarianceFactor
        {
            get { return varianceFactor; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "VarianceFactor");
                varianceFactor = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "VarianceFactor");
            }
        }

        [XmlAttribute]
        public double VariationCoefficientFailure
        {
            get { return variationCoefficientFailure; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "VariationCoefficientFailure");
                variationCoefficientFailure = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "VariationCoefficientFailure");
            }
        }

        [XmlAttribute]
        public double VariationCoefficientNoFailure
        {
            get { return variationCoefficientNoFailure; }
            set
            {
                Quarovan.Standard.EventPublisher.DataEventPublisher.BeforeChange(this, "VariationCoefficientNoFailure");
                variationCoefficientNoFailure = value;
                Quarovan.Standard.EventPublisher.DataEventPublisher.AfterChange(this, "VariationCoefficientNoFailure");
            }
        }
        #endregion

        #region IDescriptive Members

        public string GetName(string property)
        {
            // For directional sampling the sample limits count directions, so only those two
            // properties are relabelled; returning null everywhere else keeps the default label.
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

        #endregion

        #region IDomain Members

        /// <summary>
        /// Gets the domain for the specified property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The domain</returns>
        public ICollection GetDomain(string property)
        {
            if (property == "Method")
            {
                // Only these four methods can be chosen; NumericalIntegration and FOSM remain
                // valid values but are not offered here.
                return Context.GetDomain(this, property, new[]
                {
                    ProbabilisticMethod.FORM,
                    ProbabilisticMethod.MonteCarlo,
                    ProbabilisticMethod.ImportanceSampling,
                    ProbabilisticMethod.DirectionalSampling,
                });
            }

            return null;
        }

        #endregion

        #region IVisibleEnabled Members

        /// <summary>
        /// Properties that are not listed here stay visible for every method.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "Seed":
                    // Seed is shown only for the sampling methods.
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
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
                case "VarianceFactor":
                    return Method == ProbabilisticMethod.ImportanceSampling;
                case "VariationCoefficientFailure":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
                case "VariationCoefficientNoFailure":
                    return Method == ProbabilisticMethod.MonteCarlo ||
                           Method == ProbabilisticMethod.ImportanceSampling ||
                           Method == ProbabilisticMethod.DirectionalSampling;
                default:
                    return true;
            }
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion
    }
}
