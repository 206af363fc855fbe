/*
 * Gathers the inputs of one stress calculation: loads, trees, earthquake, water, consolidation and
 * yield data, stress points and the soil profile. The lists are get-only and created empty, so
 * callers add to them rather than replace them. WaterMeshModel and WaterDefinition start null; the
 * other objects start as fresh instances.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.WaterMesh;

namespace Quarovan.SoilStress.Data
{
    public class StressModel
    {
        public List<LineLoad> LineLoads { get; } = new List<LineLoad>();

        public List<UniformLoad> UniformLoads { get; } = new List<UniformLoad>();

        public List<TreeOnSlope> TreeOnSlopes { get; } = new List<TreeOnSlope>();

        public Earthquake Earthquake { get; set; } = new Earthquake();
       
        public WaterMeshModel WaterMeshModel { get; set; }

        public DegreeOfConsolidationMatrix ConsolidationMatrix { get; set; } = new DegreeOfConsolidationMatrix();

        public YieldStressField YieldStressField { get; set; } = new YieldStressField();

        public List<MultiplicationFactorOnCPhiForUplift> UpliftFactors { get; } = new List<MultiplicationFactorOnCPhiForUplift>();

        public List<PreConsolidationStress> StressPoints { get; } = new List<PreConsolidationStress>();

        public List<FixedSoilStress> SoilStresses { get; } = new List<FixedSoilStress>();

        public SoilProfile2D SoilProfile { get; set; } = new SoilProfile2D();

        public Waternet Waternet { get; set; } = new Waternet();

        public WaterDefinitionOptions WaterDefinition { get; set; }
    }
}
