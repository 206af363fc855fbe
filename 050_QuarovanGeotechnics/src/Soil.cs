/*
 * Represents one soil material as a set of attribute-annotated properties. Editors, validators and
 * calculations reach these properties both directly and by name through reflection (GetParameter,
 * SetParameter, Assign). Many strengths, unit weights and grain diameters are kept as the Mean of
 * a Stochast owned by the soil and pass through TransformerManager on every read and write; the
 * rest, such as the HMBreach outputs and the Sliq2D parameters, sit in plain fields. Setters wrap
 * their writes in DataEventPublisher BeforeChange and AfterChange calls and record the property
 * name in a per-instance assigned map, which Assign, Clone and GetOrdinaryParameters consult to
 * decide what to copy or report. Visibility and enablement are worked out from state shared by all
 * soils: the static Mechanisms array, the SoilPropertyManager, ReliabilityView and Context. A
 * lazily built default soil is the baseline against which only the differing ordinary and
 * stochastic parameters are reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// This class represent the soil of a dike profile. 
    /// </summary>
    [Serializable, Impact(Impact.Computation), TrackChanges]
    public partial class Soil : IVisibleEnabled, IDomain, IName, IComparable, ICloneable, IDescriptive, IDisposable
    {
        #region Fields and properties

        /// <summary>
        /// Differs per dam design model (MDV, LDV, Bishop etc)
        /// </summary>
        private static ISoilPropertyManager soilPropertyManager = new DefaultSoilPropertyManager();

        /// <summary>
        /// Lower bound for WhitesConstant. The same value is the [Minimum] attribute of that
        /// property and the deterministic mean the constructor gives WhitesConstantStochast, so a
        /// new soil starts exactly at the allowed minimum of 0.1.
        /// </summary>
        private const double MinWhitesConstant = 0.1;

        /// <summary>
        /// Lower bound for BeddingAngle, reused both as the property's [Minimum] (the [Maximum] is
        /// 72) and as the starting mean of BeddingAngleStochast. A new soil therefore starts at 18
        /// degrees, on the edge of the accepted range.
        /// </summary>
        private const double MinBeddingAngle = 18.0;

        /// <summary>
        /// Cache of the mechanisms declared on each property. The first IsMechanismVisible call
        /// fills it from the runtime type of its caller, and every soil shares it afterwards.
        /// Properties without a MechanismAttribute have no entry and count as visible for every
        /// mechanism.
        /// </summary>
        private static Dictionary<string, Mechanism[]> mechanisms;

        /// <summary>
        /// Name-to-PropertyInfo cache shared by all soils and filled once by GetPropertyInfo.
        /// Assign, GetOrdinaryParameters and GetStochasticParameters call GetPropertyInfo first
        /// only to make sure this dictionary exists before they enumerate it.
        /// </summary>
        private static Dictionary<string, PropertyInfo> properties;

        /// <summary>
        /// Backing field for DefaultSoil. It is created on first use and never replaced, so every
        /// later comparison uses the same baseline instance.
        /// </summary>
        private static Soil defaultSoil;

        /// <summary>
        /// Mechanism a dam soil is used for
        /// </summary>
        private static Mechanism[] soilMechanisms = new Mechanism[0];

        /// <summary>
        /// Records which properties have been written through their setters. A name that is absent
        /// reads as unassigned. Assign copies a non-stochast property only when the source soil has
        /// its name marked true here, and GetOrdinaryParameters only looks at names present in this
        /// map.
        /// </summary>
        private readonly Dictionary<string, bool> propertyAssignedDictionary;

        /// <summary>
        /// Held in radians. Alpha reads and writes it unchanged, while AlphaGrd converts to and
        /// from degrees, so both properties share this one field.
        /// </summary>
        private double alpha;

        private BondStressCurve bondStressTable;

        private int calculationPoints;

        private Color color;

        private double computedPermeability;

        private double correlationCPhi;

        private string description;

        private double diameterD15;

        private double diameterD90;

        private DilatancyType dilatancyType;

        private double dryUnitWeight;

        private double eMod;

        private bool equilibrium;
        private double excessPorePressure;

        private double flowWidth;

        private double formReferencePn;

        private int iterations;

        private string name;

        private double porePressureFactor;

        private double restSlope;

        /// <summary>
        /// Raw input-mode choice. InputModeReliabilityAnalysisOption reports it only while
        /// UseDefaultShearStrengthInput is false, whereas UserShearStrengthInput always reads and
        /// writes it for serialization.
        /// </summary>
        private ReliabilityAnalysisOption shearStrengthInput;

        /// <summary>
        /// Raw user choice of shear strength model. The ShearStrengthModel getter may report
        /// something else (random-field Bishop or the manager default), while
        /// UserShearStrengthModel exposes this value unchanged.
        /// </summary>
        private ShearStrengthModel shearStrengthModel;

        private int soilGroup;

        private SoilType soilType;

        private double stateParameter;

        private StressCurve stressTable;

        private bool useDefaultProbabilisticValues;

        private bool useDefaultShearStrengthInput;

        private bool useDefaultShearStrengthModel;

        private bool usePop;

        private bool useSoilType;

        private UserColumnFilterAggregator userColumnFilterAggregator;

        /// <summary>
        /// Parameter vwal (for HMBreach)
        /// </summary>
        private double vWal;

        private double evoldm;

        private double gammaKorrel;

        private int ks0;

        private double maxPorosity;

        private double minPorosity;

        private double parM;

        private double parR;

        private double parS2;

        private double parU;

        private double parV;
        /// <summary>
        /// Held as a fraction between 0.30 and 0.60 by its attributes, not as a percentage.
        /// RelPorosity returns it as is, and RelativeDensity, Gee and GetGamma all use it in that
        /// form.
        /// </summary>
        private double porosity;

        /// <summary>
        /// The random generator for the colors
        /// </summary>
        private static Random randomColor = null;

        /// <summary>
        /// Shared by every soil. It starts empty and changes only when the static
        /// AllowedUserColumnFilters property is assigned.
        /// </summary>
        private static UserColumnFilters[] allowedUserColumnFilters = new UserColumnFilters[0];

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Default constructor
        /// </summary>
        public Soil()
        {
            // Created before any setter runs, because the Color, Name and SoilType setters called
            // further down record themselves in this map and would otherwise fail on a null
            // dictionary.
            propertyAssignedDictionary = new Dictionary<string, bool>();

            // These defaults are written to fields directly, so no change events are published and
            // none of these names is marked as assigned. Assign will therefore not copy them from
            // a soil that never set them explicitly.
            bondStressTable = new BondStressCurve();
            color = Color.Blue;
            description = "";
            diameterD15 = 0.002;
            diameterD90 = 0.01;
            dilatancyType = DilatancyType.Phi;
            dryUnitWeight = 0.01;
            flowWidth = 1.0;
            name = "";
            shearStrengthModel = ShearStrengthModel.CPhi;
            stressTable = new StressCurve();
            useDefaultProbabilisticValues = true;
            useDefaultShearStrengthInput = true;
            useDefaultShearStrengthModel = true;
            usePop = true;

            // Sliq2D defaults, each inside the [Minimum]/[Maximum] range declared on its property.
            // For example porosity 0.31 lies between minPorosity 0.30 and maxPorosity 0.60, which
            // gives RelativeDensity (0.60 - 0.31) / (0.60 - 0.30) ≈ 0.967.
            evoldm = 0.0025;
            gammaKorrel = 26.5;
            ks0 = 50000;
            maxPorosity = 0.60;
            minPorosity = 0.30;
            parM = 2;
            parR = 7;
            parS2 = 1.3;
            parU = 1;
            parV = 1.25;
            porosity = 0.31;

            // GenerateRandomColor goes through the Color setter, and the Color assignment below
            // then replaces the random pick, so a default-constructed soil ends up White with
            // Color, Name and SoilType marked assigned. Only setters that read no stochast can run
            // here, because every stochast below is still null at this point.
            GenerateRandomColor();
            Name = "Undetermined";
            Color = Color.White;
            SoilType = SoilType.Sand;
            // Each stochast-backed property stores its value in the Mean of one of these objects,
            // so they must exist before any such property is read or written. Owner links the
            // stochast back to this soil. The Name is taken from the property expression here
            // rather than written as a literal.
            AbovePhreaticLevelStochast = new Stochast
            {
                Owner = this, 
                Name = StaticReflection.GetMemberName<Soil>(this, s => s.AbovePhreaticLevel),
                DistributionType = DistributionType.LogNormal, 
                Mean = 10.0
            };

            BelowPhreaticLevelStochast = new Stochast
            {
                Owner = this, 
                Name = StaticReflection.GetMemberName<Soil>(this,s => s.BelowPhreaticLevel), 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.01
            };

            // Cohesion and FrictionAngle start as lognormal with means 20 and 30 and ActualValue
            // equal to the mean. These two are the properties IsVisible shows under the CPhi
            // model, which is also the initial value of shearStrengthModel.
            CohesionStochast = new Stochast
            {
                Owner = this, 
                Name = "Cohesion", 
                DistributionType = DistributionType.LogNormal,
                Mean = 20.0, 
                ActualValue = 20.0
            };

            // StrengthIncreaseExponent is the only stochast here created with a Normal
            // distribution. Its mean of 1.0 is left without an ActualValue.
            StrengthIncreaseExponentStochast = new Stochast
            {
                Owner = this,
                Name = StaticReflection.GetMemberName<Soil>(this, s => s.StrengthIncreaseExponent),
                DistributionType = DistributionType.Normal,
                Mean = 1.0
            };

            FrictionAngleStochast = new Stochast
            {
                Owner = this, 
                Name = "FrictionAngle", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 30.0, 
                ActualValue = 30.0
            };

            // POP and OCR start at 10 and 1 with matching ActualValue. POP is editable only while
            // UsePop is true, and usePop starts true.
            POPStochast = new Stochast
            {
                Owner = this, 
                Name = "POP", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 10.0, 
                ActualValue = 10.0
            };

            OCRStochast = new Stochast
            {
                Owner = this, 
                Name = "OCR", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 1.0, 
                ActualValue = 1.0
            };

            // Cu is created without a Mean or ActualValue, so its starting value is whatever
            // Stochast supplies by default. The same holds for CuGradient, RRatio, PermeabKx,
            // StressTable and Pn below.
            CuStochast = new Stochast { Owner = this, Name = "Cu", DistributionType = DistributionType.LogNormal };

            // The six Su top/bottom and active/passive stochasts all start at 0.0001 rather than
            // zero. For the four active and passive ones this equals their [Minimum] of 0.0001, so
            // a new soil meets that lower bound.
            CuBottomStochast = new Stochast
            {
                Owner = this, 
                Name = "CuBottom", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.0001,
                ActualValue = 0.0001
            };

            CuTopStochast = new Stochast
            {
                Owner = this, 
                Name = "CuTop", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.0001, 
                ActualValue = 0.0001
            };

            CuPassiveTopStochast = new Stochast
            {
                Owner = this, 
                Name = "CuPassiveTop", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.0001, 
                ActualValue = 0.0001
            };

            CuPassiveBottomStochast = new Stochast
            {
                Owner = this, 
                Name = "CuPassiveBottom", 
                DistributionType = DistributionType.LogNormal,
                Mean = 0.0001,
                ActualValue = 0.0001
            };

            CuActiveTopStochast = new Stochast
            {
                Owner = this,
                Name = "CuActiveTop",
                DistributionType = DistributionType.LogNormal,
                Mean = 0.0001,
                ActualValue = 0.0001
            };

            CuActiveBottomStochast = new Stochast
            {
                Owner = this,
                Name = "CuActiveBottom",
                DistributionType = DistributionType.LogNormal,
                Mean = 0.0001,
                ActualValue = 0.0001
            };

            CuGradientStochast = new Stochast
            {
                Owner = this, 
                Name = "CuGradient", 
                DistributionType = DistributionType.LogNormal
            };

            RRatioStochast = new Stochast
            {
                Owner = this, 
                Name = "RRatio", 
                DistributionType = DistributionType.LogNormal
            };

            // RatioCuPc is deterministic while its active and passive variants are lognormal. All
            // three start at 0.22 and are shown only under the CuCalculated model.
            RatioCuPcStochast = new Stochast
            {
                Owner = this, 
                Name = "RatioCuPc", 
                DistributionType = DistributionType.Deterministic, 
                Mean = 0.22, 
                ActualValue = 0.22
            };

            RatioCuPcActiveStochast = new Stochast
            {
                Owner = this, 
                Name = "RatioCuPcActive", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.22, 
                ActualValue = 0.22
            };

            RatioCuPcPassiveStochast = new Stochast
            {
                Owner = this, 
                Name = "RatioCuPcPassive", 
                DistributionType = DistributionType.LogNormal, 
                Mean = 0.22,
                ActualValue = 0.22
            };

            // Both diameter stochasts use StochastDeviationType.Relative, as does PermeabKx below.
            // D50 and D70 start at 0.01.
            DiameterD70Stochast = new Stochast
                                      {
                                          Owner = this,
                                          Name = "DiameterD70",
                                          DistributionType = DistributionType.LogNormal,
                                          DeviationType = StochastDeviationType.Relative,
                                          Mean = 0.01,
                                          ActualValue = 0.01
                                      };

            DiameterD50Stochast = new Stochast
                                      {
                                          Owner = this,
                                          Name = "DiameterD50",
                                          DistributionType = DistributionType.LogNormal,
                                          DeviationType = StochastDeviationType.Relative,
                                          Mean = 0.01,
                                          ActualValue = 0.01
                                      };

            PermeabKxStochast = new Stochast
                                    {
                                        Owner = this,
                                        Name = "PermeabKx",
                                        DistributionType = DistributionType.LogNormal,
                                        DeviationType = StochastDeviationType.Relative
                                    };

            // Bedding angle and Whites constant are deterministic and start at the MinBeddingAngle
            // and MinWhitesConstant constants, so the deterministic value is exactly the declared
            // minimum.
            BeddingAngleStochast = new Stochast
                                       {
                                           Owner = this,
                                           Name = "BeddingAngle",
                                           DistributionType = DistributionType.Deterministic,
                                           Mean = MinBeddingAngle,
                                           ActualValue = MinBeddingAngle
                                       };

            WhitesConstantStochast = new Stochast
                                       {
                                           Owner = this,
                                           Name = "WhitesConstant",
                                           DistributionType = DistributionType.Deterministic,
                                           Mean = MinWhitesConstant,
                                           ActualValue = MinWhitesConstant
                                       };

            // The StressTable and Pn stochasts carry Stochast attributes marked ErrorOnly on their
            // properties. Neither gets a mean here.
            StressTableStochast = new Stochast
                                     {
                                         Owner = this,
                                         Name = "StressTable",
                                         DistributionType = DistributionType.LogNormal
                                     };

            PnStochast = new Stochast
                           {
                               Owner = this,
                               Name = "Pn",
                               DistributionType = DistributionType.LogNormal
                           };
        }

        /// <summary>
        /// Constructor with name and phreatic levels
        /// </summary>
        /// <param name="name">Name of the soil</param>
        /// <param name="belowPhreaticLevel">Phreatic level (below)</param>
        /// <param name="abovePhreaticLevel">Phreatic level (above)</param>
        public Soil(string name, double belowPhreaticLevel, double abovePhreaticLevel) : this()
        {
            // The default constructor already left Color White. Drawing again here gives soils
            // created by name a random known color, which then also differs from DefaultSoil's
            // White in GetOrdinaryParameters unless White is drawn.
            GenerateRandomColor();
            Name = name;
            // Both unit weights go through their setters, so they are transformed, stored in their
            // stochast means and marked assigned even when equal to the defaults of 10 and 0.01.
            AbovePhreaticLevel = abovePhreaticLevel;
            BelowPhreaticLevel = belowPhreaticLevel;
        }

        /// <summary>
        /// Constructor with name and phreatic levels and soil properties
        /// </summary>
        /// <param name="aName">Name of the soil</param>
        /// <param name="aBelowPhreaticLevel">Phreatic level (below)</param>
        /// <param name="aAbovePhreaticLevel">Phreatic level (above)</param>
        /// <param name="aPermeabKx">Permeability value</param>
        /// <param name="aDiameterD70">D 70 value</param>
        /// <param name="aWhitesConstant">Value Whites constant</param>
        /// <param name="aBeddingAngle">Value bedding angle</param>
        public Soil(string aName, double aBelowPhreaticLevel, double aAbovePhreaticLevel, double aPermeabKx, double aDiameterD70, double aWhitesConstant, double aBeddingAngle) : this(aName, aBelowPhreaticLevel, aAbovePhreaticLevel)
        {
            // Runs after the three-argument constructor has finished, so each value goes through
            // its setter. It is transformed, stored in its stochast Mean and marked assigned,
            // replacing the starting values 0.01 for D70, 0.1 for Whites and 18 for bedding angle.
            DiameterD70 = aDiameterD70;
            WhitesConstant = aWhitesConstant;
            BeddingAngle = aBeddingAngle;
            PermeabKx = aPermeabKx;
        }

        /// <summary>
        /// Constructor with a color
        /// </summary>
        /// <param name="name">Name of the soil</param>
        /// <param name="color">The color</param>
        public Soil(string name, Color color) : this()
        {
            Name = name;
            // Color remains marked assigned from the default constructor's own writes through the
            // Color setter, so Assign and GetOrdinaryParameters still treat it as set.
            this.color = color; // bypass color change event
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the mechanisms.
        /// </summary>
        /// <value>
        /// The mechanisms.
        /// </value>
        [XmlIgnore]
        public static Mechanism[] Mechanisms
        {
            // Shared by every soil. With the initial empty array, IsMechanismVisible rejects every
            // property that carries a MechanismAttribute. An array containing Mechanism.None makes
            // IsVisible and IsEnabled return true for everything.
            get
            {
                return soilMechanisms;
            }
            set
            {
                // The array is stored as given, so IsVisible, IsMechanismVisible and IsEnabled
                // read whatever array was assigned last, for all soils at once.
                soilMechanisms = value;
            }
        }

        /// <summary>
        /// Gets the allowed user <see cref="UserColumnFilters"/>
        /// </summary>
        [XmlIgnore]
        public static UserColumnFilters[] AllowedUserColumnFilters
        {
            get
            {
                return allowedUserColumnFilters;
            }
            set
            {
                allowedUserColumnFilters = value;
            }
        }

        /// <summary>
        /// Gets the stochasts.
        /// </summary>
        /// <returns>A list with each visible <see cref="Stochast"/>.</returns>
        public List<Stochast> GetStochasts()
        {
            // Collects every Stochast-typed property of Soil and keeps those whose visibility
            // check passes for this soil. The result changes with Mechanisms, the shear strength
            // model and ReliabilityView. The list holds the soil's own stochast objects, so
            // editing an entry edits this soil.
            var stochasts = new List<Stochast>();
            foreach (var propertyInfo in PropertyInfoSupport.GetPropertiesOfType(typeof(Soil), typeof(Stochast)))
            {
                if (propertyInfo.IsVisible(this))
                {
                    stochasts.Add((Stochast)propertyInfo.GetValue(this, null));
                }
            }
            return stochasts;
        }

        /// <summary>
        /// This method checks if the deterministic values of the soil are the same as those of the intended soil
        /// </summary>
        /// <param name="soil1">The soil to compared with.</param>
        /// <returns>True if the deterministic values are the same, otherwise false.</returns>
        public bool HasTheSameDeterministicValues(Soil soil1)
        {
            // Compares every public property, instance and static, as read through its getter.
            // Stochast-backed values therefore compare by their transformed means, and computed
            // ones such as RelativeDensity and Gee take part too. The flag is part of the while
            // condition, so the loop stops at the first mismatch.
            bool equalSoilProperties = true;
            int i = -1;
            var propertyInfos = soil1.GetType().GetProperties();
            // The pre-increment makes i start at 0 on the first test and stop once it reaches the
            // property count.
            while (equalSoilProperties && ++i < propertyInfos.Count())
            {
                object value1 = propertyInfos[i].GetValue(soil1, null);
                object value2 = propertyInfos[i].GetValue(this, null);
                // Color and any property whose name contains Stochast are skipped, even though
                // both values were already read above. Only deterministic values decide the
                // result.
                if (propertyInfos[i].Name == "Color" || propertyInfos[i].Name.Contains("Stochast"))
                {
                    continue;
                }
                // Two nulls count as equal and the loop moves on. Exactly one null sets the result
                // to false, which ends the loop.
                if (value1 != null || value2 != null)
                {
                    if (value1 == null || value2 == null)
                    {
                        equalSoilProperties = false;
                        continue;
                    }
                    // Values implementing IAreEqual decide for themselves through
                    // HasSomeValuesEqualToValuesOf. Everything else uses Equals, which for boxed
                    // doubles compares the numbers, so 20.0 on both sides matches.
                    if (value1 is IAreEqual)
                    {
                        IAreEqual value = value1 as IAreEqual;
                        equalSoilProperties = value.HasSomeValuesEqualToValuesOf(value2);
                        continue;
                    }

                    equalSoilProperties = value1.Equals(value2);
                }
            }

            return equalSoilProperties;
        }
        #endregion

        #region IComparable Members

        /// <inheritdoc/>
        public int CompareTo(object obj)
        {
            // Orders soils by Name with string.CompareTo, which is culture-sensitive. Any other
            // object is compared by its ToString text, so a soil named Clay compares as 0 both to
            // the string "Clay" and to another soil named Clay.
            if (obj is Soil)
            {
                return Name.CompareTo(((Soil) obj).Name);
            }

            return Name.CompareTo(obj.ToString());
        }

        #endregion

        #region Implementation of IDataItem\IName

        /// <inheritdoc/>
        public string GetName(string property)
        {
            // Returning null means the soil supplies no per-property name. Category, format,
            // impact and unit below follow the same pattern for every property.
            return null;
        }

        /// <inheritdoc/>
        public string GetDescription(string property)
        {
            // Only AbovePhreaticLevel gets a custom description, built from its current
            // transformed value and formatted in the current culture. Every other property name
            // yields null.
            if (property == StaticReflection.GetMemberName<Soil>(this, s => s.AbovePhreaticLevel))
            {
                return "Above level = " + AbovePhreaticLevel.ToString(LocalizationManager.CurrentCultureInfo);
            }

            return null;
        }

        /// <inheritdoc/>
        public string GetCategory(string property)
        {
            return null;
        }

        /// <inheritdoc/>
        public string GetFormat(string property)
        {
            return null;
        }

        /// <inheritdoc/>
        public Impact? GetImpact(string property)
        {
            return null;
        }

        /// <inheritdoc/>
        public UnitType? GetUnit(string property)
        {
            return null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose this soil.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
        /// <summary>
        /// The name of the soil.
        /// </summary>
        [PropertyOrder(0, 0)]
        [Label("Name")]
        [Description("Name")]
        [Impact(Impact.Descriptive)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Unlike most setters here, Name publishes its change events even when the value
                // does not change, and it marks Name assigned on every write.
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
                SetPropertyIsAssigned("Name", true);
            }
        }

        /// <summary>
        /// This method converts the soil into a string with the soil as unique identifier.
        /// </summary>
        /// <returns>The soil as string.</returns>
        public override string ToString()
        {
            // The Name alone is the text of a soil, so two soils with the same name print
            // identically and match each other in CompareTo's string branch.
            return Name;
        }

        #region ICloneable Members

        /// <summary>
        /// This method clones the soil.
        /// </summary>
        /// <returns>A clone.</returns>
        public object Clone()
        {
            // The clone starts as a default soil. Assign then fills its existing stochasts and
            // copies every property the source marked assigned. That copying runs with events
            // suppressed, but the default constructor's own setter calls on the line before are
            // not inside the suppression.
            var soil = new Soil();
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            soil.Assign(this));
            return soil;
        }
        #endregion

        #region Properties of the soil
                /// <summary>
        /// This property gets or sets the description of the <see cref="Soil"/>.
        /// </summary>
        [Description("Description")]
        [PropertyOrder(0, 3)]
        [Impact(Impact.Descriptive)]
        [Label("Description")]
        public string Description
        {
            get { return description; }
            set
            {
                // Both the events and the assigned flag depend on an actual change. Writing the
                // initial empty description therefore never marks Description assigned, unlike the
                // other setters in this class, which mark assigned on every write.
                if (value != description)
                {
                    DataEventPublisher.BeforeChange(this, "Description");
                    description = value;
                    DataEventPublisher.AfterChange(this, "Description");
                    SetPropertyIsAssigned("Description", true);
                }
            }
        }

        /// <summary>
        /// This property gets or sets the color of the <see cref="Soil"/>.
        /// </summary>
        [Impact(Impact.Descriptive)]
        [XmlOldName("ColorHtml")]
        [PropertyOrder(0, 1)]
        [Description("Color")]
        [Label("Color")]
        public Color Color
        {
            get { return color; }
            set
            {
                // Events fire only when the value differs, but Color is marked assigned on every
                // write, including a write of the same color.
                if (value != color)
                {
                    DataEventPublisher.BeforeChange(this, "Color");
                    color = value;
                    DataEventPublisher.AfterChange(this, "Color");
                }
                SetPropertyIsAssigned("Color", true);
            }
        }

        /// <summary>
        /// This method randomly assigns a color to the <see cref="Soil"/>.
        /// </summary>
        public void GenerateRandomColor()
        {
            // Generate colors with known colors
            if (randomColor == null)
            {
                // One Random instance is created on first use and then shared by all soils, so
                // successive calls draw from a single sequence.
                randomColor = new Random();
            }
            // Picks uniformly among every KnownColor value, which includes system UI colors as
            // well as named colors. The result goes through the Color setter, so it raises change
            // events and marks Color assigned.
            var colors = (KnownColor[]) Enum.GetValues(typeof (KnownColor));
            Color = Color.FromKnownColor(colors[randomColor.Next(0, colors.Length)]);
        }

        /// <summary>
        /// This property gets or sets the below phreatic level of the <see cref="Soil"/>.
        /// </summary>
        [PropertyOrder(1, 1)]
        [Label("Saturated unit weight")]
        [Description("Unit weight below phreatic level")]
        [Format("F3")]
        [Mechanism(Mechanism.Stability, Mechanism.Piping)]
        [UserColumnFilter(UserColumnFilters.General, UserColumnFilters.Distribution)]
        [Minimum(0.001, Inclusive = true)]
        [Maximum(100.0, Inclusive = true)]
        [Unit(UnitType.Weight)]
        public double BelowPhreaticLevel
        {
            set
            {
                // The incoming value is first passed through TransformerManager, and only the
                // transformed result is compared with and stored in the stochast Mean. The getter
                // passes the Mean back through GetTransformedValue. Events fire only on an actual
                // change, but the property is marked assigned every time. Most stochast-backed
                // properties below follow this same pattern.
                value = TransformerManager.SetTransformedValue(this, s => s.BelowPhreaticLevel, value);
                if (value != BelowPhreaticLevelStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "BelowPhreaticLevel");
                    BelowPhreaticLevelStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "BelowPhreaticLevel");
                }
                SetPropertyIsAssigned("BelowPhreaticLevel", true);
            }
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.BelowPhreaticLevel, BelowPhreaticLevelStochast.Mean);
            }
        }

        /// <summary>
        /// Gets or sets the below phreatic level stochast.
        /// </summary>
        [Validate]
        [Mechanism(Mechanism.Stability, Mechanism.Piping)]
        [Unit(UnitType.Weight)]
        [Translation("BelowPhreaticLevel")]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast BelowPhreaticLevelStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the above phreatic level of the <see cref="Soil"/>.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Unit(UnitType.Weight)]
        [Minimum(0.001, Inclusive = true)]
        [Maximum(100.0, Inclusive = true)]
        [Mechanism(Mechanism.Stability, Mechanism.Piping)]
        [Label("Unsaturated unit weight")]
        [Description("Unit weight above phreatic level")]
        [Format("F3")]
        [UserColumnFilter(UserColumnFilters.General, UserColumnFilters.Distribution)]
        public double AbovePhreaticLevel
        {
            set
            {
                // Same pattern as BelowPhreaticLevel. Writing the current value again skips the
                // events but still marks AbovePhreaticLevel assigned, so Assign will copy it.
                value = TransformerManager.SetTransformedValue(this, s => s.AbovePhreaticLevel, value);
                if (value != AbovePhreaticLevelStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "AbovePhreaticLevel");
                    AbovePhreaticLevelStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "AbovePhreaticLevel");
                }
                SetPropertyIsAssigned("AbovePhreaticLevel", true);
            }
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.AbovePhreaticLevel, AbovePhreaticLevelStochast.Mean);
            }
        }

        /// <summary>
        /// Gets or sets the above phreatic level stochast.
        /// </summary>
        [Validate]
        [Mechanism(Mechanism.Stability, Mechanism.Piping)]
        [Translation("AbovePhreaticLevel")]
        [Unit(UnitType.Weight)]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast AbovePhreaticLevelStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the dry unit weight of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.DAM)]
        [Label("Ovendry unit weight")]
        [Unit(UnitType.Weight)]
        [Maximum(100.0, Inclusive = true)]
        [PropertyOrder(1, 2)]
        [Minimum(0.01, Inclusive = true)]
        [Description("Ovendry unit weight")]
        [UserColumnFilter(UserColumnFilters.General)]
        [Format("F3")]
        public double DryUnitWeight
        {
            get { return dryUnitWeight; }
            set
            {
                // A plain field with no TransformerManager step. The constructor's 0.01 equals the
                // declared minimum, so GetOrdinaryParameters reports DryUnitWeight only after it
                // has been changed from that value.
                if (value != dryUnitWeight)
                {
                    DataEventPublisher.BeforeChange(this, "DryUnitWeight");
                    dryUnitWeight = value;
                    DataEventPublisher.AfterChange(this, "DryUnitWeight");
                }

                SetPropertyIsAssigned("DryUnitWeight", true);
            }
        }

        /// <summary>
        /// This property gets or sets the cohesion of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1E+09, Inclusive = true)]
        [PropertyOrder(1, 3)]
        [Label("Cohesion")]
        [Description("Cohesion")]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.Deterministic)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability, Mechanism.AnchorLoading)]
        public double Cohesion
        {
            get
            {
                // The mean read here is the lognormal CohesionStochast mean, which starts at 20.
                return TransformerManager.GetTransformedValue(this, s => s.Cohesion, CohesionStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.Cohesion, value);
                // Compared with a tolerance of double.Epsilon instead of !=. Since that is the
                // smallest positive double, the outcome matches != for ordinary numbers, but a NaN
                // makes the test false, so NaN is never written to the mean.
                if (Math.Abs(value - CohesionStochast.Mean) > double.Epsilon)
                {
                    DataEventPublisher.BeforeChange(this, "Cohesion");
                    CohesionStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "Cohesion");
                }
                SetPropertyIsAssigned("Cohesion", true);
            }
        }

        /// <summary>
        /// Gets the cohesion stochast.
        /// </summary>
        [Validate]
        [Stochast(AutoAssociatedProperty = true)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Unit(UnitType.Pressure)]
        [Translation("Cohesion")]
        public Stochast CohesionStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the E Mod of the <see cref="Soil"/>.
        /// </summary>
        [Label("E Mod")]
        [Unit(UnitType.Pressure, PressureUnit.kN_per_m2)]
        [Description("E Mod")]
        [Format("F3")]
        [Mechanism(Mechanism.AnchorLoading)]
        [UserColumnFilter(UserColumnFilters.Iterations)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(9E+09, Inclusive = true)]
        [PropertyOrder(7, 0)]
        public double EMod
        {
            get
            {
                return eMod;
            }

            set
            {
                // A plain field that starts at 0, the lower end of its 0 to 9E+09 range. No
                // stochast holds it, so GetStochasticParameters never reports it.
                if (value != eMod)
                {
                    DataEventPublisher.BeforeChange(this, "EMod");
                    eMod = value;
                    DataEventPublisher.AfterChange(this, "EMod");
                }
                SetPropertyIsAssigned("EMod", true);
            }
        }

        /// <summary>
        /// This property gets or sets the friction angle of the <see cref="Soil"/>.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.Deterministic, UserColumnFilters.DesignPointData, UserColumnFilters.Measure)]
        [Minimum(0.0, Inclusive = true)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability, Mechanism.FlowSlide)]
        [PropertyOrder(1, 4)]
        [Maximum(89.0, Inclusive = true)]
        [Label("Friction angle")]
        [Description("Friction angle")]
        [Unit(UnitType.Angle)]
        public double FrictionAngle
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.FrictionAngle, FrictionAngleStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.FrictionAngle, value);
                // The 0 to 89 degree range exists only as attributes. The setter stores any value,
                // such as 95, and leaves range checks to validation.
                if (value != FrictionAngleStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "FrictionAngle");
                    FrictionAngleStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "FrictionAngle");
                }
                SetPropertyIsAssigned("FrictionAngle", true);
            }
        }

        /// <summary>
        /// Gets the friction angle stochast.
        /// </summary>
        [Translation("FrictionAngle")]
        [Validate]
        [Stochast(AutoAssociatedProperty = true)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Iterations)]
        [Unit(UnitType.Angle)]
        public Stochast FrictionAngleStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the stress table of the <see cref="Soil"/>.
        /// </summary>
        [Label("Stress table")]
        [Description("Stress table")]
        [Mechanism(Mechanism.Stability)]
        [PropertyOrder(5, 4)]
        [UserColumnFilter(UserColumnFilters.Distribution, UserColumnFilters.Deterministic, UserColumnFilters.CalculationPoint, UserColumnFilters.Probabilistic, UserColumnFilters.Measured)]
        [NotClear]
        public StressCurve StressTable
        {
            get
            {
                return stressTable;
            }
            set
            {
                // Curves are compared by reference. Assigning a different instance raises events
                // even if its contents are identical, while editing the current curve in place
                // goes through no setter here.
                if (value != stressTable)
                {
                    DataEventPublisher.BeforeChange(this, "StressTable");
                    stressTable = value;
                    DataEventPublisher.AfterChange(this, "StressTable");
                }
                SetPropertyIsAssigned("StressTable", true);
            }
        }

        /// <summary>
        /// This property gets the stress table stochast of <see cref="Soil"/> (will only give an error).
        /// </summary>
        [Validate]
        [Mechanism(Mechanism.Stability)]
        [Stochast(AutoAssociatedProperty = true, ErrorOnly = true)]
        public Stochast StressTableStochast { get; private set; }


        /// <summary>
        /// This property gets or sets the bond stress table of the <see cref="Soil"/>.
        /// </summary>
        [NotClear]
        [Mechanism(Mechanism.Stability)]
        [Label("Bond Stress table")]
        [PropertyOrder(8, 2)]
        [Description("Bond Stress table")]
        [UserColumnFilter(UserColumnFilters.Measured)]
        public BondStressCurve BondStressTable
        {
            get
            {
                return bondStressTable;
            }
            set
            {
                // Shown only when the shared manager reports both HasNails and UseNailShearStress
                // (see IsVisible). Like StressTable, replacement is detected by reference.
                if (value != bondStressTable)
                {
                    DataEventPublisher.BeforeChange(this, "BondStressTable");
                    bondStressTable = value;
                    DataEventPublisher.AfterChange(this, "BondStressTable");
                }
                SetPropertyIsAssigned("BondStressTable", true);
            }
        }

        /// <summary>
        /// This property gets or sets the POP of the <see cref="Soil"/>.
        /// </summary>
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.CalculationPoint)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(10000.0, Inclusive = true)]
        [PropertyOrder(10, 4)]
        [Label("POP")]
        [Description("POP")]
        [Unit(UnitType.Pressure)]
        public double POP
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.POP, POPStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.POP, value);
                // Visible only under the CuCalculated model and enabled only while UsePop is true,
                // as decided in IsVisible and IsEnabled.
                if (value != POPStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "POP");
                    POPStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "POP");
                }
                SetPropertyIsAssigned("POP", true);
            }
        }

        /// <summary>
        /// Gets the POP stochast.
        /// </summary>
        [Validate]
        [Translation("POP")]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.Pressure)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        public Stochast POPStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the OCR of the <see cref="Soil"/>.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.CalculationPoint)]
        [Minimum(0.0, Inclusive = true)]
        [Unit(UnitType.Pressure)]
        [Maximum(1000.00, Inclusive = true)]
        [PropertyOrder(10, 4)]
        [Label("OCR")]
        [Description("OCR")]
        [Format("F3")]
        [Mechanism(Mechanism.Settlement, Mechanism.Stability)]
        public double OCR
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.OCR, OCRStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.OCR, value);
                // OCR has no case in IsVisible and carries no stochast prefix, so once its
                // Settlement or Stability mechanism is active it is shown for every shear strength
                // model.
                if (value != OCRStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "OCR");
                    OCRStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "OCR");
                }
                SetPropertyIsAssigned("OCR", true);
            }
        }

        /// <summary>
        /// Gets the OCR stochast.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Settlement)]
        [Translation("OCR")]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [PropertyOrder(10, 5)]
        public Stochast OCRStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su/Pc ratio of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.CalculationPoint)]
        [Unit(UnitType.None)]
        [Minimum(0.0001, Inclusive = true)]
        [Maximum(1E+09, Inclusive = true)]
        [PropertyOrder(9, 3)]
        [Label("Ratio Su/Pc")]
        [Description("Ratio Su/Pc")]
        [Format("F3")]
        public double RatioCuPc
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.RatioCuPc, RatioCuPcStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.RatioCuPc, value);
                // Its declared minimum is 0.0001 while the active and passive ratios allow 0. All
                // three start at 0.22.
                if (value != RatioCuPcStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "RatioCuPc");
                    RatioCuPcStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "RatioCuPc");
                }
                SetPropertyIsAssigned("RatioCuPc", true);
            }
        }

        /// <summary>
        /// Gets the RatioCuPc stochast.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Validate]
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.Stability)]
        [Translation("RatioCuPc")]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast RatioCuPcStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Passive Su/Pc ratio of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.Stability)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1E+09, Inclusive = true)]
        [PropertyOrder(9, 3)]
        [Label("Passive ratio Su/Pc")]
        [Description("Passive ratio Su/Pc")]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.CalculationPoint)]
        [Format("F3")]
        public double RatioCuPcPassive
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.RatioCuPcPassive, RatioCuPcPassiveStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.RatioCuPcPassive, value);
                // Visible only under CuCalculated, together with the other POP and ratio
                // properties.
                if (value != RatioCuPcPassiveStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "RatioCuPcPassive");
                    RatioCuPcPassiveStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "RatioCuPcPassive");
                }
                SetPropertyIsAssigned("RatioCuPcPassive", true);
            }
        }

        /// <summary>
        /// Gets the RatioCuPcPassive stochast.
        /// </summary>
        [Translation("RatioCuPcPassive")]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        public Stochast RatioCuPcPassiveStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Active Su/Pc ratio of the <see cref="Soil"/>.
        /// </summary>
        [Minimum(0.0, Inclusive = true)]
        [Unit(UnitType.None)]
        [Label("Active ratio Su/Pc")]
        [Maximum(1E+09, Inclusive = true)]
        [PropertyOrder(9, 3)]
        [Format("F3")]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.CalculationPoint)]
        [Description("Passive ratio Su/Pc")]
        [Mechanism(Mechanism.Stability)]
        public double RatioCuPcActive
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.RatioCuPcActive, RatioCuPcActiveStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.RatioCuPcActive, value);
                // Stored in RatioCuPcActiveStochast, separate from the passive ratio, although
                // both start at 0.22.
                if (value != RatioCuPcActiveStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "RatioCuPcActive");
                    RatioCuPcActiveStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "RatioCuPcActive");
                }
                SetPropertyIsAssigned("RatioCuPcActive", true);
            }
        }

        /// <summary>
        /// Gets the RatioCuPcActive stochast.
        /// </summary>
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        [Translation("RatioCuPcActive")]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        public Stochast RatioCuPcActiveStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the undrained cohesion (Cu) of the <see cref="Soil"/>.
        /// </summary>
        [Description("Undrained cohesion")]
        [Unit(UnitType.Pressure)]
        [Label("Undrained cohesion")]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Format("F3")]
        [Mechanism(Mechanism.FlowSlide, Mechanism.Stability)]
        [PropertyOrder(17, 3)]
        public virtual double Cu
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.Cu, CuStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.Cu, value);
                // Cu is virtual, so a derived soil can replace both accessors. Here Cu has no case
                // in IsVisible and no prefix, so it is shown whenever its FlowSlide or Stability
                // mechanism is active.
                if (value != CuStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "Cu");
                    CuStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "Cu");
                }
                SetPropertyIsAssigned("Cu", true);
            }
        }

        /// <summary>
        /// Gets the Cu stochast.
        /// </summary>
        [Validate]
        [Mechanism(Mechanism.FlowSlide, Mechanism.Stability)]
        [Translation("Cu")]
        [Unit(UnitType.Pressure)]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast CuStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su top of the <see cref="Soil"/>.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.Probabilistic, UserColumnFilters.DesignPoint)]
        [Unit(UnitType.Pressure)]
        [Maximum(1e7, Inclusive = true)]
        [PropertyOrder(11, 5)]
        [Label("Su Top")]
        [Description("Su Top")]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        [Minimum(0.0, Inclusive = true)]
        public double CuTop
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuTop, CuTopStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuTop, value);
                // Shown for both the CuMeasured and the CuGradient models. CuBottom below appears
                // only with CuMeasured and CuGradient only with the gradient model.
                if (value != CuTopStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuTop");
                    CuTopStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuTop");
                }
                SetPropertyIsAssigned("CuTop", true);
            }
        }

        /// <summary>
        /// Gets the Cu top stochast.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [Mechanism(Mechanism.Stability)]
        [Translation("CuTop")]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [UserColumnFilter(UserColumnFilters.Measured)]
        public Stochast CuTopStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su active top of the <see cref="Soil"/>.
        /// </summary>
        [Maximum(1E+09, Inclusive = true)]
        [Unit(UnitType.Pressure)]
        [Label("Su active top")]
        [Description("Su active top")]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Format("F4")]
        [Mechanism(Mechanism.Stability)]
        [PropertyOrder(9, 3)]
        [Minimum(0.0001, Inclusive = true)]
        public double CuActiveTop
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuActiveTop, CuActiveTopStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuActiveTop, value);
                // The four active and passive Su values are shown only when the model is
                // CuMeasured and the shared manager reports reliability.
                if (value != CuActiveTopStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuActiveTop");
                    CuActiveTopStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuActiveTop");
                }
                SetPropertyIsAssigned("CuActiveTop", true);
            }
        }

        /// <summary>
        /// Gets the Cu Active Top stochast.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Translation("CuActiveTop")]
        [XmlElement("CuActiveTopStochast")]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.Pressure)]
        [Mechanism(Mechanism.Stability)]
        [Validate]
        public Stochast CuActiveTopStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su passive top of the <see cref="Soil"/>.
        /// </summary>
        [Format("F4")]
        [PropertyOrder(9, 3)]
        [Maximum(1E+09, Inclusive = true)]
        [Unit(UnitType.Pressure)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Label("Su passive top")]
        [Description("Su passive top")]
        [Minimum(0.0001, Inclusive = true)]
        public double CuPassiveTop
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuPassiveTop, CuPassiveTopStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuPassiveTop, value);
                // Shares the CuActiveTop visibility rule and the 0.0001 starting value.
                if (value != CuPassiveTopStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuPassiveTop");
                    CuPassiveTopStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuPassiveTop");
                }
                SetPropertyIsAssigned("CuPassiveTop", true);
            }
        }

        /// <summary>
        /// Gets the Cu Passive Top stochast.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.Pressure)]
        [PropertyOrder(11, 5)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Validate]
        [Translation("CuPassiveTop")]
        public Stochast CuPassiveTopStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su of the <see cref="Soil"/> at the bottom.
        /// </summary>
        [Minimum(0.0, Inclusive = true)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.Probabilistic)]
        [Unit(UnitType.Pressure)]
        [Maximum(1e7, Inclusive = true)]
        [PropertyOrder(12, 6)]
        [Label("Su bottom")]
        [Description("Su bottom")]
        [Format("F3")]
        public double CuBottom
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuBottom, CuBottomStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuBottom, value);
                // Visible only with the CuMeasured model. Its range 0 to 1e7 differs from the
                // 0.0001 to 1E+09 of the active and passive bottoms.
                if (value != CuBottomStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuBottom");
                    CuBottomStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuBottom");
                }
                SetPropertyIsAssigned("CuBottom", true);
            }
        }

        /// <summary>
        /// Gets the Su bottom stochast.
        /// </summary>
        [Validate]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.Pressure)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        [Translation("CuBottom")]
        public Stochast CuBottomStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su active bottom of the <see cref="Soil"/>.
        /// </summary>
        [Minimum(0.0001, Inclusive = true)]
        [Format("F4")]
        [Mechanism(Mechanism.Stability)]
        [Maximum(1e9, Inclusive = true)]
        [PropertyOrder(9, 3)]
        [Label("Cu active bottom")]
        [Description("Cu active bottom")]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Unit(UnitType.Pressure)]
        public double CuActiveBottom
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuActiveBottom, CuActiveBottomStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuActiveBottom, value);
                // Writes CuActiveBottomStochast.Mean through the usual transform, change check and
                // assigned flag.
                if (value != CuActiveBottomStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuActiveBottom");
                    CuActiveBottomStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuActiveBottom");
                }
                SetPropertyIsAssigned("CuActiveBottom", true);
            }
        }

        /// <summary>
        /// Gets the cohesion at bottom active stochast.
        /// </summary>
        [Validate]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.Pressure)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1E+07, Inclusive = true)]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        [Translation("CuActiveBottom")]
        public Stochast CuActiveBottomStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su passive bottom of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Unit(UnitType.Pressure)]
        [Minimum(0.0001, Inclusive = true)]
        [Maximum(1E+09, Inclusive = true)]
        [PropertyOrder(9, 3)]
        [Label("Su passive bottom")]
        [Description("Su passive bottom")]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Format("F4")]
        public double CuPassiveBottom
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuPassiveBottom, CuPassiveBottomStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuPassiveBottom, value);
                // Same pattern for the passive bottom value, stored in its own stochast.
                if (value != CuPassiveBottomStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuPassiveBottom");
                    CuPassiveBottomStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuPassiveBottom");
                }
                SetPropertyIsAssigned("CuPassiveBottom", true);
            }
        }

        /// <summary>
        /// Gets the cohesion at bottom passive stochast.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Mechanism(Mechanism.Stability)]
        [Unit(UnitType.Pressure)]
        [Validate]
        [PropertyOrder(12, 6)]
        [Translation("CuPassiveBottom")]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast CuPassiveBottomStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the Su gradient of the <see cref="Soil"/>.
        /// </summary>
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1.0e7, Inclusive = true)]
        [PropertyOrder(13, 7)]
        [Label("Su gradient")]
        [Description("Su gradient")]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Measured, UserColumnFilters.Distribution, UserColumnFilters.DesignPoint)]
        [Unit(UnitType.PressurePerLength)]
        public double CuGradient
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.CuGradient, CuGradientStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.CuGradient, value);
                // Visible only when the effective ShearStrengthModel is CuGradient. The value
                // lives in CuGradientStochast, which starts with no explicit mean.
                if (value != CuGradientStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "CuGradient");
                    CuGradientStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "CuGradient");
                }
                SetPropertyIsAssigned("CuGradient", true);
            }
        }

        /// <summary>
        /// Gets the Cu gradient stochast.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Validate]
        [UserColumnFilter(UserColumnFilters.Measured)]
        [Unit(UnitType.PressurePerLength)]
        [Stochast(AutoAssociatedProperty = true)]
        [Translation("CuGradient")]
        public Stochast CuGradientStochast { get; private set; }

        /// <summary>
        /// This property gets or sets whether or not to use default probabilistic values of the <see cref="Soil"/> for a stability calculation.
        /// </summary>
        [Description("Use default probabilistic values")]
        [Mechanism(Mechanism.Stability)]
        [PropertyOrder(10, 0)]
        [UserColumnFilter(UserColumnFilters.Boolean)]
        [Label("Use default probabilistic values")]
        public bool UseDefaultProbabilisticValues
        {
            get
            {
                return useDefaultProbabilisticValues;
            }

            set
            {
                // Starts true. While true, IsEnabled disables every property whose name starts
                // with Std, StdDesign, PartDesign or Dist, and IsVisible shows this flag only when
                // the manager reports reliability.
                if (value != useDefaultProbabilisticValues)
                {
                    DataEventPublisher.BeforeChange(this, "UseDefaultProbabilisticValues");
                    useDefaultProbabilisticValues = value;
                    DataEventPublisher.AfterChange(this, "UseDefaultProbabilisticValues");
                }

                SetPropertyIsAssigned("UseDefaultProbabilisticValues", true);
            }
        }

        /// <summary>
        /// This property gets or sets whether or not to use the POP of the <see cref="Soil"/> for a stability calculation.
        /// When this property is false, the OCR value is used in the calculation.
        /// </summary>
        [PropertyOrder(10, 0)]
        [Description("Use POP or PC")]
        [UserColumnFilter(UserColumnFilters.MethodUsed)]
        [Label("Use POP")]
        [Mechanism(Mechanism.Stability)]
        public bool UsePop
        {
            get
            {
                return usePop;
            }

            set
            {
                // Starts true. It decides through IsEnabled whether POP and POPStochast can be
                // edited.
                if (value != usePop)
                {
                    DataEventPublisher.BeforeChange(this, "UsePop");
                    usePop = value;
                    DataEventPublisher.AfterChange(this, "UsePop");
                }
                SetPropertyIsAssigned("UsePop", true);
            }
        }

        /// <summary>
        /// This property gets or sets the R ratio of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Format("F3")]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1.0, Inclusive = true)]
        public virtual double RRatio
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.RRatio, RRatioStochast.Mean);
            }

            set
            {
                // Unlike the other stochast-backed setters there is no change check, so every
                // write raises both events even when the mean stays the same.
                value = TransformerManager.SetTransformedValue(this, s => s.RRatio, value);
                DataEventPublisher.BeforeChange(this, "RRatio");
                RRatioStochast.Mean = value;
                DataEventPublisher.AfterChange(this, "RRatio");
                SetPropertyIsAssigned("RRatio", true);
            }
        }

        /// <summary>
        /// Gets the RRatio stochast.
        /// </summary>
        [Translation("RRatio")]
        [Validate]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.Stability)]
        public Stochast RRatioStochast { get; private set; }

        #endregion


        #region Properties based on the SoilPropertyManager (are included in the validation of a soil)

        /// <summary>
        /// A manager that manages the soil properties. This class is used to request e.g. default values of the <see cref="Soil"/>.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public static ISoilPropertyManager SoilPropertyManager
        {
            set
            {
                // A null resets the manager to a new DefaultSoilPropertyManager, so the getter
                // never returns null and the visibility and shear strength rules can call it
                // without checks. One manager is shared by every soil.
                if(value == null)
                {
                    soilPropertyManager = new DefaultSoilPropertyManager();
                    return;
                }
                soilPropertyManager = value;
            }
            get { return soilPropertyManager; }

        }

        /// <summary>
        /// Property that determines whether the soil is reliable or not.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        private bool IsReliability
        {
            // Read from the shared manager on each access, so replacing SoilPropertyManager
            // immediately changes the CuActive and CuPassive visibility of every soil.
            get { return soilPropertyManager.IsReliability; }
        }

        /// <summary>
        /// Gets or sets the domain provider, takes care of the domain lookup.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public static IDomain DomainProvider { get; set; }

        #endregion

        #region Properties based on StabilityPointManager (are not included in the validation of a soil)

        #region Normal properties (no stochast...)

        /// <summary>
        /// This property gets or sets the excess pore water pressure of the <see cref="Soil"/>.
        /// </summary>
        [Label("Excess porewater pressure")]
        [Description("Excess porewater pressure")]
        [UserColumnFilter(UserColumnFilters.Boolean)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        [Unit(UnitType.Pressure)]        
        [Minimum(-1.0e8, Inclusive = true)]
        [Maximum(1.0e8, Inclusive = true)]
        [PropertyOrder(19, 0)]
        public double ExcessPorePressure
        {
            get { return excessPorePressure; }
            set 
            {                    
                // A plain field. The allowed range of plus or minus 1e8 is declared only through
                // attributes.
                if(value != excessPorePressure)
                {
                    DataEventPublisher.BeforeChange(this, "ExcessPorePressure");
                    excessPorePressure = value;
                    DataEventPublisher.AfterChange(this, "ExcessPorePressure");
                }
                SetPropertyIsAssigned("ExcessPorePressure", true);
            }
        }

        /// <summary>
        /// This property gets or sets the pore pressure factor of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Minimum(0.0, Inclusive = true)]
        [Maximum(1.0, Inclusive = true)]
        [Description("Pore pressure factor")]
        [Unit(UnitType.None)]
        [Label("Pore pressure factor")]
        [PropertyOrder(20, 0)]
        [UserColumnFilter(UserColumnFilters.Boolean)]        
        [Format("F3")]
        public double PorePressureFactor
        {
            get { return porePressureFactor; }
            set 
            {                    
                // A plain field constrained to 0 to 1 by attributes only, starting at 0.
                if (value != porePressureFactor)
                {
                    DataEventPublisher.BeforeChange(this, "PorePressureFactor");
                    porePressureFactor = value;
                    DataEventPublisher.AfterChange(this, "PorePressureFactor");
                }
                SetPropertyIsAssigned("PorePressureFactor", true);
            }
        }


        /// <summary>
        /// This property gets or sets the correlation of the friction angle  <see cref="Soil"/>.
        /// </summary>
        [Label("Correlation friction angle")]
        [Minimum(-1, Inclusive = true)]
        [Maximum(1, Inclusive = true)]
        [Description("Correlation friction angle")]
        [PropertyOrder(16, 2)]
        [Unit(UnitType.None)]
        [Format("F3")]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Mechanism(Mechanism.Stability)]
        public double CorrelationCPhi
        {
            get { return correlationCPhi; }
            set
            {
                // Visible when the manager runs BishopProbabilityRandomField or reports
                // reliability. Its -1 to 1 range is declared only through attributes.
                if (value != correlationCPhi)
                {
                    DataEventPublisher.BeforeChange(this, "CorrelationCPhi");
                    correlationCPhi = value;
                    DataEventPublisher.AfterChange(this, "CorrelationCPhi");
                }
                SetPropertyIsAssigned("CorrelationCPhi", true);
            }
        }

        /// <summary>
        /// This property gets or sets the pN of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [Mechanism(Mechanism.Stability)]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        public virtual double Pn
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.Pn, PnStochast.Mean);
            }

            set
            {
                // Stored in PnStochast. It is shown only while the manager's ModelOption is
                // BishopProbabilityRandomField.
                value = TransformerManager.SetTransformedValue(this, s => s.Pn, value);

                if (value != PnStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "Pn");
                    PnStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "Pn");
                }
                SetPropertyIsAssigned("Pn", true);
            }
        }

        /// <summary>
        /// Gets the pN stochast.
        /// </summary>
        [Validate]
        [Translation("Pn")]
        [Stochast(AutoAssociatedProperty = true, ErrorOnly = true)]
        [Unit(UnitType.Pressure)]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Mechanism(Mechanism.Stability)]
        public Stochast PnStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the reference Pn value for forms.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Calculated)]
        [Minimum(0.0, Inclusive = true)]
        [Unit(UnitType.None)]
        [Maximum(1.0, Inclusive = true)]
        [Label("FormReferencePnCaption")]
        [Description("FormReferencePnDescription")]
        [Mechanism(Mechanism.Stability)]
        [Format("F3")]
        public double FormReferencePn
        {
            get { return formReferencePn; }
            set 
            {                    
                // A plain field with a declared range of 0 to 1, starting at 0.
                if (value != formReferencePn)
                {
                    DataEventPublisher.BeforeChange(this, "FormReferencePn");
                    formReferencePn = value;
                    DataEventPublisher.AfterChange(this, "FormReferencePn");
                }
                SetPropertyIsAssigned("FormReferencePn", true);
            }
        }


        /// <summary>
        /// This property gets or sets whether or not to use the default shear strength model of the <see cref="Soil"/>.
        /// </summary>
        [Label("Default shear strength model")]
        [UserColumnFilter(UserColumnFilters.MethodUsed, UserColumnFilters.Distribution, UserColumnFilters.Deterministic, UserColumnFilters.CalculationPoint, UserColumnFilters.Probabilistic)]
        [Description("Use default shear strength model")]
        [Mechanism(Mechanism.None, Mechanism.Stability, Mechanism.Koswat)]
        public bool UseDefaultShearStrengthModel
        {
            get { return useDefaultShearStrengthModel; }
            set
            {
                // Starts true, so by default ShearStrengthModel reports the manager's
                // DefaultShearStrengthModel rather than the stored choice, and IsEnabled keeps the
                // model locked.
                if (value != useDefaultShearStrengthModel)
                {
                    DataEventPublisher.BeforeChange(this, "UseDefaultShearStrengthModel");
                    useDefaultShearStrengthModel = value;
                    DataEventPublisher.AfterChange(this, "UseDefaultShearStrengthModel");
                }
                SetPropertyIsAssigned("UseDefaultShearStrengthModel", true);
            }
        }

        /// <summary>
        /// This property gets or sets the DilatancyType of the <see cref="Soil"/>.
        /// </summary>
        [Description("Dilatancy Type")]
        [UserColumnFilter(UserColumnFilters.MethodUsed)]
        [Mechanism(Mechanism.Stability)]
        [Label("Dilatancy Type")]
        [PropertyOrder(5, 3)]
        public DilatancyType DilatancyType
        {
            get
            {
                return dilatancyType;
            }

            set
            {
                // Hidden when the effective shear strength model is CuCalculated and shown for
                // every other model.
                if (value != dilatancyType)
                {
                    DataEventPublisher.BeforeChange(this, "DilatancyType");
                    dilatancyType = value;
                    DataEventPublisher.AfterChange(this, "DilatancyType");
                }
                SetPropertyIsAssigned("DilatancyType", true);
            }
        }

        /// <summary>
        /// This property gets or sets the strength increase exponent of the <see cref="Soil"/>. 
        /// </summary>
        [UserColumnFilter(UserColumnFilters.MethodUsed)]
        [Mechanism(Mechanism.Stability)]
        [PropertyOrder(5, 3)]
        [Description("Strength Increase Exponent")]
        [Unit(UnitType.None)]
        public double StrengthIncreaseExponent
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.StrengthIncreaseExponent, StrengthIncreaseExponentStochast.Mean);
            }

            set
            {
                // Visible only under CuCalculated. The stochast behind it is the single
                // Normal-distributed one.
                value = TransformerManager.SetTransformedValue(this, s => s.StrengthIncreaseExponent, value);
                if (value != StrengthIncreaseExponentStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "StrengthIncreaseExponent");
                    StrengthIncreaseExponentStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "StrengthIncreaseExponent");
                }
                SetPropertyIsAssigned("StrengthIncreaseExponent", true);
            }
        }

        /// <summary>
        /// Gets the strength increase exponent stochast.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [Unit(UnitType.None)]
        [Translation("StrengthIncreaseExponent")]
        [Validate]
        [Mechanism(Mechanism.Stability)]
        public Stochast StrengthIncreaseExponentStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the shear strength model of the <see cref="Soil"/>.
        /// </summary>
        [PropertyOrder(5, 3)]
        [UserColumnFilter(UserColumnFilters.MethodUsed, UserColumnFilters.Distribution, UserColumnFilters.Deterministic, UserColumnFilters.CalculationPoint, UserColumnFilters.Probabilistic, UserColumnFilters.DesignPoint)]
        [Label("Shear strength model")]
        [Description("Shear strength model")]
        [XmlIgnore]
        [Mechanism(Mechanism.None, Mechanism.Stability, Mechanism.Koswat)]
        public ShearStrengthModel ShearStrengthModel
        {
            get
            {
                // Precedence: random-field Bishop forces CPhi, then an active and visible default
                // flag returns the manager's default, and only otherwise the stored field is
                // returned. For example, with the manager's default set to CuMeasured and the flag
                // on, a stored CPhi still reads back as CuMeasured.
                if (soilPropertyManager.ModelOption == ModelOptions.BishopProbabilityRandomField)
                {
                    return ShearStrengthModel.CPhi;
                }

                // Context.IsVisible returns a nullable bool. A null result counts as visible, so
                // without context information the default flag alone decides.
                if (UseDefaultShearStrengthModel &&
                    (Context.IsVisible(this, "UseDefaultShearStrengthModel") ?? true))
                {
                    return SoilPropertyManager.DefaultShearStrengthModel;
                }

                return shearStrengthModel;
            }

            set
            {
                // Writes the stored choice even while the getter is overridden, so reading back
                // right after setting can give a different model. With
                // UseDefaultShearStrengthModel true (the initial state), setting CuMeasured stores
                // it but the getter still returns the manager's default.
                if (value != shearStrengthModel)
                {
                    DataEventPublisher.BeforeChange(this, "ShearStrengthModel");
                    shearStrengthModel = value;
                    DataEventPublisher.AfterChange(this, "ShearStrengthModel");
                }
                SetPropertyIsAssigned("ShearStrengthModel", true);
            }
        }

        /// <summary>
        /// This property gets or sets the shear strength model of the <see cref="Soil"/> without taking into account the default
        /// shear strength model and the Bishop probably method. This property is only used for serialization.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [XmlAttribute("ShearStrengthModel")]
        [Browsable(false)]
        public ShearStrengthModel UserShearStrengthModel
        {
            get
            {
                return shearStrengthModel;
            }

            set
            {
                // Serialized as the XML attribute ShearStrengthModel, because the public
                // ShearStrengthModel is [XmlIgnore] and its getter may report an overridden value.
                // This setter writes the raw field with no change check.
                DataEventPublisher.BeforeChange(this, "UserShearStrengthModel");
                shearStrengthModel = value;
                DataEventPublisher.AfterChange(this, "UserShearStrengthModel");
                SetPropertyIsAssigned("UserShearStrengthModel", true);
            }
        }

        /// <summary>
        /// This property gets or sets whether or not to use the default shear strength input option of the <see cref="Soil"/>.
        /// </summary>
        [Description("Use default shear strength input")]
        [Label("Default shear strength input")]
        [Mechanism(Mechanism.Stability)]
        public bool UseDefaultShearStrengthInput
        {
            get { return useDefaultShearStrengthInput; }
            set
            {
                // Publishes events on every write, even without a change. While true,
                // InputModeReliabilityAnalysisOption reports the manager's default and IsEnabled
                // locks it.
                DataEventPublisher.BeforeChange(this, "UseDefaultShearStrengthInput");
                useDefaultShearStrengthInput = value;
                DataEventPublisher.AfterChange(this, "UseDefaultShearStrengthInput");
                SetPropertyIsAssigned("UseDefaultShearStrengthInput", true);
            }
        }

        /// <summary>
        /// This property gets or sets the reliability analysis method input mode of the <see cref="Soil"/>.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.OptionsUsed)]
        [PropertyOrder(5, 3)]
        [Label("Input mode")]
        [Description("ShearStrengthInputDescription")]
        [Mechanism(Mechanism.Stability)]
        [XmlIgnore]
        public ReliabilityAnalysisOption InputModeReliabilityAnalysisOption
        {
            get
            {
                // When the default flag is on, the manager's DefaultInputModeAnalysisOption wins
                // over the stored value. The setter below still stores the value the user gives.
                if (!UseDefaultShearStrengthInput)
                {
                    return shearStrengthInput;
                }
                return SoilPropertyManager.DefaultInputModeAnalysisOption;
            }

            set
            {
                // Compared against the raw field, not the getter, so writing the currently
                // displayed default may still count as a change.
                if (value != shearStrengthInput)
                {
                    DataEventPublisher.BeforeChange(this, "InputModeReliabilityAnalysisOption");
                    shearStrengthInput = value;
                    DataEventPublisher.AfterChange(this, "InputModeReliabilityAnalysisOption");
                }
                SetPropertyIsAssigned("InputModeReliabilityAnalysisOption", true);
            }
        }

        /// <summary>
        /// This property gets or sets the reliability analysis method input mode of the <see cref="Soil"/> without taking
        /// into account whether or not to use the default reliability analysis method input mode. This property is only used
        /// for serialization.
        /// </summary>
        [XmlAttribute("InputModeReliabilityAnalysisOption")]
        [Browsable(false)]
        [Mechanism(Mechanism.Stability)]
        public ReliabilityAnalysisOption UserShearStrengthInput
        {
            get
            {
                return shearStrengthInput;
            }

            set
            {
                // Serialization counterpart of InputModeReliabilityAnalysisOption, saved under the
                // same attribute name. It writes the raw field on every call.
                DataEventPublisher.BeforeChange(this, "UserShearStrengthInput");
                shearStrengthInput = value;
                DataEventPublisher.AfterChange(this, "UserShearStrengthInput");
                SetPropertyIsAssigned("UserShearStrengthInput", true);
            }
        }

        /// <summary>
        /// This propety gets or sets the rest slope of the <see cref="Soil"/>.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Distribution)]
        [Mechanism(Mechanism.Stability)]
        public double RestSlope
        {
            get { return restSlope; }
            set
            {
                // A plain field written on every call with events, with no range attributes.
                DataEventPublisher.BeforeChange(this, "RestSlope");
                restSlope = value;
                DataEventPublisher.AfterChange(this, "RestSlope");
                SetPropertyIsAssigned("RestSlope", true);
            }
        }

        /// <summary>
        /// This property gets or sets the soil type of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [PropertyOrder(0, 2)]
        public virtual SoilType SoilType
        {
            get { return soilType; }
            set
            {
                // The default constructor sets Sand through this setter, so SoilType is marked
                // assigned on every new soil. IsVisible always shows it once its mechanism check
                // passes.
                if (value != soilType)
                {
                    DataEventPublisher.BeforeChange(this, "SoilType");
                    soilType = value;
                    DataEventPublisher.AfterChange(this, "SoilType");
                }
                SetPropertyIsAssigned("SoilType", true);
            }
        }
        #endregion


        /// <summary>
        /// This property gets or sets the permeability in the x-direction.
        /// </summary>
        [Description("Permeability X")]
        [Unit(UnitType.Permeability)]
        [PropertyOrder(5, 3)]
        [Label("Permeability X")]
        [Minimum(0.0, Inclusive = true)]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Maximum(1000.0, Inclusive = true)]
        [Format("F15")]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient)]
        public virtual double PermeabKx
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.PermeabKx, PermeabKxStochast.Mean);
            }

            set
            {
                // The event names come from StaticReflection instead of a literal. When
                // ReliabilityView reports reliability, IsVisible shows this value only in design
                // view and shows the stochast instead.
                value = TransformerManager.SetTransformedValue(this, s => s.PermeabKx, value);
                if (value != PermeabKxStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, StaticReflection.GetMemberName<Soil>(this, s => s.PermeabKx));
                    PermeabKxStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, StaticReflection.GetMemberName<Soil>(this, s => s.PermeabKx));
                }
                SetPropertyIsAssigned("PermeabKx", true);
            }
        }

        /// <summary>
        /// This property gets or sets the permeability stochast in x-direction.
        /// </summary>
        [Unit(UnitType.Permeability)]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Translation("PermeabKx")]
        [PropertyOrder(5, 4)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient)]
        public Stochast PermeabKxStochast { get; private set; }


        /// <summary>
        /// This property gets or sets the D15 of the <see cref="Soil"/>.
        /// </summary>
        [Clearable]
        [Unit(UnitType.Length)]
        [PropertyOrder(26, 3)]
        [Label("D15")]
        [Description("Fine diameter D15")]
        [UserColumnFilter(UserColumnFilters.Display, UserColumnFilters.Measure)]
        [Minimum(0.00003, Inclusive = true)]
        [Maximum(0.002, Inclusive = true)]
        [Format("F2")]
        [Mechanism(Mechanism.FlowSlide)]
        public virtual double DiameterD15
        {
            get { return diameterD15; }
            set
            {
                // A plain field, unlike D50 and D70. The constructor's 0.002 sits exactly at the
                // declared maximum of its 0.00003 to 0.002 range.
                if (value != diameterD15)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterD15");
                    diameterD15 = value;
                    DataEventPublisher.AfterChange(this, "DiameterD15");
                }
                SetPropertyIsAssigned("DiameterD15", true);
            }
        }

        /// <summary>
        /// This property gets or sets the D50 of the <see cref="Soil"/>.
        /// </summary>
        [Description("Median diameter D50")]
        [Mechanism(Mechanism.FlowSlide, Mechanism.Dunes)]
        [Unit(UnitType.Length)]
        [PropertyOrder(26, 1)]
        [Label("D50")]
        [UserColumnFilter(UserColumnFilters.Display, UserColumnFilters.Measure)]
        [Minimum(0.00000001, Inclusive = true)]
        [Maximum(1.0, Inclusive = true)]
        [Format("F2")]
        [Clearable]
        public virtual double DiameterD50
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.DiameterD50, DiameterD50Stochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.DiameterD50, value);
                // Stored in DiameterD50Stochast with a relative deviation type. Its Dunes and
                // FlowSlide mechanisms decide whether it can be shown.
                if (value != DiameterD50Stochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterD50");
                    DiameterD50Stochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "DiameterD50");
                }
                SetPropertyIsAssigned("DiameterD50", true);
            }
        }

        /// <summary>
        /// Gets the d50.
        /// </summary>
        [Unit(UnitType.Length)]
        [Validate]
        [PropertyOrder(26, 2)]
        [Mechanism(Mechanism.FlowSlide, Mechanism.Dunes)]
        [Stochast(AutoAssociatedProperty = true)]
        public Stochast DiameterD50Stochast { get; private set; }

        /// <summary>
        /// This property gets or sets the D70 of the <see cref="Soil"/>.
        /// </summary>
        [PropertyOrder(5, 3)]
        [Unit(UnitType.Length)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient)]
        [Label("Diameter D70")]
        [Description("Diameter D70")]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Minimum(0.00000001, Inclusive = true)]
        [Maximum(1.0, Inclusive = true)]
        [Format("F2")]
        public virtual double DiameterD70
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.DiameterD70, DiameterD70Stochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.DiameterD70, value);
                // Follows the same reliability-dependent visibility rule as PermeabKx in
                // IsVisible.
                if (value != DiameterD70Stochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterD70");
                    DiameterD70Stochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "DiameterD70");
                }
                SetPropertyIsAssigned("DiameterD70", true);
            }
        }

        /// <summary>
        /// Gets the d70.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [Translation("DiameterD70")]
        [Unit(UnitType.Length)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient)]
        [Validate]
        [UserColumnFilter(UserColumnFilters.Probability)]
        public Stochast DiameterD70Stochast { get; private set; }

        /// <summary>
        /// This property gets or sets the D90 of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient, Mechanism.None)]
        [Description("Diameter D90")]
        [Unit(UnitType.Length)]
        [PropertyOrder(5, 4)]
        [Label("Diameter D90")]
        [Minimum(0.00000001, Inclusive = true)]
        [UserColumnFilter(UserColumnFilters.Probability, UserColumnFilters.Correlation)]
        [Maximum(1.0, Inclusive = true)]
        [Format("F2")]
        [Clearable]
        public virtual double DiameterD90
        {
            get { return diameterD90; }
            set
            {
                // A plain field starting at 0.01. Setting it does not touch any stochast.
                if (value != diameterD90)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterD90");
                    diameterD90 = value;
                    DataEventPublisher.AfterChange(this, "DiameterD90");
                }
                SetPropertyIsAssigned("DiameterD90", true);
            }
        }

        /// <summary>
        /// This property gets or sets the angle of natural repose of the <see cref="Soil"/>.
        /// </summary>
        [PropertyOrder(5, 3)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient, Mechanism.None)]
        [Description("Bedding angle")]
        [Unit(UnitType.Angle)]
        [Label("Bedding angle")]
        [Minimum(MinBeddingAngle, Inclusive = true)]
        [Format("F2")]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Maximum(72.0, Inclusive = true)]
        public virtual double BeddingAngle
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.BeddingAngle, BeddingAngleStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.BeddingAngle, value);
                // IsVisible always shows BeddingAngle and WhitesConstant, whatever the shear
                // strength model, once their Piping, PipingUpliftGradient or None mechanism check
                // passes.
                if (value != BeddingAngleStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "BeddingAngle");
                    BeddingAngleStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "BeddingAngle");
                }
                SetPropertyIsAssigned("BeddingAngle", true);
            }
        }

        /// <summary>
        /// Gets the angle of natural repose stochast.
        /// </summary>
        [Unit(UnitType.Angle)]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [PropertyOrder(5, 4)]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient, Mechanism.None)]
        [Translation("BeddingAngle")]
        public Stochast BeddingAngleStochast { get; private set; }

        /// <summary>
        /// This property gets or sets the whites constant of the <see cref="Soil"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient, Mechanism.None)]
        [PropertyOrder(5, 3)]
        [Label("Whites constant")]
        [Description("Whites constant")]
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Minimum(MinWhitesConstant, Inclusive = true)]
        [Maximum(1.0, Inclusive = true)]
        [Format("F2")]
        public virtual double WhitesConstant
        {
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.WhitesConstant, WhitesConstantStochast.Mean);
            }

            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.WhitesConstant, value);
                // Stored in a deterministic stochast that starts at MinWhitesConstant. Values
                // below it are only caught by validation.
                if (value != WhitesConstantStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "WhitesConstant");
                    WhitesConstantStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "WhitesConstant");
                }
                SetPropertyIsAssigned("WhitesConstant", true);
            }
        }

        /// <summary>
        /// Gets the Whites constant stochast.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Probability)]
        [Unit(UnitType.None)]
        [PropertyOrder(5, 4)]
        [Stochast(AutoAssociatedProperty = true)]
        [Validate]
        [Mechanism(Mechanism.Piping, Mechanism.PipingUpliftGradient, Mechanism.None)]
        [Translation("WhitesConstant")]
        public Stochast WhitesConstantStochast { get; private set; }


        /// <summary>
        /// This property gets or sets whether or not to use the <see cref="SoilType"/> of the <see cref="Soil"/>.
        /// </summary>
        [Browsable(false)]
        public virtual bool UseSoilType
        {
            get { return useSoilType; }
            set
            {
                // Compared against its own getter, which returns the same field, so this behaves
                // like the other change-checked setters.
                if (value != UseSoilType)
                {
                    DataEventPublisher.BeforeChange(this, "UseSoilType");
                    useSoilType = value;
                    DataEventPublisher.AfterChange(this, "UseSoilType");
                }
                SetPropertyIsAssigned("UseSoilType", true);
            }
        }

        /// <summary>
        /// This property gets or sets the soil group of the <see cref="Soil"/>.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Minimum(0.0, Inclusive = true)]
        [Label("Soil group")]
        [UserColumnFilter(UserColumnFilters.Calculated)]
        public virtual int SoilGroup
        {
            get { return soilGroup; }
            set
            {
                // Publishes events on every write. IsVisible shows it only under the PseudoValues
                // model with a Global measurement setting.
                DataEventPublisher.BeforeChange(this, "SoilGroup");
                soilGroup = value;
                DataEventPublisher.AfterChange(this, "SoilGroup");
                SetPropertyIsAssigned("SoilGroup", true);
            }
        }
        #endregion

        #region HMBreach calculationPoints and output properties
        /// <summary>
        /// Alpha in radians, read and written directly. It shares the alpha field with AlphaGrd, so
        /// a change through either is seen by the other, although the event and assigned names
        /// differ.
        /// </summary>
        [Browsable(false)]
        public double Alpha
        {
            get { return alpha; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Alpha");
                alpha = value;
                DataEventPublisher.AfterChange(this, "Alpha");
                SetPropertyIsAssigned("Alpha", true);
            }
        }

        /// <summary>
        /// Gets the alpha of this block in degrees.
        /// </summary>
        [Label("Alpha")]
        [Unit(UnitType.Angle)]
        [Description("Parameter Alpha (HMBreach)")]
        [PropertyOrder(29, 1)]
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Browsable(false)]
        [Format("F2")]
        [Mechanism(Mechanism.FlowSlide)]
        public double AlphaGrd
        {
            // Converts between degrees and the stored radians. Writing 30 stores 30·π/180 ≈
            // 0.5236, and reading gives back 30 up to floating-point rounding.
            get { return alpha * 180 / Math.PI; }
            set
            {
                DataEventPublisher.BeforeChange(this, "AlphaGrd");
                alpha = value * Math.PI / 180;
                DataEventPublisher.AfterChange(this, "AlphaGrd");
                SetPropertyIsAssigned("AlphaGrd", true);
            }
        }

        /// <summary>
        /// A plain flag written on every call with events. It starts false.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Mechanism(Mechanism.FlowSlide)]
        [Browsable(false)]
        [Label("Equilibrium")]
        [Description("Equilibrium (HMBreach)")]
        [PropertyOrder(29, 2)]
        [Unit(UnitType.None)]
        public bool Equilibrium
        {
            get { return equilibrium; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Equilibrium");
                equilibrium = value;
                DataEventPublisher.AfterChange(this, "Equilibrium");
                SetPropertyIsAssigned("Equilibrium", true);
            }
        }

        /// <summary>
        /// Gets or sets the iterations. This is the number of iterations HMBreach needed to solve this block.
        /// </summary>
        [Browsable(false)]
        [PropertyOrder(29, 3)]
        [Mechanism(Mechanism.FlowSlide)]
        [Description("Iterations (HMBreach)")]
        [Label("Iterations")]
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.Measure)]
        public int Iterations
        {
            // A plain counter, starting at 0, with events on every write.
            get { return iterations; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Iterations");
                iterations = value;
                DataEventPublisher.AfterChange(this, "Iterations");
                SetPropertyIsAssigned("Iterations", true);
            }
        }

        /// <summary>
        /// A plain count written unconditionally with events.
        /// </summary>
        [Unit(UnitType.None)]
        [Browsable(false)]
        [Description("Calculation points (HMBreach)")]
        [Label("Calculation points")]
        [PropertyOrder(29, 4)]
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Mechanism(Mechanism.FlowSlide)]
        public int CalculationPoints
        {
            get { return calculationPoints; }
            set
            {
                DataEventPublisher.BeforeChange(this, "CalculationPoints");
                calculationPoints = value;
                DataEventPublisher.AfterChange(this, "CalculationPoints");
                SetPropertyIsAssigned("CalculationPoints", true);
            }
        }

        /// <summary>
        /// ReadOnly(true) affects property editors only. The setter remains public and works, and
        /// Assign copies the value like any other assigned property.
        /// </summary>
        [Format("F8")]
        [Browsable(false)]
        [Label("Permeability")]
        [Description("Computed permeability (HMBreach)")]
        [PropertyOrder(29, 5)]
        [Unit(UnitType.Permeability)]
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Mechanism(Mechanism.FlowSlide)]
        [ReadOnly(true)]
        public double ComputedPermeability
        {
            get { return computedPermeability; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ComputedPermeability");
                computedPermeability = value;
                DataEventPublisher.AfterChange(this, "ComputedPermeability");
                SetPropertyIsAssigned("ComputedPermeability", true);
            }
        }

        /// <summary>
        /// A plain value with events on every write, starting at 0.
        /// </summary>
        [Unit(UnitType.Permeability)]
        [Browsable(false)]
        [Description("Vwal (HMBreach)")]
        [PropertyOrder(29, 6)]
        [Label("Vwal")]
        [Format("F2")]
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Mechanism(Mechanism.FlowSlide)]
        public double Vwal
        {
            get { return vWal; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Vwal");
                vWal = value;
                DataEventPublisher.AfterChange(this, "Vwal");
                SetPropertyIsAssigned("Vwal", true);
            }
        }

        /// <summary>
        /// The width of the flow path. For HMBreach blocks width of internal erosion can be different from the block width.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measure)]
        [Browsable(false)]
        [Mechanism(Mechanism.FlowSlide)]
        [Label("Flow width")]
        [Description("Flow width (HMBreach)")]
        [PropertyOrder(29, 7)]
        [Unit(UnitType.Length)]
        [Format("F2")]
        public double FlowWidth
        {
            // Starts at 1.0 and is written unconditionally with events.
            get { return flowWidth; }
            set
            {
                DataEventPublisher.BeforeChange(this, "FlowWidth");
                flowWidth = value;
                DataEventPublisher.AfterChange(this, "FlowWidth");
                SetPropertyIsAssigned("FlowWidth", true);
            }
        }
        #endregion

        #region SLide2D variables
        /// <summary>
        /// Virtual, so a derived soil may store it differently. The declared 0.30 to 0.60 range
        /// matches the minPorosity and maxPorosity defaults.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.Measure, UserColumnFilters.DesignPointData)]
        [Description("Porosity")]
        [PropertyOrder(28, 1)]
        [Unit(UnitType.Percentage)]
        [Maximum(0.60, Inclusive = true)]
        [Minimum(0.30, Inclusive = true)]
        [Format("F3")]
        [Mechanism(Mechanism.FlowSlide)]
        public virtual double Porosity
        {
            get { return porosity; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Porosity");
                porosity = value;
                DataEventPublisher.AfterChange(this, "Porosity");
                SetPropertyIsAssigned("Porosity", true);
            }
        }

        /// <summary>
        /// Lower reference porosity for RelativeDensity and for the range check in
        /// ValidatePorosityInMinMaxRange.
        /// </summary>
        [Description("Porosity at minimum density")]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Mechanism(Mechanism.FlowSlide)]
        [PropertyOrder(28, 2)]
        [Unit(UnitType.Percentage)]
        [Minimum(0.3, Inclusive = true)]
        [Maximum(0.6, Inclusive = true)]
        [Format("F3")]
        public double MinPorosity
        {
            get { return minPorosity; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinPorosity");
                minPorosity = value;
                DataEventPublisher.AfterChange(this, "MinPorosity");
                SetPropertyIsAssigned("MinPorosity", true);
            }
        }

        /// <summary>
        /// Upper reference porosity. RelativeDensity subtracts the current porosity from it.
        /// </summary>
        [Unit(UnitType.Percentage)]
        [Description("Porosity at maximum density")]
        [PropertyOrder(28, 3)]
        [Minimum(0.3, Inclusive = true)]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Maximum(0.6, Inclusive = true)]
        [Format("F3")]
        [Mechanism(Mechanism.FlowSlide)]
        public double MaxPorosity
        {
            get { return maxPorosity; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaxPorosity");
                maxPorosity = value;
                DataEventPublisher.AfterChange(this, "MaxPorosity");
                SetPropertyIsAssigned("MaxPorosity", true);
            }
        }

        /// <summary>
        /// It has no Mechanism attribute, so IsMechanismVisible always accepts it. Its range is -10
        /// to 10.
        /// </summary>
        [Description("State parameter Psi")]
        [Unit(UnitType.None)]
        [Minimum(-10.0, Inclusive = true)]
        [Maximum(10.0, Inclusive = true)]
        [PropertyOrder(28, 4)]
        [Format("F4")]
        public double StateParameter
        {
            get { return stateParameter; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StateParameter");
                stateParameter = value;
                DataEventPublisher.AfterChange(this, "StateParameter");
                SetPropertyIsAssigned("StateParameter", true);
            }
        }

        [Description("Relative density Dr (also called Rn): Dr = (nmax - n) / (nmax - nmin)")]
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Format("F3")]
        [Mechanism(Mechanism.FlowSlide)]
        [ReadOnly(true)]
        [PropertyOrder(28,4)]
        public virtual double RelativeDensity
        {
            // With the defaults, (0.60 - 0.31) / (0.60 - 0.30) = 0.29 / 0.30 ≈ 0.967. If
            // MaxPorosity equals MinPorosity the double division gives infinity, or NaN when
            // Porosity is also equal, instead of throwing.
            get { return (MaxPorosity - Porosity) / (MaxPorosity - MinPorosity); }
        }

        /// <summary>
        /// A plain value with its declared range 0.0003 to 0.030, starting at 0.0025.
        /// </summary>
        [Format("F5")]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Maximum(0.030, Inclusive = true)]
        [Description("Value of Eps vol;dm at mean effective soil pressure p0' (Sliq2D)")]
        [Mechanism(Mechanism.FlowSlide)]
        [Minimum(0.0003, Inclusive = true)]
        [PropertyOrder(28, 5)]
        [Unit(UnitType.None)]
        public double Evoldm
        {
            get { return evoldm; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Evoldm");
                evoldm = value;
                DataEventPublisher.AfterChange(this, "Evoldm");
                SetPropertyIsAssigned("Evoldm", true);
            }
        }

        /// <summary>
        /// An integer value ranging from 10000 to 140000, starting at 50000.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [Minimum(10000, Inclusive = true)]
        [Maximum(140000, Inclusive = true)]
        [Mechanism(Mechanism.FlowSlide)]
        [PropertyOrder(28, 6)]
        [Description("Value of Ks at mean effective soil pressure p0' (Sliq2D)")]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        public int Ks0
        {
            get { return ks0; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Ks0");
                ks0 = value;
                DataEventPublisher.AfterChange(this, "Ks0");
                SetPropertyIsAssigned("Ks0", true);
            }
        }

        /// <summary>
        /// Constrained to 1.1 to 1.40 by attributes, starting at 1.3.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Description("Value of s at maximum contraction (Sliq2d)")]
        [Maximum(1.40, Inclusive = true)]
        [Format("F2")]
        [Mechanism(Mechanism.FlowSlide)]
        [Minimum(1.1, Inclusive = true)]
        [PropertyOrder(28, 8)]
        [Unit(UnitType.None)]
        public double ParS2
        {
            get { return parS2; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ParS2");
                parS2 = value;
                DataEventPublisher.AfterChange(this, "ParS2");
                SetPropertyIsAssigned("ParS2", true);
            }
        }

        /// <summary>
        /// Used by GetGamma together with Porosity. It starts at 26.5 within its 20 to 30 range.
        /// </summary>
        [Mechanism(Mechanism.FlowSlide)]
        [UserColumnFilter(UserColumnFilters.DesignPointData, UserColumnFilters.Measure)]
        [Maximum(30, Inclusive = true)]
        [Format("F2")]
        [Description("Unit weight of soil grain (Sliq2d)")]
        [Minimum(20, Inclusive = true)]
        [PropertyOrder(28, 9)]
        [Unit(UnitType.Weight)]
        public double GammaKorrel
        {
            get { return gammaKorrel; }
            set
            {
                DataEventPublisher.BeforeChange(this, "GammaKorrel");
                gammaKorrel = value;
                DataEventPublisher.AfterChange(this, "GammaKorrel");
                SetPropertyIsAssigned("GammaKorrel", true);
            }
        }

        /// <summary>
        /// Allowed from 1.50 to 3.0, starting at 2.
        /// </summary>
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Minimum(1.50, Inclusive = true)]
        [Maximum(3.0, Inclusive = true)]
        [Format("F2")]
        [Mechanism(Mechanism.FlowSlide)]
        [PropertyOrder(30, 1)]
        [Unit(UnitType.None)]
        [Description("Parameter m (Sliq2D) describing f(s), defined in the following equation: f(s) = A * s^m – B * s^r / (smax – s)")]
        public double ParM
        {
            get { return parM; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ParM");
                parM = value;
                DataEventPublisher.AfterChange(this, "ParM");
                SetPropertyIsAssigned("ParM", true);
            }
        }

        /// <summary>
        /// Minimum and maximum are both 7, so 7, the constructor default, is the only value that
        /// passes validation.
        /// </summary>
        [Unit(UnitType.None)]
        [Mechanism(Mechanism.FlowSlide)]
        [Description("Parameter r (Sliq2d) describing f(s), defined in the following equation: f(s) = A * s^m – B * s^r / (smax – s)")]
        [PropertyOrder(30, 2)]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Minimum(7, Inclusive = true)]
        [Maximum(7, Inclusive = true)]
        [Format("F2")]
        public double ParR
        {
            get { return parR; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ParR");
                parR = value;
                DataEventPublisher.AfterChange(this, "ParR");
                SetPropertyIsAssigned("ParR", true);
            }
        }

        /// <summary>
        /// Read-only and never marked assigned, so Assign and GetOrdinaryParameters skip it.
        /// </summary>
        [Browsable(false)]
        public double RelPorosity
        {
            // The porosity is already stored as a fraction, so it is returned as is.
            get { return Porosity; }
        }

        /// <summary>
        /// Allowed from 0.50 to 1.50, starting at 1.
        /// </summary>
        [Mechanism(Mechanism.FlowSlide)]
        [Description("Parameter u (Sliq2d) describing the influence of p' on Ks defined in equation: Ks = Ks0 (p' / p0')^u")]
        [PropertyOrder(30, 3)]
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Minimum(0.50, Inclusive = true)]
        [Maximum(1.50, Inclusive = true)]
        [Format("F2")]
        public double ParU
        {
            get { return parU; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ParU");
                parU = value;
                DataEventPublisher.AfterChange(this, "ParU");
                SetPropertyIsAssigned("ParU", true);
            }
        }

        /// <summary>
        /// Declared minimum 0.5 and maximum 1.5, starting at 1.25.
        /// </summary>
        [Format("F2")]
        [Maximum(1.5, Inclusive = true)]
        [Description("Parameter v (Sliq2d) describing the influence of p'_CON on Eps_voldm, defined in equation: Eps_vol;dm = Eps_vol;dm0 (p'_CON / p0')^v")]
        [Mechanism(Mechanism.FlowSlide)]
        [PropertyOrder(30, 4)]
        [Unit(UnitType.None)]
        [UserColumnFilter(UserColumnFilters.DesignPointData)]
        [Minimum(0.5, Inclusive = true)]        
        public double ParV
        {
            get { return parV; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ParV");
                parV = value;
                DataEventPublisher.AfterChange(this, "ParV");
                SetPropertyIsAssigned("ParV", true);
            }
        }

        /// <summary>
        /// Read-only, so it is never marked assigned or copied. It derives its value from
        /// RelativeDensity each time it is read.
        /// </summary>
        [Browsable(false)]
        [Mechanism(Mechanism.FlowSlide)]
        public double Gee
        {
            get
            {
                //calculation based on material index and relative density this is used to pre define gee in the SLIQ2D input
                double matindex = 100.0 * RelativeDensity;
                // A floor of 75 applies. With the default relative density ≈ 0.967 the material
                // index is ≈ 96.7 and 7.5 × 96.7 ≈ 725, while a density of 0.1 gives 7.5 × 10 =
                // 75, which equals the floor.
                double matindexcalc = Math.Max(75.0, 7.5 * matindex);
                return matindexcalc;
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Runs both porosity checks only when MinPorosity and MaxPorosity are visible. The
        /// in-range check also needs Porosity visible, so all three require the FlowSlide
        /// mechanism, or None, to be active.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidatePorosity()
        {
            var result = new List<ValidationResult>();
            if (IsVisible(StaticReflection.GetMemberName<Soil>(this, s => s.MinPorosity)))
            {
                if (IsVisible(StaticReflection.GetMemberName<Soil>(this, s => s.MaxPorosity)))
                {
                    result.AddRange(ValidateMinPorosityLessThenMaxPorosity());
                    if (IsVisible(StaticReflection.GetMemberName<Soil>(this, s => s.Porosity)))
                    {
                        result.AddRange(ValidatePorosityInMinMaxRange());
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns gamma for particles - total unit weight of the water.
        /// </summary>
        /// <param name="gammaWater">gamma of the water</param>
        public double GetGamma(double gammaWater)
        {
            // With the defaults and a water weight of 10: (1 - 0.31) × (26.5 - 10) = 0.69 × 16.5 =
            // 11.385.
            return (1.0 - Porosity) * (GammaKorrel - gammaWater);
        }

        private IEnumerable<ValidationResult> ValidateMinPorosityLessThenMaxPorosity()
        {
            // Applies a MaximumAttribute tied to MaxPorosity to the current MinPorosity value,
            // with the flag and tolerance shown. The results report MinPorosity as the checked
            // property.
            return new MaximumAttribute(StaticReflection.GetMemberName<Soil>(this, s => s.MaxPorosity), false, 1e-06).Validate(
                this, MinPorosity, StaticReflection.GetMemberName<Soil>(this, s => s.MinPorosity), UnitType.Percentage);
        }

        private IEnumerable<ValidationResult> ValidatePorosityInMinMaxRange()
        {
            // Bounds may be in either order, and a Porosity equal to either bound fails because
            // the check is exclusive.
            if (!IsInRangeExclusive(Porosity, MinPorosity, MaxPorosity))
            {
                // The message lists the bounds in ascending order however Min and Max were
                // entered, so Min 0.6 with Max 0.3 still prints 0.3 then 0.6.
                yield return
                    new ValidationResult(ValidationResultType.Error,
                        string.Format(
                            TranslateHelper.Translate(this, "ValidationParam_0_MustBeInExclusive_1__2_DeterminedParams_3__4_"),
                            TranslateHelper.Translate(this, StaticReflection.GetMemberName<Soil>(this, s => s.Porosity)),
                            MinPorosity < MaxPorosity ? MinPorosity : MaxPorosity,
                            MinPorosity < MaxPorosity ? MaxPorosity : MinPorosity,
                            TranslateHelper.Translate(this, StaticReflection.GetMemberName<Soil>(this, s => s.MinPorosity)),
                            TranslateHelper.Translate(this, StaticReflection.GetMemberName<Soil>(this, s => s.MaxPorosity))),
                        this);
            }
        }

        /// <summary>
        /// Order-independent open interval. For bounds 0.30 and 0.60, a value of 0.31 passes and
        /// 0.30 fails, and the same holds with the bounds swapped.
        /// </summary>
        private bool IsInRangeExclusive(double value, double boundA, double boundB)
        {
            if (boundA < boundB)
            {
                return boundA < value && value < boundB;
            }
            return boundB < value && value < boundA;
        }
        #endregion
        /// <inheritdoc/>
        public bool GetPropertyIsAssigned(string propertyName)
        {
            // Names never written through a setter return false, as do read-only properties such
            // as RelativeDensity, which never call SetPropertyIsAssigned.
            return propertyAssignedDictionary.ContainsKey(propertyName) && propertyAssignedDictionary[propertyName];
        }

        /// <summary>
        /// This method gets the property information of properties corresponding to their names.
        /// </summary>
        /// <param name="property">The name of the property.</param>
        private PropertyInfo GetPropertyInfo(string property)
        {
            // The first call fills the shared cache from the runtime type of its caller. Later
            // calls, on any soil, reuse it.
            if (properties == null)
            {
                properties = new Dictionary<string, PropertyInfo>();
                var propertyInfos = GetType().GetProperties();
                foreach (var info in propertyInfos)
                {
                    properties[info.Name] = info;
                }
            }

            // Unknown names, including the empty string used by callers to fill the cache, return
            // null.
            if (!properties.ContainsKey(property))
            {
                return null;
            }

            return properties[property];
        }

        /// <summary>
        /// This method assigns a specific soil to this soil.
        /// </summary>
        /// <param name="soil">The specified soil.</param>
        public virtual void Assign(Soil soil)
        {
            // The call only fills the cache; its null result is discarded.
            if (properties == null)
            {
                // get properties
                GetPropertyInfo("");
            }

            // for each property: copy the property value from the soil
            if (properties != null)
            {
                foreach (var propertyInfo in properties.Values)
                {
                    // Stochasts are never replaced. This soil keeps its own instances and they are
                    // filled from the source's stochasts through Stochast.Assign, for every
                    // stochast property whatever its assigned state.
                    if (propertyInfo.PropertyType == typeof (Stochast))
                    {
                        ((Stochast) propertyInfo.GetValue(this, null)).Assign((Stochast) (propertyInfo.GetValue(soil, null)));
                    }
                    else if (soil.GetPropertyIsAssigned(propertyInfo.Name))
                    {
                        // Copies through the public setter, so transforms, events and the target's
                        // assigned flag all apply. Because the ShearStrengthModel getter may
                        // report an overridden model, copying it writes that effective value into
                        // the target's stored field.
                        propertyInfo.SetValue(this, propertyInfo.GetValue(soil, null), null);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public Dictionary<string, object> GetOrdinaryParameters()
        {
            // Returns non-curve, non-stochast properties that were assigned and differ from
            // DefaultSoil. A fresh soil only has Name, Color and SoilType assigned: Name is
            // skipped, and White and Sand equal the default, so the result is empty.
            var parameters = new Dictionary<string, object>();

            if (properties == null)
            {
                // get properties
                GetPropertyInfo("");
            }

            foreach (var propertyName in propertyAssignedDictionary)
            {
                // Name and Description are never reported as parameters, even when they were set.
                if (propertyName.Key == "Name" || propertyName.Key == "Description")
                {
                    continue;
                }

                var property = GetPropertyInfo(propertyName.Key);

                // Stochasts and curves are excluded here. Stochasts are reported by
                // GetStochasticParameters instead.
                if (!((property.PropertyType == typeof (Stochast) || property.PropertyType == typeof (StressCurve) || property.PropertyType == typeof (BondStressCurve))))
                {
                    var value1 = property.GetValue(this, null);
                    var value2 = property.GetValue(DefaultSoil, null);
                    // object.Equals compares boxed values by content, so a DryUnitWeight of 0.01
                    // matches the default and is left out, while 0.02 is added under its property
                    // name.
                    if (!Equals(value1, value2))
                    {
                        parameters.Add(property.Name, property.GetValue(this, null));
                    }
                }
            }
            return parameters;
        }

        /// <inheritdoc/>
        public Dictionary<string, Stochast> GetStochasticParameters()
        {
            // Reports every stochast that differs from DefaultSoil's stochast of the same
            // property, keyed by property name. Setting Cohesion to 25 produces one entry,
            // CohesionStochast.
            var parameters = new Dictionary<string, Stochast>();
            if (properties == null)
            {
                // get properties
                GetPropertyInfo("Name");
            }

            foreach (var pair in properties)
            {
                var property = pair.Value;
                if (property.PropertyType == typeof (Stochast))
                {
                    var value1 = (Stochast) property.GetValue(this, null);
                    var value2 = (Stochast) property.GetValue(DefaultSoil, null);
                    // Equality is decided field by field in IsStochastEqual, so a changed
                    // deviation alone is enough to include the stochast.
                    if (!IsStochastEqual(value1, value2))
                    {
                        parameters.Add(property.Name, value1);
                    }
                }
            }

            return parameters;
        }

        /// <inheritdoc/>
        public object GetParameter(string name)
        {
            // Color is returned directly, matching the special handling in SetParameter. Unknown
            // or unreadable names give null.
            if (name == "Color")
            {
                return Color;
            }

            PropertyInfo propertyInfo = GetPropertyInfo(name);
            if (propertyInfo != null && propertyInfo.CanRead)
            {
                return propertyInfo.GetValue(this, null);
            }

            return null;
        }

        /// <inheritdoc/>
        public bool SetParameter(string name, object value)
        {
            // Returns false when the name is unknown, has no setter or has an unsupported type.
            // Stochast, assignable, enum, double, int and bool values are handled.
            var result = true;
            if (name == "Color")
            {
                if (value is Color)
                {
                    Color = (Color) value;
                }
                else
                {
                    // Non-Color values are read as a 32-bit ARGB integer, so -16776961
                    // (0xFF0000FF) becomes opaque blue.
                    Color = Color.FromArgb(Convert.ToInt32(value));
                }
            }
            else
            {
                PropertyInfo propertyInfo = GetPropertyInfo(name);
                // CanWrite is true for the private setters of the stochast properties, which lets
                // the Stochast branch below be reached.
                if (propertyInfo != null && propertyInfo.CanWrite)
                {
                    //special case of stochasts
                    if (propertyInfo.PropertyType == typeof (Stochast))
                    {
                        // The soil keeps its own stochast instance and copies the given one into
                        // it, so the caller's stochast is not stored.
                        var stochast = (Stochast) propertyInfo.GetValue(this, null);
                        stochast.Assign((Stochast) value);
                    }
                    else if (propertyInfo.PropertyType.IsAssignableFrom(value.GetType()))
                    {
                        propertyInfo.SetValue(this, value, null);
                    }
                    else if (propertyInfo.PropertyType.IsEnum)
                    {
                        // Enum values are parsed from their text, so both the name "CuMeasured"
                        // and a numeric string are accepted.
                        propertyInfo.SetValue(this, Enum.Parse(propertyInfo.PropertyType, value.ToString()), null);
                    }
                    else if (propertyInfo.PropertyType == typeof (double))
                    {
                        // Conversions let, for example, an int 5 or a string "2.5" reach double
                        // properties. The string is parsed with the current culture.
                        propertyInfo.SetValue(this, Convert.ToDouble(value), null);
                    }
                    else if (propertyInfo.PropertyType == typeof (int))
                    {
                        propertyInfo.SetValue(this, Convert.ToInt32(value), null);
                    }
                    else if (propertyInfo.PropertyType == typeof (bool))
                    {
                        propertyInfo.SetValue(this, Convert.ToBoolean(value), null);
                    }
                    else
                    {
                        // Reached for writable properties of other types, such as StressCurve,
                        // when the value is not assignable to them.
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// The baseline for parameter reporting is a plain default soil: White, named Undetermined,
        /// Sand, with the constructor's stochast values.
        /// </summary>
        private static Soil DefaultSoil
        {
            get
            {
                if (defaultSoil == null)
                {
                    // Built with events suppressed so that creating the baseline publishes no
                    // changes.
                    DataEventPublisher.InvokeWithoutPublishingEvents(() => { defaultSoil = new Soil(); });
                }

                return defaultSoil;
            }
        }

        /// <summary>
        /// Adds the name on the first write and overwrites it afterwards. Setters in this class
        /// only ever pass true.
        /// </summary>
        private void SetPropertyIsAssigned(string propertyName, bool value)
        {
            if (!propertyAssignedDictionary.ContainsKey(propertyName))
            {
                propertyAssignedDictionary.Add(propertyName, value);
            }
            else
            {
                propertyAssignedDictionary[propertyName] = value;
            }
        }

        private bool IsStochastEqual(Stochast stochast1, Stochast stochast2)
        {
            // Compares fifteen fields with ==. Owner is left out, which matters because each
            // soil's stochasts name that soil as owner. A NaN in any compared field makes the pair
            // unequal.
            return stochast1.Name == stochast2.Name &&
                   stochast1.Mean == stochast2.Mean &&
                   stochast1.Maximum == stochast2.Maximum &&
                   stochast1.Minimum == stochast2.Minimum &&
                   stochast1.DistributionType == stochast2.DistributionType &&
                   stochast1.DeviationType == stochast2.DeviationType &&
                   stochast1.Deviation == stochast2.Deviation &&
                   stochast1.Variation == stochast2.Variation &&
                   stochast1.DesignFactor == stochast2.DesignFactor &&
                   stochast1.DesignDeviation == stochast2.DesignDeviation &&
                   stochast1.Shape == stochast2.Shape &&
                   stochast1.ShapeB == stochast2.ShapeB &&
                   stochast1.ActualValue == stochast2.ActualValue &&
                   stochast1.CorrelationLength == stochast2.CorrelationLength &&
                   stochast1.CorrelationPeriod == stochast2.CorrelationPeriod;
        }

        #region Visibility of soil properties methods
        /// <inheritdoc/>
        public bool IsVisible(string property)
        {
            // A property whose mechanisms do not overlap the shared Mechanisms array is hidden at
            // once, unless Mechanism.None is selected.
            if (!IsMechanismVisible(property) && !Mechanisms.Contains(Mechanism.None)) return false;

            // With None selected everything is visible, including prefixed stochast properties and
            // curve tables.
            if (Mechanisms.Contains(Mechanism.None))
            {
                return true; //all properties are visible if none is selected
            }

            // Starts false, so the cases below must set it explicitly. The default branch leaves
            // it false for deterministic Std properties.
            bool isVisible = false;
            switch (property)
            {
                // These are shown for every shear strength model once the mechanism check has
                // passed.
                case "AbovePhreaticLevel":
                case "BelowPhreaticLevel":
                case "ShearStrengthModel":
                case "UseDefaultShearStrengthModel":
                case "Color":
                case "Name":
                case "SoilType":
                case "BeddingAngle":
                case "WhitesConstant":
                case "Description":
                    {
                        isVisible = true;
                        break;
                    }
                // The cases below read the effective ShearStrengthModel, so defaults from the
                // manager and the random-field rule decide which strength inputs appear.
                case "Cohesion":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CPhi);
                        break;
                    }
                case "CuBottom":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CuMeasured);
                        break;
                    }
                case "CuGradient":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CuGradient);
                        break;
                    }
                case "CuTop":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CuMeasured ||
                                     ShearStrengthModel == ShearStrengthModel.CuGradient);
                        break;
                    }
                case "FrictionAngle":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CPhi);
                        break;
                    }
                // Pn belongs only to the random-field Bishop option. The shear strength model has
                // no influence here.
                case "Pn":
                    {
                        isVisible = (soilPropertyManager.ModelOption == ModelOptions.BishopProbabilityRandomField);
                        break;
                    }
                case "CuActiveTop":
                case "CuActiveBottom":
                case "CuPassiveBottom":
                case "CuPassiveTop":
                    {
                        // Both conditions are needed. Under CuMeasured without reliability only
                        // CuTop and CuBottom appear.
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CuMeasured && IsReliability);
                        break;
                    }
                case "UsePop":
                case "POP":
                case "RRatio":
                case "RatioCuPc":
                case "RatioCuPcActive":
                case "RatioCuPcPassive":
                case "StrengthIncreaseExponent":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.CuCalculated);
                        break;
                    }
                case "StressTable":
                    {
                        isVisible = (ShearStrengthModel == ShearStrengthModel.StressTable ||
                                     ShearStrengthModel == ShearStrengthModel.PseudoValues);
                        break;
                    }
                case "BondStressTable":
                    {
                        // Depends only on the shared manager, not on the shear strength model.
                        isVisible = (soilPropertyManager.HasNails && soilPropertyManager.UseNailShearStress);
                        break;
                    }
                case "UseDefaultProbabilisticValues":
                case "UseDefaultShearStrengthInput":
                case "InputModeReliabilityAnalysisOption":
                    {
                        isVisible = (soilPropertyManager.IsReliability);
                        break;
                    }
                case "CorrelationCPhi":
                    {
                        isVisible = (soilPropertyManager.ModelOption == ModelOptions.BishopProbabilityRandomField ||
                                     soilPropertyManager.IsReliability);
                        break;
                    }
                case "SoilGroup":
                    {
                        // For example, under the PseudoValues model with a non-Global measurement
                        // setting the soil group stays hidden.
                        isVisible = (ShearStrengthModel == ShearStrengthModel.PseudoValues &&
                                     soilPropertyManager.Measurement == Measurement.Global);
                        break;
                    }
                case "PermeabKx":
                case "DiameterD70":
                    {
                        // In a reliability view only the design view shows the deterministic
                        // values. Outside reliability they are always shown.
                        if (ReliabilityView.IsReliability)
                        {
                            return ReliabilityView.IsDesign;
                        }

                        return true;
                    }
                case "PermeabKxStochast":
                case "DiameterD70Stochast":
                    {
                        // The stochast forms of these two are shown exactly when the deterministic
                        // forms may be hidden, that is in a reliability view.
                        return ReliabilityView.IsReliability;
                    }
                case "DilatancyType":
                    {
                        // Dilatancy applies to every model except CuCalculated.
                        isVisible = !(ShearStrengthModel == ShearStrengthModel.CuCalculated);
                        break;
                    }
                default:
                    {
                        // Strips a known prefix or the Stochast suffix to find the base property.
                        // For example CohesionStochast and DistCohesion both map to Cohesion, and
                        // StdDesignCohesion maps to Cohesion by removing nine characters.
                        var stochastProperty = "";
                        // StdDesign must be tested before Std, since a name starting with
                        // StdDesign also starts with Std and would otherwise keep "Design" in the
                        // base name.
                        if (property.StartsWith("StdDesign") || property.StartsWith("DesignStd"))
                        {
                            stochastProperty = property.Substring(9);
                        }
                        else if (property.StartsWith("PartDesign"))
                        {
                            stochastProperty = property.Substring(10);
                        }
                        else if (property.StartsWith("Std"))
                        {
                            stochastProperty = property.Substring(3);
                        }
                        else if (property.StartsWith("Dist"))
                        {
                            stochastProperty = property.Substring(4);
                        }
                        else if (property.EndsWith("Stochast"))
                        {
                            stochastProperty = property.Substring(0, property.Length - 8);
                        }

                        // For example StdCalculatedPhi becomes CalculatedPhi here and is then
                        // treated as FrictionAngle for every later check.
                        if (stochastProperty.Equals("CalculatedPhi"))
                        {
                            // note that if we do not do the renaming, the visibility is always false as there is no property "CalculatedPhi"
                            stochastProperty = "FrictionAngle";
                        }

                        // A name without any stochast prefix or suffix is visible once its
                        // mechanism check has passed.
                        if (stochastProperty.Equals(""))
                        {
                            // property is not a stochast
                            isVisible = true;
                        }
                        else
                        {
                            bool isDeterministic = false;
                            // Std properties are hidden when the matching Dist property exists and
                            // reports Deterministic. For StdCohesion the code reads DistCohesion;
                            // if it is absent, the generic rule below applies.
                            if (property.StartsWith("Std"))
                            {
                                var propertyInfo = GetPropertyInfo("Dist" + stochastProperty);
                                if (propertyInfo != null &&
                                    propertyInfo.GetValue(this, null).Equals(DistributionType.Deterministic))
                                {
                                    isDeterministic = true;
                                }
                            }

                            // Recursion applies the base property's own rules, so StdFrictionAngle
                            // is shown only in a reliability view under the CPhi model.
                            if (!isDeterministic)
                            {
                                // first check if stochast property is visible, then check if it is relevant:
                                isVisible = ReliabilityView.IsReliability && IsVisible(stochastProperty);
                            }
                        }

                        break;
                    }
            }

            return isVisible;
        }

        private bool IsMechanismVisible(string property)
        {
            // Only the first MechanismAttribute of each property is read. It lists the mechanisms
            // for which the property can be shown.
            if (mechanisms == null)
            {
                mechanisms = new Dictionary<string, Mechanism[]>();
                foreach (PropertyInfo info in this.GetType().GetProperties())
                {
                    if (info.IsDefined(typeof(MechanismAttribute), true))
                    {
                        mechanisms[info.Name] = ((MechanismAttribute)info.GetCustomAttributes(typeof(MechanismAttribute), true)[0]).Mechanisms;
                    }
                }
            }

            // Properties without a Mechanism attribute, such as Name or StateParameter, always
            // pass this check.
            if (!mechanisms.ContainsKey(property)) return true;

            foreach (Mechanism mechanism in mechanisms[property])
            {
                // With Mechanisms set to Piping only, FrictionAngle (Stability, FlowSlide) fails
                // and Cohesion (Stability, AnchorLoading) fails, while PermeabKx (Piping) passes.
                if (Mechanisms.Any(soilMechanism => mechanism == soilMechanism)) return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public bool IsEnabled(string property)
        {
            // With Mechanism.None selected every property is editable, including the ones the
            // rules below would lock.
            if (Mechanisms.Contains(Mechanism.None))
            {
                return true;
            }

            switch (property)
            {
                case "POP":
                case "POPStochast":
                    {
                        return UsePop;
                    }
                // Locked while the manager default is in force and its flag is visible, and always
                // locked under random-field Bishop, where the getter forces CPhi anyway.
                case "ShearStrengthModel":
                    {
                        if (UseDefaultShearStrengthModel &&
                            (Context.IsVisible(this, "UseDefaultShearStrengthModel") ?? true))
                        {
                            return false;
                        }
                        return !(soilPropertyManager.ModelOption == ModelOptions.BishopProbabilityRandomField);
                    }
                case "InputModeReliabilityAnalysisOption":
                    {
                        return !UseDefaultShearStrengthInput;
                    }
            }

            // Names starting with StdDesign, PartDesign, Std or Dist are locked while default
            // probabilistic values are used. StdCohesion is disabled and Cohesion enabled when the
            // flag is true; both are enabled when it is false.
            return !((property.StartsWith("StdDesign") || property.StartsWith("PartDesign") || property.StartsWith("Std") || property.StartsWith("Dist")) && UseDefaultProbabilisticValues);
        }
        #endregion
        /// <inheritdoc/>
        public ICollection GetDomain(string property)
        {
            // Only the two curve tables and the shear strength model have a domain. Every other
            // name yields null.
            switch (property)
            {
                case "StressTable":
                case "BondStressTable":
                    // Without a DomainProvider the curve tables have no selectable domain, and
                    // null is returned instead of failing.
                    if(DomainProvider == null) { return null; }
                    return DomainProvider.GetDomain(property);

                case "ShearStrengthModel":
                    // Offers every ShearStrengthModel value as the candidates and returns whatever
                    // Context makes of that list for this soil.
                    return Context.GetDomain(this, property, Enum.GetValues(typeof(ShearStrengthModel)));
            }

            return null;
        }
    }
}
