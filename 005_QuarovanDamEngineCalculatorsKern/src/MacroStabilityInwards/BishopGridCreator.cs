using System;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards
{
    /// <summary>
    /// The Bishop search area of the inner slope. The centres lie over the inner slope, from the
    /// inner crest point to the inner dike toe, from 1 m above the crest up by the height of the
    /// slope (at least 1 m), 5 x 5; the tangent lines run from 0.5 m below the inner dike toe down
    /// to the top of the aquifer in the soil column under the grid (or to 1 m above its bottom),
    /// 5 levels.
    /// </summary>
    public class BishopGridCreator
    {
        private const int GridCount = 5;

        /// <summary>
        /// The grid of centres; the grid position of the external stability program does not apply
        /// (the kernel's grid lies over the inner slope).
        /// </summary>
        public static BishopCalculationGrid DetermineGridsFromSettings(MStabGridPosition gridPosition, SlipCircleDefinition slipCircleDefinition, SurfaceLine2 surfaceLine)
        {
            var crest = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeTopAtPolder);
            var toe = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtPolder);
            var height = Math.Max(crest.Z - toe.Z, 1.0);
            return new BishopCalculationGrid
            {
                IsSearchAreaAutomatic = false,
                GridXLeft = crest.X,
                GridXRight = toe.X,
                GridXCount = GridCount,
                GridZBottom = crest.Z + 1.0,
                GridZTop = crest.Z + 1.0 + height,
                GridZCount = GridCount,
                TangentLineZTop = toe.Z - 0.5
            };
        }

        /// <summary>
        /// The tangent lines, from the grid's TangentLineZTop down to the top of the upper aquifer
        /// of the soil column (else 1 m above its bottom), top first.
        /// </summary>
        public static void DetermineTangentLines(BishopCalculationGrid bishopCalculationGrid, SlipCircleDefinition slipCircleDefinition, SoilProfile1D soilProfile1D)
        {
            var aquifer = soilProfile1D.GetUpperAquiferLayers();
            var tangentTop = bishopCalculationGrid.TangentLineZTop;
            var tangentBottom = Math.Min(aquifer.Count > 0 ? aquifer[0].TopLevel : soilProfile1D.BottomLevel + 1.0, tangentTop);
            bishopCalculationGrid.TangentLineZBottom = tangentBottom;
            bishopCalculationGrid.TangentLineCount = GridCount;
            bishopCalculationGrid.TangentLineLevels.Clear();
            for (var i = 0; i < GridCount; i++)
            {
                bishopCalculationGrid.TangentLineLevels.Add(tangentTop - i * (tangentTop - tangentBottom) / (GridCount - 1));
            }
        }
    }
}
