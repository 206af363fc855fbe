using System.IO;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability calculation of a location of a regional dike, for one choice of load
    /// situation, dry sensitivity and hydraulic shortcut.
    /// </summary>
    public class StabilityCalculation
    {
        /// <summary>
        /// The specification of an inside stability calculation with the given model, on the soil
        /// geometry of the location. The MStab parameters are a copy of the given ones (which stay
        /// as they are) with the model, soil database, project file name and the geometry options
        /// of this location and soil geometry. Only normal traffic (a dry period) on a dry
        /// sensitive dike is calculated dry. The hydraulic shortcut changes the PL-lines (the
        /// head in the aquifer), not the specification.
        /// </summary>
        public DamFailureMechanismeCalculationSpecification GetSpecification(string dikeName, string databaseName, Location location,
            SoilGeometry soilGeometry, MStabModelType model, LoadSituation loadSituation, DikeDrySensitivity dikeDrySensitivity,
            HydraulicShortcutType hydraulicShortcutType, MStabParameters mStabParameters)
        {
            MStabParameters parameters = mStabParameters.Clone();
            parameters.Model = model;
            parameters.SoilDatabaseName = databaseName;
            parameters.ProjectFileName = DamHelperFunctions.GetProjectFileName(dikeName, location, null, model, "", null);

            MStabGeometryCreationOptions options = parameters.GeometryCreationOptions;
            options.SoilGeometryType = soilGeometry.SoilGeometryType;
            options.SoilGeometry2DFilename = null;
            if (options.SoilGeometryType == SoilGeometryType.SoilGeometry2D)
            {
                options.SoilGeometry2DFilename = Path.GetFullPath(Path.Combine(DamProject.ProjectMap,
                    Path.Combine(location.MapForSoilGeometries2D ?? "", soilGeometry.SoilGeometry2DName)));
            }
            options.MaterialForDike = location.DikeEmbankmentMaterial;
            options.MaterialForShoulder = location.ShoulderEmbankmentMaterial;
            // The offset is negated so that the 2D geometry origin moves onto the local
            // surface-line origin.
            options.XOffsetSoilGeometry2DOrigin = -location.XSoilGeometry2DOrigin;
            options.IsDrySituation = loadSituation == LoadSituation.NormalTrafic && dikeDrySensitivity == DikeDrySensitivity.DrySensitive;

            return new DamFailureMechanismeCalculationSpecification
            {
                FailureMechanismSystemType = FailureMechanismSystemType.StabilityInside,
                StabilityModelType = model,
                FailureMechanismeParamatersMStab = new FailureMechanismeParamatersMStab
                {
                    MStabParameters = parameters,
                    Location = location,
                    SurfaceLine = location.LocalXZSurfaceLine2,
                    SoilProfile = soilGeometry.SoilProfile
                }
            };
        }
    }
}
