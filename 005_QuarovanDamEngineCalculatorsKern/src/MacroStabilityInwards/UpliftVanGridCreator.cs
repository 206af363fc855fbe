/*
 * Places the Uplift-Van search grids and tangent lines. DetermineGridsFromSettings sets the left
 * and right grid bounds from characteristic points of the surface line, together with the spacing
 * and counts in the SlipCircleDefinition; when grid size is automatic, it leaves everything at
 * zero. DetermineTangentLines then adds levels to that same grid object from the 1D soil profile's
 * layers, and does so only when specified tangent lines are requested.
 */
using System;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards
{
    public class UpliftVanGridCreator
    {
        /// <summary>
        /// Based on the settings in the input slipCircle object, and given a surface line, determine the grid boundaries for the UpliftVan
        /// calculation. Bishop is not included.
        /// </summary>
        /// <param name="slipCircleDefinition">Holds the settings to determine the grid placement.</param>
        /// <param name="surfaceLine">Holds the surface line to determine the grid placement.</param>
        /// <returns></returns>
        public static UpliftVanCalculationGrid DetermineGridsFromSettings(SlipCircleDefinition slipCircleDefinition, SurfaceLine2 surfaceLine)
        {
            // Every bound and count starts at zero. That is what an automatic grid returns, and
            // what both sides keep when no surface line is given.
            var upliftVanGrids = new UpliftVanCalculationGrid
            {
                IsGridsAutomatic = slipCircleDefinition.UpliftVanGridSizeDetermination == GridSizeDetermination.Automatic,
                TangentLinesCreationMethod = slipCircleDefinition.UpliftVanTangentLinesDefinition,

                RightGridXLeft = 0,
                RightGridXRight = 0,
                RightGridXCount = 0,
                RightGridZTop = 0,
                RightGridZBottom = 0,
                RightGridZCount = 0,

                LeftGridXLeft = 0,
                LeftGridXRight = 0,
                LeftGridXCount = 0,
                LeftGridZBottom = 0,
                LeftGridZTop = 0,
                LeftGridZCount = 0,

                TangentLineZTop = 0,
                TangentLineZBottom = 0,
                TangentLineCount = 0
            };

            if (slipCircleDefinition.UpliftVanGridSizeDetermination == GridSizeDetermination.Automatic)
            {
                return upliftVanGrids;
            }

            if (surfaceLine != null)
            {
                var pointOnOutside = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.PointA);
                var pointDaylineRight = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.DikeToeAtRiver);

                // The left grid starts halfway between PointA and DikeToeAtRiver, with its bottom
                // on the surface at that X. For example, X values 0 and 10 give 5.
                double leftGridXCoordinate = 0.5 * (pointOnOutside.X + pointDaylineRight.X);
                double leftGridZCoordinateAtLeftGridX = surfaceLine.Geometry.GetZatX(leftGridXCoordinate);

                // The span is spacing times (count - 1), because the count is the number of
                // points. Spacing 1 with 5 points gives width 4, so the example grid runs from X 5
                // to 9.
                var leftGridWidth = slipCircleDefinition.UpliftVanLeftGridHorizontalPointDistance * (slipCircleDefinition.UpliftVanLeftGridHorizontalPointCount - 1);
                var leftGridHeight = slipCircleDefinition.UpliftVanLeftGridVerticalPointDistance * (slipCircleDefinition.UpliftVanLeftGridVerticalPointCount - 1);

                upliftVanGrids.LeftGridXLeft = leftGridXCoordinate;
                upliftVanGrids.LeftGridXRight = leftGridXCoordinate + leftGridWidth;
                upliftVanGrids.LeftGridXCount = slipCircleDefinition.UpliftVanLeftGridHorizontalPointCount;

                upliftVanGrids.LeftGridZBottom = leftGridZCoordinateAtLeftGridX;
                upliftVanGrids.LeftGridZTop = leftGridZCoordinateAtLeftGridX + leftGridHeight;
                upliftVanGrids.LeftGridZCount = slipCircleDefinition.UpliftVanLeftGridVerticalPointCount;
            }

            if (surfaceLine != null)
            {
                var upliftPointRight = surfaceLine.CharacteristicPoints.GetPoint2D(CharacteristicPointType.RiverUpliftPoint);

                double rightGridWidth = slipCircleDefinition.UpliftVanRightGridHorizontalPointDistance * (slipCircleDefinition.UpliftVanRightGridHorizontalPointCount - 1);
                // The right grid is set to end at XCoordinateLowestUpliftFactorPoint, but it never
                // starts left of RiverUpliftPoint. For example, width 4, lowest-uplift X 30 and
                // uplift point X 28 give a start of max(26, 28) = 28.
                double rightGridXStart = Math.Max(slipCircleDefinition.XCoordinateLowestUpliftFactorPoint - rightGridWidth, upliftPointRight.X);

                upliftVanGrids.RightGridXLeft = rightGridXStart;

                double rightSideDikeXCoordinate = surfaceLine.CharacteristicPoints.Geometry.GetGeometryBounds().Right;

                // Clipping at the geometry's right bound keeps the point count unchanged, so the
                // points move closer together. With start 28, width 4 and bound 31, the grid runs
                // from 28 to 31, with 5 points 0.75 apart.
                upliftVanGrids.RightGridXRight = Math.Min(rightGridXStart + rightGridWidth, rightSideDikeXCoordinate);
                upliftVanGrids.RightGridXCount = slipCircleDefinition.UpliftVanRightGridHorizontalPointCount;

                var rightGridHeight = slipCircleDefinition.UpliftVanRightGridVerticalPointDistance * (slipCircleDefinition.UpliftVanRightGridVerticalPointCount - 1);
                // The right grid's bottom sits 0.2 above the RiverUpliftPoint level.
                const double distancePolderToeDitch = 0.2;

                upliftVanGrids.RightGridZBottom = upliftPointRight.Z + distancePolderToeDitch;
                upliftVanGrids.RightGridZTop = upliftVanGrids.RightGridZBottom + rightGridHeight;
                upliftVanGrids.RightGridZCount = slipCircleDefinition.UpliftVanRightGridVerticalPointCount;
            }

            return upliftVanGrids;
        }

        /// <summary>
        /// Determine tangent lines based on the specified settings of input slipCircleDefinition and based on the given soilProfile1D
        /// Input variable upliftVanCalculationGrid is altered and returned by reference.
        /// </summary>
        public static void DetermineTangentLines(UpliftVanCalculationGrid upliftVanCalculationGrid, SlipCircleDefinition slipCircleDefinition, SoilProfile1D soilProfile1D)
        {
            upliftVanCalculationGrid.TangentLinesCreationMethod = slipCircleDefinition.UpliftVanTangentLinesDefinition;

            if (slipCircleDefinition.UpliftVanTangentLinesDefinition == TangentLinesDefinition.Specified)
            {
                DetermineTangentLinesSpecified(upliftVanCalculationGrid, soilProfile1D, slipCircleDefinition.UpliftVanTangentLinesDistance);
            }
        }
        
        /// <summary>
        /// The profile needs at least one layer, because First() and Last() throw on an empty
        /// sequence.
        /// </summary>
        private static void DetermineTangentLinesSpecified(UpliftVanCalculationGrid upliftVanCalculationGrid, SoilProfile1D soilProfile1D, double distance)
        {
            // Writing the test as !(distance > 0) also rejects NaN. A zero or negative distance
            // would never let the loop below reach the top.
            if (!(distance > 0))
            {
                throw new ArgumentException($"Vertical distance should be > 0 but is {distance}");
            }

            double topLevelToeAtLand = soilProfile1D.Layers.Last().TopLevel;

            // With a single layer, First() and Last() are the same layer, so that layer's
            // mid-depth is used in place of its top.
            if (soilProfile1D.LayerCount == 1)
            {
                topLevelToeAtLand = 0.5 * (soilProfile1D.Layers.Last().TopLevel + soilProfile1D.Layers.Last().BottomLevel);
            }

            var topLevelGridAtLand = soilProfile1D.Layers.First().TopLevel;
            var zBottom = topLevelToeAtLand - distance;
            // This cap keeps the lowest level from ever lying above the first layer's top.
            zBottom = Math.Min(zBottom, topLevelGridAtLand);
            
            var tangentLineZCoordinate = zBottom;
            var count = 1;

            upliftVanCalculationGrid.TangentLineLevels.Add(tangentLineZCoordinate);

            // Stops once the level reaches or passes the first layer's top, so it may overshoot by
            // less than one step. For example, first top 0, last top -5 and distance 2 give -7,
            // -5, -3, -1, 1, a count of 5.
            while (tangentLineZCoordinate < topLevelGridAtLand)
            {
                tangentLineZCoordinate += distance;
                upliftVanCalculationGrid.TangentLineLevels.Add(tangentLineZCoordinate);
                count++;
            }

            // Puts the highest level first, as CreateEngineUpliftVanCalculationGrid expects. The
            // example becomes 1, -1, -3, -5, -7, with top 1 and bottom -7.
            upliftVanCalculationGrid.TangentLineLevels.Reverse();
            upliftVanCalculationGrid.TangentLineCount = count;
            upliftVanCalculationGrid.TangentLineZTop = tangentLineZCoordinate;
            upliftVanCalculationGrid.TangentLineZBottom = zBottom;
        }
    }
}
