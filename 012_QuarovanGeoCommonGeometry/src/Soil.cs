/*
 * Describes a soil material: unit weights above and below the phreatic level, a shear strength
 * model for each zone, strength parameters and two strength curves. Numeric parameters start as
 * NaN to mark them as not set, except SuMultiplier, which starts at 1. Assign copies every field
 * from another soil. The two property getters pack the values into a SoilProperties; they differ
 * only in which unit weight and which shear strength model they take.
 */
using System;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    [Serializable]
    [XmlOldName("Quarovan.Geotechnics.Soil")]
    public class Soil : IName
    {
        private bool useSoilType;
        private SoilType soilType;

        public Soil()
        {
        }

        /// <summary>
        /// The unit weight below the phreatic level comes before the one above it.
        /// </summary>
        public Soil(string name, double belowPhreaticLevel, double abovePhreaticLevel)
            : this()
        {
            Name = name;
            AbovePhreaticLevel = abovePhreaticLevel;
            BelowPhreaticLevel = belowPhreaticLevel;
        }

        public Soil(string name)
            : this()
        {
            Name = name;
        }

        private string name = "";
        private double dilatancy = Double.NaN;

        /// <summary>
        /// Both zones use Mohr–Coulomb until set otherwise.
        /// </summary>
        private ShearStrengthModel shearStrengthAbovePhreaticLevelModel = ShearStrengthModel.MohrCoulomb;
        private ShearStrengthModel shearStrengthBelowPhreaticLevelModel = ShearStrengthModel.MohrCoulomb;
        /// <summary>
        /// NaN compares unequal to every value, itself included, so an unset value is only found
        /// with double.IsNaN.
        /// </summary>
        private double belowPhreaticLevel = Double.NaN;
        private double abovePhreaticLevel = Double.NaN;
        private double cohesion = Double.NaN; //[kN/m2]
        private double frictionAngle = Double.NaN;
        private double ratioCuPc = Double.NaN; //Su/PrimeYield (cu/pc)
        private double rratio = Double.NaN;
        private double rheologicalCoefficient = Double.NaN;
        private double strengthIncreaseExponent = Double.NaN;
        private BondStressCurve bondStressCurve = new BondStressCurve();
        private SuTableCurve suTableCurve = new SuTableCurve();
        /// <summary>
        /// Starts at 1 rather than NaN, unlike the other numeric parameters.
        /// </summary>
        private double suMultiplier = 1.0;

        [Unit(UnitType.UnitWeight)]
        [Validate]
        public double BelowPhreaticLevel
        {
            get { return belowPhreaticLevel; }
            set { belowPhreaticLevel = value; }
        }

        [Unit(UnitType.UnitWeight)]
        public double AbovePhreaticLevel
        {
            get { return abovePhreaticLevel; }
            set { abovePhreaticLevel = value; }
        }

        [Unit(UnitType.Pressure)]
        [Validate]
        public double Cohesion
        {
            get { return cohesion; }
            set { cohesion = value; }
        }

        [Unit(UnitType.FrictionAngle)]
        public double FrictionAngle
        {
            get { return frictionAngle; }
            set { frictionAngle = value;}
        }

        [Unit(UnitType.General)]
        public double RatioCuPc
        {
            get { return ratioCuPc; }
            set { ratioCuPc = value; }
        }

        public double Dilatancy
        {
            get { return dilatancy; }
            set { dilatancy = value; }
        }

        [Unit(UnitType.General)]
        public double StrengthIncreaseExponent
        {
            get { return strengthIncreaseExponent; }
            set { strengthIncreaseExponent = value; }
        }

        /// <summary>
        /// Copies every field of aSoil, including the name, the soil type and its use flag. The two
        /// curves are assigned as aSoil returns them, not rebuilt.
        /// </summary>
        public void Assign(Soil aSoil)
        {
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
            suTableCurve = aSoil.SuTableCurve;
            bondStressCurve = aSoil.BondStressCurve;
            rheologicalCoefficient = aSoil.rheologicalCoefficient;
            rratio = aSoil.RRatio;
            soilType = aSoil.SoilType;
            useSoilType = aSoil.UseSoilType;
            suMultiplier = aSoil.SuMultiplier;
        }

        /// <summary>
        /// Above the phreatic level: it uses AbovePhreaticLevel and
        /// ShearStrengthAbovePhreaticLevelModel. All other values match GetWetSoilProperties.
        /// </summary>
        public SoilProperties GetDrySoilProperties()
        {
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
                    SuMultiplier = SuMultiplier
                };
        }

        /// <summary>
        /// Properties for the soil below the phreatic level: it uses the below-level unit weight
        /// and shear strength model.
        /// </summary>
        public object GetWetSoilProperties()
        {
            // The return type is object, so callers cast to SoilProperties to read the values.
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
                    SuMultiplier = SuMultiplier
                };
        }

        #region IName Members

        /// <summary>
        /// Returned by ToString, so text output shows the soil by its name; it starts as an empty
        /// string.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// XmlAttribute makes the serializer write both models as attributes under these names.
        /// </summary>
        [XmlAttribute("ShearStrengthAbovePhreaticLevelModel")]
        public ShearStrengthModel ShearStrengthAbovePhreaticLevelModel
        {
            get { return shearStrengthAbovePhreaticLevelModel; }
            set { shearStrengthAbovePhreaticLevelModel = value; }
        }

        [XmlAttribute("ShearStrengthBelowPhreaticLevelModel")]
        public ShearStrengthModel ShearStrengthBelowPhreaticLevelModel
        {
            get { return shearStrengthBelowPhreaticLevelModel; }
            set { shearStrengthBelowPhreaticLevelModel = value; }
        }

        public SoilType SoilType
        {
            get { return soilType; }
            set { soilType = value; }
        }

        public double RRatio
        {
            get { return rratio; }
            set { rratio = value; }
        }

        public BondStressCurve BondStressCurve
        {
            get { return bondStressCurve; }
            set { bondStressCurve = value; }
        }

        public SuTableCurve SuTableCurve
        {
            get { return suTableCurve; }
            set { suTableCurve = value; }
        }

        public double SuMultiplier
        {
            get { return suMultiplier; }
            set { suMultiplier = value; }
        }

        public double RheologicalCoefficient
        {
            get { return rheologicalCoefficient; }
            set { rheologicalCoefficient = value; }
        }

        /// <summary>
        /// Only stored and copied here; nothing in this class reads it.
        /// </summary>
        public bool UseSoilType
        {
            get { return useSoilType; }
            set { useSoilType = value; }
        }
    }
}
