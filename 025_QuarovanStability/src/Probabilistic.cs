/*
 * Holds the probabilistic stability inputs and results shown in forms: a set of named stochast
 * defaults, a translated list of three distribution labels, and a result record.
 * ProbabilisticDefaults creates eleven named stochasts when it is built. Each setter stamps a
 * replacement stochast with this object as its owner and with the fixed property name.
 * DistributionValues translates three label keys once per instance and maps between a label and
 * its list position in both directions. ProbabilisticResult is a plain mutable holder whose
 * numbers start at zero and whose influence factors start as an empty dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Stability {
    /// <summary>
    /// Used for default values in forms.
    /// </summary>
    public class ProbabilisticDefaults {

        /// <summary>
        /// Created without a distribution type, so it takes whatever default the Stochast
        /// constructor applies; the name given here matches the one the setter writes back.
        /// </summary>
        private Stochast cohesionStochast = new Stochast("CohesionStochast");
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("Cohesion")]
        [Format("G5")]
        public Stochast CohesionStochast {
            get {
                return cohesionStochast;
            }
            // Replacing the stochast claims it for this object and overwrites its name with the
            // property's name, so a stochast taken from elsewhere is renamed. A null value is
            // stored in the field first and then fails at the Owner assignment with a
            // NullReferenceException.
            set {
                cohesionStochast = value;
                cohesionStochast.Owner = this;
                cohesionStochast.Name = "CohesionStochast";
            }
        }

        private Stochast frictionAngleStochast = new Stochast(("FrictionAngleStochast"));
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("FrictionAngle")]
        [Format("G5")]
        public Stochast FrictionAngleStochast {
            get {
                return frictionAngleStochast;
            }
            set {
                frictionAngleStochast = value;
                frictionAngleStochast.Owner = this;
                frictionAngleStochast.Name = "FrictionAngleStochast";
            }
        }

        private Stochast popStochast = new Stochast(("POPStochast"));
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("POP")]
        [Format("G5")]
        public Stochast POPStochast {
            get {
                return popStochast;
            }
            set {
                popStochast = value;
                popStochast.Owner = this;
                popStochast.Name = "POPStochast";
            }
        }

        /// <summary>
        /// From here on the field initializers pass DistributionType.LogNormal, unlike the first
        /// three stochasts.
        /// </summary>
        private Stochast compressionStochast = new Stochast(("CompressionStochast"), DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("Compression")]
        [Format("G5")]
        public Stochast CompressionStochast {
            get {
                return compressionStochast;
            }
            set {
                compressionStochast = value;
                compressionStochast.Owner = this;
                compressionStochast.Name = "CompressionStochast";
            }
        }

        private Stochast consolidationStochast = new Stochast(("ConsolidationStochast"), DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("Consolidation")]
        [Format("G5")]
        public Stochast ConsolidationStochast {
            get {
                return consolidationStochast;
            }
            set {
                consolidationStochast = value;
                consolidationStochast.Owner = this;
                consolidationStochast.Name = "ConsolidationStochast";
            }
        }

        private Stochast cuStochast = new Stochast(("CuStochast"), DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("Cu")]
        [Format("G5")]
        public Stochast CuStochast {
            get {
                return cuStochast;
            }
            set {
                cuStochast = value;
                cuStochast.Owner = this;
                cuStochast.Name = "CuStochast";
            }
        }

        private Stochast ratioCuPcStochast = new Stochast(("RatioCuPcStochast"), DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("RatioCuPc")]
        [Format("G5")]
        public Stochast RatioCuPcStochast {
            get {
                return ratioCuPcStochast;
            }
            set {
                ratioCuPcStochast = value;
                ratioCuPcStochast.Owner = this;
                ratioCuPcStochast.Name = "RatioCuPcStochast";
            }
        }

        private Stochast stressTableStochast = new Stochast("StressTableStochast", DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("StressTable")]
        [Format("G5")]
        public Stochast StressTableStochast {
            get { return stressTableStochast; }
            set {
                stressTableStochast = value;
                stressTableStochast.Owner = this;
                stressTableStochast.Name = "StressTableStochast";
            }
        }


        private Stochast hydraulicPressureStochast = new Stochast("HydraulicPressureStochast", DistributionType.LogNormal);
        [StochastAttribute(ErrorOnly = true, HasDesign = true)]
        [Translation("HydraulicPressure")]
        [Format("G5")]
        public Stochast HydraulicPressureStochast {
            get { return hydraulicPressureStochast; }
            set {
                hydraulicPressureStochast = value;
                hydraulicPressureStochast.Owner = this;
                hydraulicPressureStochast.Name = "HydraulicPressureStochast";
            }
        }

        /// <summary>
        /// This stochast and the next one carry no StochastAttribute, unlike the nine above. They
        /// are also not in the constructor's owner loop.
        /// </summary>
        private Stochast limitValueBishopStochast = new Stochast("LimitValueBishopStochast", DistributionType.LogNormal);
        [Translation("LimitValueBishop")]
        [Format("G5")]
        public Stochast LimitValueBishopStochast {
            get { return limitValueBishopStochast; }
            set {
                limitValueBishopStochast = value;
                limitValueBishopStochast.Owner = this;
                limitValueBishopStochast.Name = "LimitValueBishopStochast";
            }
        }

        private Stochast limitValueVanStochast = new Stochast("LimitValueVanStochast", DistributionType.LogNormal);
        [Translation("LimitValueVan")]
        [Format("G5")]
        public Stochast LimitValueVanStochast {
            get { return limitValueVanStochast; }
            set {
                limitValueVanStochast = value;
                limitValueVanStochast.Owner = this;
                limitValueVanStochast.Name = "LimitValueVanStochast";
            }
        }

        public override string ToString() {
            return "Probabilistic defaults";
        }

        public ProbabilisticDefaults() {
            // Field initializers have already run by this point, so every array entry is non-null.
            // The loop gives these nine stochasts this object as owner. For the two limit-value
            // stochasts, only their setters do that.
            foreach(Stochast s in new Stochast[]{cohesionStochast,frictionAngleStochast,popStochast, 
                compressionStochast,consolidationStochast,cuStochast,ratioCuPcStochast,
                stressTableStochast,hydraulicPressureStochast}) {
                    s.Owner = this;
            }
        }

    }

    /// <summary>
    /// Used for form display.
    /// </summary>
    public class DistributionValues {
        /// <summary>
        /// C# runs the instance initializers for val1 to val3 before this body. The list order
        /// fixes the indexes 0, 1 and 2 that GetStringValue and GetIntValue use.
        /// </summary>
        public DistributionValues() {
            items = new List<string>() { val1, val2, val3 };
        }
        private readonly List<string> items;
        /// <summary>
        /// Returns the same list object this instance holds, typed as a non-generic ICollection.
        /// </summary>
        public ICollection GetNames() {
            return items;
        }
        /// <summary>
        /// An index outside 0 to 2 throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public string GetStringValue(int val) {
            return items[val];
        }
        /// <summary>
        /// Works as the inverse of GetStringValue: with no translations loaded, "Log Normal" gives
        /// 1. The match uses the default string equality, which is exact and case-sensitive, so
        /// "log normal" throws NotSupportedException with the translated message.
        /// </summary>
        public int GetIntValue(string val) {
            int result = items.IndexOf(val);
            if (result == -1) {
                throw new NotSupportedException(string.Format(StringValueNotSupported, val));
            }
            return result;
        }

        /// <summary>
        /// Static, so it is assigned once per type, before any instance initializer can reach the
        /// throw in GetTranslatedDistributionValue.
        /// </summary>
        private static readonly string StringValueNotSupported = LocalizationManager.GetTranslatedText(typeof(DistributionValues), DistributionStringValueNotSupported);
        private const string Val1 = "probabilisticDefaultDistributionVal1";
        /// <summary>
        /// Each label is looked up once per instance, during construction, and does not change
        /// afterwards.
        /// </summary>
        private readonly string val1 = GetTranslatedDistributionValue(Val1);
        private const string Val2 = "probabilisticDefaultDistributionVal2";
        private readonly string val2 = GetTranslatedDistributionValue(Val2);
        private const string Val3 = "probabilisticDefaultDistributionVal3";
        private readonly string val3 = GetTranslatedDistributionValue(Val3);
        private const string DistributionStringValueNotSupported = "distributionStringValueNotSupported";
        /// <summary>
        /// Each known key falls back to a fixed English label when the lookup yields null or empty
        /// text. As a result, the list never holds an empty entry.
        /// </summary>
        private static string GetTranslatedDistributionValue(string id) {
            switch (id) {
                case Val1:
                    var translatedText = LocalizationManager.GetTranslatedText(typeof (DistributionValues), Val1);
                    return !string.IsNullOrEmpty(translatedText)
                               ? translatedText
                               : "Normal";
                case Val2:
                    var newTranslatedText = LocalizationManager.GetTranslatedText(typeof (DistributionValues), Val2);
                    return !string.IsNullOrEmpty(newTranslatedText)
                               ? newTranslatedText
                               : "Log Normal";
                case Val3:
                    var translatedText3 = LocalizationManager.GetTranslatedText(typeof (DistributionValues), Val3);
                    return !string.IsNullOrEmpty(translatedText3)
                               ? translatedText3
                               : "None";
            }
            // Reached only for an id other than the three keys above; the message is built from
            // the translated format text.
            throw new NotSupportedException(
                string.Format(StringValueNotSupported, id)
                );
        }
    }

    public class ProbabilisticResult {

        /// <summary>
        /// All three start at zero until a caller assigns them.
        /// </summary>
        private double beta = 0, failure = 0, waterLevel = 0;
       
        /// <summary>
        /// Starts empty, so it can be enumerated without a null check unless the setter has been
        /// given null.
        /// </summary>
        private Dictionary<string, double> influenceFactors = new Dictionary<string, double>();

        /// <summary>
        /// F3 shows three decimals: a beta of 3.71828 displays as 3.718.
        /// </summary>
        [Format("F3")]
        [Unit(UnitType.None)]
        public double Beta {
            get { return beta; }
            set { beta = value; }
        }

        /// <summary>
        /// G3 keeps three significant digits: a failure value of 0.000123456 displays as 0.000123.
        /// </summary>
        [Format("G3")]
        [Unit(UnitType.None)]
        public double Failure {
            get { return failure; }
            set { failure = value; }
        }

        public double WaterLevel {
            get { return waterLevel; }
            set { waterLevel = value; }
        }

        /// <summary>
        /// The setter swaps in the caller's dictionary as given, so later changes made through
        /// either reference are seen by both.
        /// </summary>
        public Dictionary<string, double> InfluenceFactors {
            get { return influenceFactors; }
            set { influenceFactors = value; }
        }

        /// <summary>
        /// Auto-property with no initializer, so it is null until set.
        /// </summary>
        public string WaterLevelName { get; set; }
    }
}
