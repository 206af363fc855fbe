using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.MStab;
using Quarovan.Stability;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Makes a stability project in .NET (instead of by the stability library from the input document):
    /// the 2D soil profile of the 1D profile under the scenario's surface line (the dike material
    /// filling the dike body), its soils, the traffic load as a uniform load between the traffic load
    /// points, and an 11 by 11 slip circle grid. It holds no water pressures: the river level is that
    /// of the classic project it is compared with.
    /// </summary>
    public class StabilityProjectObjectCreator
    {
        public const int SlipCircleGridPointCount = 11;

        public MStabProject CreateMacroStabilityProject(Scenario scenario, SoilProfile1D soilProfile,
            FailureMechanismeParamatersMStab failureMechanismeParamatersMStab, double? riverLevel,
            StabilityProjectParameterValues stabilityProjectParameterValues)
        {
            var surfaceLine = scenario.GetMostRecentSurfaceLine(soilProfile, null);
            var location = scenario.Location;
            var dikeMaterial = location.GetDikeEmbankmentSoil() ??
                               soilProfile.Layers.Select(l => l.Soil).FirstOrDefault(s => s.Name == failureMechanismeParamatersMStab.MStabParameters.GeometryCreationOptions.MaterialForDike);
            var surfaceProfile = new SoilSurfaceProfile
            {
                Name = soilProfile.Name,
                DikeEmbankmentMaterial = dikeMaterial,
                SoilProfile = soilProfile,
                SurfaceLine2 = surfaceLine
            };

            var model = new StabilityModel
            {
                SurfaceLine2 = surfaceLine,
                SoilProfile = surfaceProfile.ConvertToSoilProfile2D()
            };
            foreach (var soil in model.SoilProfile.Surfaces.Select(s => s.Soil).Where(s => s != null).Distinct())
            {
                model.Soils.Add(soil);
            }

            var loadStart = surfaceLine.CharacteristicPoints.FirstOrDefault(p => p.CharacteristicPointType == CharacteristicPointType.TrafficLoadOutside);
            var loadEnd = surfaceLine.CharacteristicPoints.FirstOrDefault(p => p.CharacteristicPointType == CharacteristicPointType.TrafficLoadInside);
            if (stabilityProjectParameterValues.TrafficLoad > 0 && loadStart != null && loadEnd != null)
            {
                model.UniformLoads.Add(new UniformLoad
                {
                    XStart = loadStart.X,
                    XEnd = loadEnd.X,
                    Magnitude = stabilityProjectParameterValues.TrafficLoad
                });
            }

            model.SlipCircle.SlipCircleGrid.GridXNumber = SlipCircleGridPointCount;
            model.SlipCircle.SlipCircleGrid.GridZNumber = SlipCircleGridPointCount;
            return new MStabProject { Stability = model };
        }
    }
}
