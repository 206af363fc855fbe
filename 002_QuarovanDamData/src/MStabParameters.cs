namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How the stability project's geometry is built: from a 1D profile or a 2D geometry file, the
    /// materials of the dike and shoulder, and whether the dike is calculated dry.
    /// </summary>
    public class MStabGeometryCreationOptions
    {
        public SoilGeometryType SoilGeometryType { get; set; }
        public string SoilGeometry2DFilename { get; set; }
        public double XOffsetSoilGeometry2DOrigin { get; set; }
        public string MaterialForDike { get; set; }
        public string MaterialForShoulder { get; set; }
        public bool IsDrySituation { get; set; }

        public MStabGeometryCreationOptions Clone()
        {
            return (MStabGeometryCreationOptions)MemberwiseClone();
        }
    }

    /// <summary>
    /// The calculation options of a stability project: which zones are evaluated.
    /// </summary>
    public class MStabCalculationOptions
    {
        public MStabZonesType ZonesType { get; set; }

        public MStabCalculationOptions Clone()
        {
            return (MStabCalculationOptions)MemberwiseClone();
        }
    }

    /// <summary>
    /// The parameters of a stability (MStab) calculation.
    /// </summary>
    public class MStabParameters
    {
        public MStabModelType Model { get; set; } = MStabModelType.Bishop;
        public MStabShearStrength ShearStrength { get; set; }
        public MStabSearchMethod SearchMethod { get; set; } = MStabSearchMethod.Grid;
        public bool IsProbabilistic { get; set; }
        public bool IsCalculateAllStabilityProjectsAtOnce { get; set; } = true;
        public bool IsOverrulePLLineCreationMethod { get; set; }
        public PLLineCreationMethod PLLineCreationMethod { get; set; }
        public string SoilDatabaseName { get; set; }
        public string ProjectFileName { get; set; }
        public MStabGeometryCreationOptions GeometryCreationOptions { get; set; } = new MStabGeometryCreationOptions();
        public MStabCalculationOptions CalculationOptions { get; set; } = new MStabCalculationOptions();

        /// <summary>The zones type of the calculation options.</summary>
        public MStabZonesType ZonesType
        {
            get => CalculationOptions.ZonesType;
            set => CalculationOptions.ZonesType = value;
        }

        /// <summary>A copy that shares no options object with this one.</summary>
        public MStabParameters Clone()
        {
            var clone = (MStabParameters)MemberwiseClone();
            clone.GeometryCreationOptions = GeometryCreationOptions.Clone();
            clone.CalculationOptions = CalculationOptions.Clone();
            return clone;
        }
    }
}
