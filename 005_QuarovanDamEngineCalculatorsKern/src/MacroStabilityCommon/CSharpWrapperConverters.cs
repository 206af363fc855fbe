/*
 * Copies Bishop and Uplift-Van grid settings between the engine's own grid classes and the
 * Quarovan.MacroStability.CSharpWrapper types, in both directions. Each converter returns null for
 * null input and otherwise maps field by field, turning the engine's ...Count properties into the
 * wrapper's ...Number ones and back. Going to the wrapper, the explicit level list is the only
 * tangent line data passed on. Coming back, the tangent line top, bottom and count are rebuilt
 * from that list.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    public static class CSharpWrapperConverters
    {
        /// <summary>
        /// Maps one engine grid onto the wrapper's single CalculationGrid plus its tangent line
        /// list. IsSearchAreaAutomatic, TangentLineZTop, TangentLineZBottom and TangentLineCount
        /// are not passed.
        /// </summary>
        public static BishopCalculationCircle CreateWrapperBishopCalculationCircle(BishopCalculationGrid inputBishopCalculationGrid)
        {
            if (inputBishopCalculationGrid == null)
            {
                return null;
            }

            var result = new BishopCalculationCircle();
            result.Grid = new CalculationGrid();
            result.TangentLines = new List<double>();

            result.Grid.GridXLeft = inputBishopCalculationGrid.GridXLeft;
            result.Grid.GridXRight = inputBishopCalculationGrid.GridXRight;
            result.Grid.GridXNumber = inputBishopCalculationGrid.GridXCount;
            result.Grid.GridZTop = inputBishopCalculationGrid.GridZTop;
            result.Grid.GridZBottom = inputBishopCalculationGrid.GridZBottom;
            result.Grid.GridZNumber = inputBishopCalculationGrid.GridZCount;

            // The order of the levels is kept, and that order matters: the reverse converters read
            // the first entry as the top and the last entry as the bottom.
            result.TangentLines = inputBishopCalculationGrid.TangentLineLevels;

            return result;
        }

        /// <summary>
        /// The wrapper type is written with global:: because inside this namespace the plain name
        /// UpliftVanCalculationGrid resolves to the engine class.
        /// </summary>
        public static global::Quarovan.MacroStability.CSharpWrapper.UpliftVanCalculationGrid CreateWrapperUpliftVanCalculationGrid(
            MacroStabilityCommon.UpliftVanCalculationGrid inputUpliftVanCalculationGrid)
        {
            if (inputUpliftVanCalculationGrid == null)
            {
                return null;
            }

            var result = new global::Quarovan.MacroStability.CSharpWrapper.UpliftVanCalculationGrid();
            result.LeftGrid = new CalculationGrid();
            result.RightGrid = new CalculationGrid();
            result.TangentLines = new List<double>();

            result.LeftGrid.GridXLeft = inputUpliftVanCalculationGrid.LeftGridXLeft;
            result.LeftGrid.GridXRight = inputUpliftVanCalculationGrid.LeftGridXRight;
            result.LeftGrid.GridXNumber = inputUpliftVanCalculationGrid.LeftGridXCount;
            result.LeftGrid.GridZTop = inputUpliftVanCalculationGrid.LeftGridZTop;
            result.LeftGrid.GridZBottom = inputUpliftVanCalculationGrid.LeftGridZBottom;
            result.LeftGrid.GridZNumber = inputUpliftVanCalculationGrid.LeftGridZCount;

            result.RightGrid.GridXLeft = inputUpliftVanCalculationGrid.RightGridXLeft;
            result.RightGrid.GridXRight = inputUpliftVanCalculationGrid.RightGridXRight;
            result.RightGrid.GridXNumber = inputUpliftVanCalculationGrid.RightGridXCount;
            result.RightGrid.GridZTop = inputUpliftVanCalculationGrid.RightGridZTop;
            result.RightGrid.GridZBottom = inputUpliftVanCalculationGrid.RightGridZBottom;
            result.RightGrid.GridZNumber = inputUpliftVanCalculationGrid.RightGridZCount;

            // After UpliftVanGridCreator.DetermineTangentLinesSpecified has run, this list goes
            // from the highest level to the lowest.
            result.TangentLines = inputUpliftVanCalculationGrid.TangentLineLevels;

            return result;
        }

        /// <summary>
        /// Grid and TangentLines must be set and TangentLines must hold at least one level, because
        /// First() and Last() throw on an empty sequence. IsSearchAreaAutomatic is not read back
        /// and stays false.
        /// </summary>
        public static BishopCalculationGrid CreateEngineBishopCalculationGrid(BishopCalculationCircle inputBishopCalculationCircle)
        {
            if (inputBishopCalculationCircle == null)
            {
                return null;
            }

            // Top and bottom come from the list positions, not from the values. For example,
            // levels [1, -1, -3] give TangentLineZTop 1, TangentLineZBottom -3 and
            // TangentLineCount 3. ToList() copies the levels, so later changes to the wrapper list
            // do not reach this grid.
            var result = new BishopCalculationGrid
            {
                GridXLeft = inputBishopCalculationCircle.Grid.GridXLeft,
                GridXRight = inputBishopCalculationCircle.Grid.GridXRight,
                GridXCount = inputBishopCalculationCircle.Grid.GridXNumber,
                GridZTop = inputBishopCalculationCircle.Grid.GridZTop,
                GridZBottom = inputBishopCalculationCircle.Grid.GridZBottom,
                GridZCount = inputBishopCalculationCircle.Grid.GridZNumber,

                TangentLineZTop = inputBishopCalculationCircle.TangentLines.First(),
                TangentLineZBottom = inputBishopCalculationCircle.TangentLines.Last(),
                TangentLineCount = inputBishopCalculationCircle.TangentLines.Count,

                TangentLineLevels = inputBishopCalculationCircle.TangentLines.ToList()
            };

            return result;
        }

        /// <summary>
        /// Needs the same preconditions as the Bishop version, plus both LeftGrid and RightGrid
        /// set. IsGridsAutomatic and TangentLinesCreationMethod are not filled in here.
        /// </summary>
        public static UpliftVanCalculationGrid CreateEngineUpliftVanCalculationGrid(
            global::Quarovan.MacroStability.CSharpWrapper.UpliftVanCalculationGrid inputUpliftVanCalculationGrid)
        {
            if (inputUpliftVanCalculationGrid == null)
            {
                return null;
            }

            // Here the unqualified name is the engine class, since this namespace's own type takes
            // precedence over the using directive.
            var result = new UpliftVanCalculationGrid
            {
                LeftGridXLeft = inputUpliftVanCalculationGrid.LeftGrid.GridXLeft,
                LeftGridXRight = inputUpliftVanCalculationGrid.LeftGrid.GridXRight,
                LeftGridXCount = inputUpliftVanCalculationGrid.LeftGrid.GridXNumber,
                LeftGridZTop = inputUpliftVanCalculationGrid.LeftGrid.GridZTop,
                LeftGridZBottom = inputUpliftVanCalculationGrid.LeftGrid.GridZBottom,
                LeftGridZCount = inputUpliftVanCalculationGrid.LeftGrid.GridZNumber,

                RightGridXLeft = inputUpliftVanCalculationGrid.RightGrid.GridXLeft,
                RightGridXRight = inputUpliftVanCalculationGrid.RightGrid.GridXRight,
                RightGridXCount = inputUpliftVanCalculationGrid.RightGrid.GridXNumber,
                RightGridZTop = inputUpliftVanCalculationGrid.RightGrid.GridZTop,
                RightGridZBottom = inputUpliftVanCalculationGrid.RightGrid.GridZBottom,
                RightGridZCount = inputUpliftVanCalculationGrid.RightGrid.GridZNumber,

                TangentLineZTop = inputUpliftVanCalculationGrid.TangentLines.First(),
                TangentLineZBottom = inputUpliftVanCalculationGrid.TangentLines.Last(),
                TangentLineCount = inputUpliftVanCalculationGrid.TangentLines.Count,

                TangentLineLevels = inputUpliftVanCalculationGrid.TangentLines.ToList()
            };

            return result;
        }
    }
}
