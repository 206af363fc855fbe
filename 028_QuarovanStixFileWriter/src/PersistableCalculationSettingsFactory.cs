/*
 * Builds the calculation settings section of a .stix file as a one-element sequence for one of
 * Bishop, Uplift Van or Spencer. Each public overload passes the private Create a callback that
 * fills only its own analysis block, while Create draws the id, sets the analysis type and copies
 * the slip plane constraints. CreateGrid and CreatePoint turn null into null, so missing search
 * input or results leave the matching persisted fields null.
 */
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using SpencerSlipPlanes = Quarovan.MacroStability.CSharpWrapper.Input.SpencerSlipPlanes;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Creates the one set of calculation settings for the model option of the input: its search
    /// grid(s) and tangent lines, the calculated circle(s) when known (null otherwise) and the slip
    /// plane constraints.
    /// </summary>
    internal class PersistableCalculationSettingsFactory
    {
        /// <summary>
        /// The circle comes from the result curve, while the grid and tangent lines come from the
        /// search input, and each may be absent on its own: input with a grid but no result gives a
        /// grid and a null Circle.
        /// </summary>
        public IEnumerable<PersistableCalculationSettings> Create(BishopCalculationCircle bishopCalculationCircle, IdFactory idFactory,
            SlidingCircleMinimumSafetyCurve slidingCircleMinimumSafetyCurve, SlipPlaneConstraints slipPlaneConstraints)
        {
            return Create(idFactory, PersistableAnalysisType.Bishop, slipPlaneConstraints, settings => settings.Bishop = new PersistableBishopSettings
            {
                Circle = slidingCircleMinimumSafetyCurve == null ? null : new PersistableCircle
                {
                    Center = CreatePoint(slidingCircleMinimumSafetyCurve.Center),
                    Radius = slidingCircleMinimumSafetyCurve.Radius
                },
                Grid = CreateGrid(bishopCalculationCircle?.Grid),
                TangentLines = bishopCalculationCircle?.TangentLines?.ToList()
            });
        }

        public IEnumerable<PersistableCalculationSettings> Create(UpliftVanCalculationGrid upliftVanCalculationGrid, IdFactory idFactory,
            DualSlidingCircleMinimumSafetyCurve dualSlidingCircleMinimumSafetyCurve, SlipPlaneConstraints slipPlaneConstraints)
        {
            // The left and right grids are converted separately, so one may be null while the
            // other is set; the slip plane stays null until a dual circle result exists.
            return Create(idFactory, PersistableAnalysisType.UpliftVan, slipPlaneConstraints, settings => settings.UpliftVan = new PersistableUpliftVanSettings
            {
                SlipPlane = dualSlidingCircleMinimumSafetyCurve == null ? null : new PersistableTwoCirclesOnTangentLine
                {
                    FirstCircleCenter = CreatePoint(dualSlidingCircleMinimumSafetyCurve.ActiveCircleCenter),
                    FirstCircleRadius = dualSlidingCircleMinimumSafetyCurve.ActiveCircleRadius,
                    SecondCircleCenter = CreatePoint(dualSlidingCircleMinimumSafetyCurve.PassiveCircleCenter)
                },
                LeftGrid = CreateGrid(upliftVanCalculationGrid?.LeftGrid),
                RightGrid = CreateGrid(upliftVanCalculationGrid?.RightGrid),
                TangentLines = upliftVanCalculationGrid?.TangentLines?.ToList()
            });
        }

        public IEnumerable<PersistableCalculationSettings> Create(SearchAlgorithm searchAlgorithm, SpencerSlipPlanes spencerSlipPlanes, IdFactory idFactory)
        {
            // Spencer passes null constraints, so SlipPlaneConstraints stays null; the algorithm
            // is stored by its enum member name, and slip plane points keep their input order.
            return Create(idFactory, PersistableAnalysisType.Spencer, null, settings => settings.Spencer = new PersistableSpencerSettings
            {
                SearchAlgorithm = searchAlgorithm.ToString(),
                UpperSlipPlane = spencerSlipPlanes?.UpperSlipPlane?.Select(CreatePoint).ToList(),
                LowerSlipPlane = spencerSlipPlanes?.LowerSlipPlane?.Select(CreatePoint).ToList()
            });
        }

        private static IEnumerable<PersistableCalculationSettings> Create(IdFactory idFactory, PersistableAnalysisType analysisType,
            SlipPlaneConstraints slipPlaneConstraints, System.Action<PersistableCalculationSettings> fillAnalysis)
        {
            // Everything but the analysis block is set before fillAnalysis runs, so the callback
            // sees the id and type already in place.
            var settings = new PersistableCalculationSettings
            {
                Id = idFactory.Create(),
                AnalysisType = analysisType,
                SlipPlaneConstraints = slipPlaneConstraints == null ? null : new PersistableSlipPlaneConstraints
                {
                    XEntryMin = slipPlaneConstraints.XEntryMin,
                    XEntryMax = slipPlaneConstraints.XEntryMax,
                    XExitMin = slipPlaneConstraints.XExitMin,
                    XExitMax = slipPlaneConstraints.XExitMax,
                    MinimumSlipPlaneDepth = slipPlaneConstraints.SlipPlaneMinDepth,
                    MinimumSlipPlaneLength = slipPlaneConstraints.SlipPlaneMinLength
                }
            };
            fillAnalysis(settings);
            return new[] { settings };
        }

        /// <summary>
        /// A null grid, such as a missing Uplift Van right grid, gives a null search grid.
        /// </summary>
        private static PersistableSearchGrid CreateGrid(CalculationGrid grid)
        {
            return grid == null ? null : new PersistableSearchGrid
            {
                XLeft = grid.GridXLeft,
                XRight = grid.GridXRight,
                NumberOfPointsInX = grid.GridXNumber,
                ZTop = grid.GridZTop,
                ZBottom = grid.GridZBottom,
                NumberOfPointsInZ = grid.GridZNumber
            };
        }

        private static PersistablePoint CreatePoint(Point2D point)
        {
            // For example, a point at X 5, Z -2 is persisted as (5, -2).
            return point == null ? null : new PersistablePoint(point.X, point.Z);
        }
    }
}
