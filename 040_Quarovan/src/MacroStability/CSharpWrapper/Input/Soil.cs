using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes the parameters of a soil.
    /// </summary>
    public class Soil
    {
        /// <summary>
        /// Gets or sets the name of the soil.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the volumetric weight of the soil above the phreatic line.
        /// </summary>
        public double AbovePhreaticLevel { get; set; }

        /// <summary>
        /// Gets or sets the volumetric weight of the soil below the phreatic line.
        /// </summary>
        public double BelowPhreaticLevel { get; set; }

        /// <summary>
        /// Gets or sets the dilatancy of the soil. The dilatancy angle is in degrees.
        /// </summary>
        public double Dilatancy { get; set; }

        /// <summary>
        /// Gets or sets the Cohesion of the soil. The cohesion is in kN/m2.
        /// </summary>
        public double Cohesion { get; set; }

        /// <summary>
        /// Gets or sets the friction angle of the soil. The friction angle is in degrees.
        /// </summary>
        public double FrictionAngle { get; set; }

        /// <summary>
        /// Gets or sets the shear strength ratio Cu/Pc of the soil.
        /// </summary>
        public double RatioCuPc { get; set; }

        /// <summary>
        /// Gets or sets the increase of stress exponent of the soil.
        /// </summary>
        public double StrengthIncreaseExponent { get; set; }

        /// <summary>
        /// Gets or sets the shear strength model above the phreatic level.
        /// </summary>
        public ShearStrengthModelType ShearStrengthAbovePhreaticLevelModel { get; set; }

        /// <summary>
        /// Gets or sets the shear strength model below the phreatic level.
        /// </summary>
        public ShearStrengthModelType ShearStrengthBelowPhreaticLevelModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the soil classifications of the Schuring M model should be used.
        /// </summary>
        public bool UseSoilClassification { get; set; }

        /// <summary>
        /// Gets or sets the name of the soil classification.
        /// </summary>
        public SoilClassification SoilClassification { get; set; }

        /// <summary>
        /// Gets the bond stress curve. All stresses are in kN/m2.
        /// </summary>
        public ICollection<SoilBondStress> BondStressCurve { get; set; } = new List<SoilBondStress>();

        /// <summary>
        /// Gets the Su table. The effective stress is in kN/m2, Su is the increase of the c-phi strength.
        /// </summary>
        public ICollection<SuTablePoint> SuTable { get; set; } = new List<SuTablePoint>();

        /// <summary>
        /// Gets the Sigma/Tau table.
        /// </summary>
        public ICollection<SigmaTauTablePoint> SigmaTauTable { get; set; } = new List<SigmaTauTablePoint>();

        /// <summary>
        /// Gets or sets the rheological coefficient 'W', describing the behaviour of under consolidated soft soils near the failure plane.
        /// </summary> 
        public double RheologicalCoefficient { get; set; }

        /// <summary>
        /// Gets the or sets ratio 'R', representing the ratio of stress increase after a failure.
        /// </summary> 
        public double RRatio { get; set; }
    }
}
