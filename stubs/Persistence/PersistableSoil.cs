// Stand-in for the stability persistence library: the soils of a .stix file, with the members
// 028 (StixFileWriter) fills.
using System.Collections.Generic;

namespace Components.Persistence.Stability.Version2.Data
{
    public class PersistableSoilCollection
    {
        public IEnumerable<PersistableSoil> Soils { get; set; }
    }

    public class PersistableSoil
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsProbabilistic { get; set; }
        public double VolumetricWeightAbovePhreaticLevel { get; set; }
        public double VolumetricWeightBelowPhreaticLevel { get; set; }
        public PersistableShearStrengthModelType ShearStrengthModelTypeAbovePhreaticLevel { get; set; }
        public PersistableShearStrengthModelType ShearStrengthModelTypeBelowPhreaticLevel { get; set; }
        public PersistableMohrCoulombClassicShearStrengthModel MohrCoulombClassicShearStrengthModel { get; set; }
        public PersistableMohrCoulombAdvancedShearStrengthModel MohrCoulombAdvancedShearStrengthModel { get; set; }
        public PersistableSuShearStrengthModel SuShearStrengthModel { get; set; }
        public PersistableSigmaTauTable SigmaTauTable { get; set; }
        public PersistableSuTable SuTable { get; set; }
    }

    public enum PersistableShearStrengthModelType
    {
        None,
        MohrCoulombClassic,
        MohrCoulombAdvanced,
        Su,
        SigmaTauTable,
        SuTable
    }

    public class PersistableMohrCoulombClassicShearStrengthModel
    {
        public double Cohesion { get; set; }
        public double FrictionAngle { get; set; }
    }

    public class PersistableMohrCoulombAdvancedShearStrengthModel
    {
        public double Cohesion { get; set; }
        public double FrictionAngle { get; set; }
        public double Dilatancy { get; set; }
        public bool CohesionAndFrictionAngleCorrelated { get; set; }
    }

    public class PersistableSuShearStrengthModel
    {
        public double ShearStrengthRatio { get; set; }
        public double StrengthIncreaseExponent { get; set; }
        public bool ShearStrengthRatioAndShearStrengthExponentCorrelated { get; set; }
    }

    public class PersistableSigmaTauTable
    {
        public IEnumerable<PersistableSigmaTauTablePoint> SigmaTauTablePoints { get; set; }
    }

    public class PersistableSigmaTauTablePoint
    {
        public double EffectiveStress { get; set; }
        public double ShearStrength { get; set; }
    }

    public class PersistableSuTable
    {
        public IEnumerable<PersistableSuTablePoint> SuTablePoints { get; set; }
    }

    public class PersistableSuTablePoint
    {
        public double EffectiveStress { get; set; }
        public double Su { get; set; }
    }
}
