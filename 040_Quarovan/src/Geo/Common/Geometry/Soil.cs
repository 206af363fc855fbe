using System;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Unit weights and strength parameters start as NaN, which stands for a value that has not
    /// been set.
    /// </summary>
    [Serializable]
    [XmlOldName("Quarovan.Geotechnics.Soil")]
    public class Soil : IName
    {
        private string name = "";
        private double dilatancy = double.NaN;
        private ShearStrengthModel shearStrengthAbovePhreaticLevelModel = ShearStrengthModel.MohrCoulomb;
        private ShearStrengthModel shearStrengthBelowPhreaticLevelModel = ShearStrengthModel.MohrCoulomb;
        private double belowPhreaticLevel = double.NaN;
        private double abovePhreaticLevel = double.NaN;
        private double cohesion = double.NaN;
        private double frictionAngle = double.NaN;
        private double ratioCuPc = double.NaN;
        private double rratio = double.NaN;
        private double rheologicalCoefficient = double.NaN;
        private double strengthIncreaseExponent = double.NaN;
        private BondStressCurve bondStressCurve = new BondStressCurve();
        private SuTableCurve suTableCurve = new SuTableCurve();
        private bool useSoilType;
        private SoilType soilType;
        /// <summary>
        /// Both multipliers default to 1, so tau and su values are used as entered.
        /// </summary>
        private double suMultiplier = 1.0;
        private double tauMultiplier = 1.0;

        /// <summary>
        /// Gets the sigma tau table.
        /// </summary>
        /// <value>
        /// The sigma tau table.
        /// </value>
        public SigmaTauTable SigmaTauTable { get; } = new SigmaTauTable();

        /// <summary>
        /// Initializes a new instance of the <see cref="Soil"/> class.
        /// </summary>
        public Soil()
        {
            // The translated default name is set first. The chained constructors then replace it
            // with the given name.
            Name = LocalizationManager.GetTranslatedText(this, "DefaultNameSoilMaterial");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Soil"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="belowPhreaticLevel">The below phreatic level.</param>
        /// <param name="abovePhreaticLevel">The above phreatic level.</param>
        public Soil(string name, double belowPhreaticLevel, double abovePhreaticLevel)
            : this()
        {
            Name = name;
            AbovePhreaticLevel = abovePhreaticLevel;
            BelowPhreaticLevel = belowPhreaticLevel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Soil"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public Soil(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Gets or sets the below phreatic level.
        /// </summary>
        /// <value>The below phreatic level.</value>
        [Unit(UnitType.Weight)]
        [Validate]
        public double BelowPhreaticLevel
        {
            get
            {
                return belowPhreaticLevel;
            }
            set
            {
                belowPhreaticLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the above phreatic level.
        /// </summary>
        /// <value>The above phreatic level.</value>
        [Unit(UnitType.Weight)]
        public double AbovePhreaticLevel
        {
            get
            {
                return abovePhreaticLevel;
            }
            set
            {
                abovePhreaticLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the cohesion.
        /// </summary>
        /// <value>The cohesion.</value>
        [Unit(UnitType.Pressure)]
        [Validate]
        public double Cohesion
        {
            get
            {
                return cohesion;
            }
            set
            {
                cohesion = value;
            }
        }

        /// <summary>
        /// Gets or sets the friction angle.
        /// </summary>
        /// <value>The friction angle.</value>
        [Unit(UnitType.Angle)]
        public double FrictionAngle
        {
            get
            {
                return frictionAngle;
            }
            set
            {
                frictionAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the ratio cu pc.
        /// </summary>
        /// <value>The ratio cu pc.</value>
        [Unit(UnitType.None)]
        public double RatioCuPc
        {
            get
            {
                return ratioCuPc;
            }
            set
            {
                ratioCuPc = value;
            }
        }

        /// <summary>
        /// Gets or sets the dilatancy
        /// </summary>
        public double Dilatancy
        {
            get
            {
                return dilatancy;
            }
            set
            {
                dilatancy = value;
            }
        }

        /// <summary>
        /// Gets or sets the strength increase exponent.
        /// </summary>
        /// <value>The strength increase exponent.</value>
        [Unit(UnitType.None)]
        public double StrengthIncreaseExponent
        {
            get
            {
                return strengthIncreaseExponent;
            }
            set
            {
                strengthIncreaseExponent = value;
            }
        }

        #region Public methods
        /// <summary>
        /// Assigns the specified <see cref="Soil"/> instance.
        /// </summary>
        /// <param name="aSoil">A soil.</param>
        public void Assign(Soil aSoil)
        {
            // Writes fields directly instead of going through the setters. Curves and the
            // sigma-tau table are copied, not shared with the source.
            name = aSoil.Name;
            dilatancy = aSoil.Dilatancy;
            shearStrengthAbovePhreaticLevelModel = aSoil.ShearStrengthAbovePhreaticLevelModel;
            shearStrengthBelowPhreaticLevelModel = aSoil.ShearStrengthBelowPhreaticLevelModel;
            belowPhreaticLevel = aSoil.BelowPhreaticLevel;
            abovePhreaticLevel = aSoil.AbovePhreaticLevel;
            cohesion = aSoil.Cohesion;
            frictionAngle = aSoil.FrictionAngle;
            ratioCuPc = aSoil.RatioCuPc;
            strengthIncreaseExponent = aSoil.StrengthIncreaseExponent;
            suTableCurve = new SuTableCurve();
            suTableCurve.Assign(aSoil.SuTableCurve);
            SigmaTauTable.Assign(aSoil.SigmaTauTable);
            bondStressCurve = new BondStressCurve();
            bondStressCurve.Assign(aSoil.BondStressCurve);
            rheologicalCoefficient = aSoil.rheologicalCoefficient;
            rratio = aSoil.RRatio;
            soilType = aSoil.SoilType;
            useSoilType = aSoil.UseSoilType;
            suMultiplier = aSoil.SuMultiplier;
            tauMultiplier = aSoil.TauMultiplier;
        }

        /// <summary>
        /// Returns a <see cref="SoilProperties"/> with parameters and model-dependent values from above the phreatic level.
        /// </summary>
        /// <returns></returns>
        public SoilProperties GetDrySoilProperties()
        {
            // The property sets share the BondStressCurve, SuTableCurve and SigmaTauTable
            // references with this soil. Editing them through the result changes this soil as
            // well.
            return new SoilProperties
                {
                    UnitWeight = AbovePhreaticLevel,
                    SoilType = SoilType,
                    ShearStrengthModel = ShearStrengthAbovePhreaticLevelModel,
                    Cohesion = Cohesion,
                    FrictionAngle = FrictionAngle,
                    Dilatancy = Dilatancy,
                    RatioCuPc = RatioCuPc,
                    StrengthIncreaseExponent = StrengthIncreaseExponent,
                    RRatio = RRatio,
                    RheologicalCoefficient = RheologicalCoefficient,
                    BondStressCurve = BondStressCurve,
                    SuTableCurve = SuTableCurve,
                    SigmaTauTable = SigmaTauTable,
                    SuMultiplier = SuMultiplier,
                    TauMultiplier = TauMultiplier
                };
        }

        /// <summary>
        /// Returns a <see cref="SoilProperties"/> with parameters and model-dependent values from below the phreatic level.
        /// </summary>
        /// <returns></returns>
        public object GetWetSoilProperties()
        {
            return new SoilProperties
                {
                    UnitWeight = BelowPhreaticLevel,
                    SoilType = SoilType,
                    ShearStrengthModel = ShearStrengthBelowPhreaticLevelModel,
                    Cohesion = Cohesion,
                    FrictionAngle = FrictionAngle,
                    Dilatancy = Dilatancy,
                    RatioCuPc = RatioCuPc,
                    StrengthIncreaseExponent = StrengthIncreaseExponent,
                    RRatio = RRatio,
                    RheologicalCoefficient = RheologicalCoefficient,
                    BondStressCurve = BondStressCurve,
                    SuTableCurve = SuTableCurve,
                    SigmaTauTable = SigmaTauTable,
                    SuMultiplier = SuMultiplier,
                    TauMultiplier = TauMultiplier
                };
        }
        #endregion

        #region validate methods
        /// <summary>
        /// Validates the sigma tau.
        /// </summary>
        /// <returns></returns>
        public ValidationResult[] ValidateSigmaTau()
        {
            // The table is checked only when one of the two models uses it. Otherwise the result
            // is an empty array, never null.
            ValidationResult[] validationResults = null;
            if ((shearStrengthBelowPhreaticLevelModel == ShearStrengthModel.SigmaTauTable) ||
                (shearStrengthAbovePhreaticLevelModel == ShearStrengthModel.SigmaTauTable))
            {
                validationResults = SigmaTauTable.Validate();
            }
            else
            {
                validationResults = new ValidationResult[0];
            }
            return (validationResults);
        }
        #endregion

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        #region ToString override
        public override string ToString()
        {
            return Name;
        }
        #endregion
        
        /// <summary>
        /// Stored as XML attributes, under these names, for serialisation.
        /// </summary>
        [XmlAttribute("ShearStrengthAbovePhreaticLevelModel")]
        public ShearStrengthModel ShearStrengthAbovePhreaticLevelModel
        {
            get
            {
                return shearStrengthAbovePhreaticLevelModel;
            }
            set
            {
                shearStrengthAbovePhreaticLevelModel = value;
            }
        }

        [XmlAttribute("ShearStrengthBelowPhreaticLevelModel")]
        public ShearStrengthModel ShearStrengthBelowPhreaticLevelModel
        {
            get
            {
                return shearStrengthBelowPhreaticLevelModel;
            }
            set
            {
                shearStrengthBelowPhreaticLevelModel = value;
            }
        }

        public SoilType SoilType
        {
            get { return soilType; }
            set { soilType = value; }
        }

        /// <summary>
        /// Gets or sets the RRatio.
        /// </summary>
        /// <value>The RRatio.</value>
        public double RRatio
        {
            get
            {
                return rratio;
            }
            set
            {
                rratio = value;
            }
        }

        /// <summary>
        /// Gets or sets the bond stress curve.
        /// </summary>
        /// <value>The bond stress curve.</value>
        public BondStressCurve BondStressCurve
        {
            get
            {
                return bondStressCurve;
            }
            set
            {
                bondStressCurve = value;
            }
        }

        /// <summary>
        /// Gets or sets the su table curve.
        /// </summary>
        /// <value>The su table curve.</value>
        public SuTableCurve SuTableCurve
        {
            get
            {
                return suTableCurve;
            }
            set
            {
                suTableCurve = value;
            }
        }

        public double SuMultiplier
        {
            get
            {
                return suMultiplier;
            }
            set
            {
                suMultiplier = value;
            }
        }

        public double TauMultiplier
        {
            get
            {
                return tauMultiplier;
            }
            set
            {
                tauMultiplier = value;
            }
        }

        public double RheologicalCoefficient
        {
            get
            {
                return rheologicalCoefficient;
            }
            set
            {
                rheologicalCoefficient = value;
            }
        }

        public bool UseSoilType
        {
            get
            {
                return useSoilType;
            }
            set
            {
                useSoilType = value;
            }
        }
    }
}
