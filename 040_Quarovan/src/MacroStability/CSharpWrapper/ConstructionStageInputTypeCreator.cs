/*
 * Builds the kernel's XML input for each construction stage, keeping the input order. Each part of
 * a stage goes to its own creator, and every creator that writes object ids receives the same
 * registry. Because of this, an id written in one stage, such as a soil in the profile, matches
 * the same object referenced in another stage or in consolidation values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class ConstructionStageInputTypeCreator
    {
        public static ConstructionStageInputType[] Create(IEnumerable<ConstructionStage> constructionStages, ObjectRegistry registry)
        {
            // A null registry throws before the stages are checked, so it is required even when
            // the stage list is null.
            if (registry == null)
            {
                throw new ArgumentNullException(nameof(registry));
            }

            // A null stage list gives null, not an empty array.
            if (constructionStages == null)
            {
                return null;
            }

            // The element at position i in the result comes from stage i in the input. The stage
            // list is read once and turned into an array immediately, so later changes to the
            // input collection do not affect the result.
            return constructionStages.Select(cs => new ConstructionStageInputType
            {
                ConsolidationValues = ConsolidationValueCreator.Create(cs.ConsolidationValues, registry),
                Earthquake = EarthquakeCreator.Create(cs.Earthquake, registry),
                ForbiddenLines = ForbiddenLineCreator.Create(cs.ForbiddenLines),
                Geotextiles = GeotextileCreator.Create(cs.Geotextiles),
                LineLoads = LineLoadCreator.Create(cs.LineLoads),
                MultiplicationFactorsCPhiForUplift = MultiplicationFactorsCPhiForUpliftCreator.Create(cs.MultiplicationFactorsCPhiForUplift),
                Nails = NailCreator.Create(cs.Nails),
                PreconsolidationStresses = PreconsolidationStressCreator.Create(cs.PreconsolidationStresses),
                SoilProfile = SoilProfileTypeCreator.Create(cs.SoilProfile, registry),
                TreesOnSlope = TreeOnSlopeCreator.Create(cs.TreesOnSlope),
                UniformLoads = UniformLoadCreator.Create(cs.UniformLoads, registry),
                WaterDefinition = WaterDefinitionTypeCreator.Create(cs.WaterDefinition),
                WaterMesh = WaterMeshTypeCreator.Create(cs.WaterMesh, registry),
                Waternet = WaternetTypeCreator.Create(cs.Waternet, registry),
                YieldStressField = YieldStressFieldCreator.Create(cs.YieldStressField, registry),
                FixedSoilStresses = FixedSoilStressCreator.Create(cs.FixedSoilStresses, registry)
            }).ToArray();
        }
    }
}
