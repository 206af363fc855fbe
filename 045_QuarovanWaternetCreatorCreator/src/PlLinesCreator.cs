/*
 * Builds piezometric lines for a dike cross-section from a surface line with characteristic
 * points, a 2D soil profile and the water levels held in WaternetModelInput. CreatePlLine picks
 * the builder by line type. PL1 is a phreatic line assembled point by point from the river level
 * through the dike, shoulder, toe and ditch, then kept under the ground surface. PL2 is a straight
 * line between two corrected heads. PL3 and PL4 decay exponentially from a crest head toward PL2
 * and are capped behind the polder toe by uplift equilibrium heads. PL1 and PL2 are cached in
 * fields that PL3 and PL4 read, so PL1 must be built first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// An instance keeps results between CreatePlLine calls: the PL1 line, the PL2 line and two
    /// PL3/PL4 polder heads. A later call therefore depends on what earlier calls on the same
    /// object produced.
    /// </summary>
    public class PlLinesCreator
    {
        /// <summary>
        /// Uplift factor handed to UpliftCalculator.CalculateHeadOfPlLine. A factor of one asks for
        /// the head at which the cover layers are exactly in equilibrium, which DetermineMaxHead
        /// returns as the cap for PL3 and PL4.
        /// </summary>
        private const double cUpliftFactorEquilibrium = 1.0;
        /// <summary>
        /// Tolerance used by Equal and for accepting a river-level crossing slightly past the outer
        /// crest. It is also the tiny x step that places point B for a sand dike on clay.
        /// </summary>
        private const double cEpsilon = 0.001;
        /// <summary>
        /// Vertical clearance kept between the phreatic line and the ground wherever the line is
        /// clipped to, or placed just under, the surface. It is also the lower bound for user-given
        /// offsets.
        /// </summary>
        private const double cOffsetPhreaticLineBelowSurface = 0.01;
        private const int cRoundDecimals = 6;

        /// <summary>
        /// Passed to UpliftCalculator as the volumic weight of water. It must be set before PL3 or
        /// PL4 is created, since every uplift cap depends on it.
        /// </summary>
        public double UnitWeightWater { get; set; }
        /// <summary>
        /// Selects the river level for PL1: WaterLevelRiver when true, WaterLevelRiverLow when
        /// false.
        /// </summary>
        public bool Inwards { get; set; }

        private double headAtDikeToePolderPlus20M;
        /// <summary>
        /// Head of the PL3/PL4 line at the last numeric surface-line x. It is filled and consumed
        /// together with headAtDikeToePolderPlus20M.
        /// </summary>
        private double headAtEndOfGeometry;
        /// <summary>
        /// PL1 as last built by CreatePlLine1. DetermineMaxHead takes its level as the phreatic
        /// level for uplift, and the PL3/PL4 end extension follows it when pl2 is null.
        /// </summary>
        private GeometryPointString phreaticLine;
        /// <summary>
        /// Set by CreatePlLine2For1DGeometry, even to an empty line. When it is non-null, the
        /// PL3/PL4 end extension uses the analytic head from CalculateHeadPl2AtX rather than PL1.
        /// The early return in CreatePlLine2 leaves this field untouched.
        /// </summary>
        private GeometryPointString pl2;

        /// <param name="plLineType">The type of PL-line to create.</param>
        /// <param name="waternetModelInput">All relevant values are given in the <see cref="WaternetModelInput"/>.</param>
        /// <param name="waternetName">The waternet name, which is either a Waternet or WaternetExtreme.</param>
        /// <returns>If one of the required input geometries for calculating the pl2 (2, 3 or 4) is .Empty an empty <see cref="GeometryPointString"/> is returned.</returns>
        public GeometryPointString CreatePlLine(PlLineType plLineType, WaternetModelInput waternetModelInput, string waternetName)
        {
            // Stays null for a line type not in the switch, and whenever CreatePlLine3 or
            // CreatePlLine4 meets a scenario they do not handle.
            GeometryPointString plLine = null;
            switch (plLineType)
            {
                case PlLineType.Pl1:
                    plLine = CreatePlLine1(waternetModelInput, waternetName);
                    break;
                case PlLineType.Pl2:
                    plLine = CreatePlLine2(waternetModelInput);
                    break;
                case PlLineType.Pl3:
                    plLine = CreatePlLine3(waternetModelInput);
                    break;
                case PlLineType.Pl4:
                    plLine = CreatePlLine4(waternetModelInput);
                    break;
            }
            if (plLine != null)
            {
                // Points of the finished line lying within 0.0001 of each other are cleaned up,
                // whichever builder made it; a null result skips this.
                LineHelper.DeleteCoincidingPoints(plLine.CalcPoints, 0.0001);
            }
            return plLine;
        }

        private GeometryPointString CreatePlLine2(WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine;
            // A zero penetration length or a NaN outward head yields an empty PL2 without
            // assigning the pl2 field, so on a fresh instance pl2 stays null.
            if (waternetModelInput.PenetrationLength.AlmostZero()
                || double.IsNaN(waternetModelInput.HeadInPlLine2Outwards))
            {
                plLine = new GeometryPointString();
            }
            else
            {
                plLine = CreatePlLine2For1DGeometry(waternetModelInput);
            }
            return plLine;
        }

        private GeometryPointString CreatePlLine3(WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine;
            var scenario = waternetModelInput.DikeSoilScenario;
            // ClayDikeOnClay and SandDikeOnClay use the exponential model fed with HeadInPlLine3,
            // and ClayDikeOnSand gets the simple polyline. Any other scenario, such as
            // SandDikeOnSand, yields null.
            switch (scenario)
            {
                case DikeSoilScenario.ClayDikeOnClay:
                case DikeSoilScenario.SandDikeOnClay:
                    plLine = CreatePlLine3Or4ForDikesOnClay(waternetModelInput.HeadInPlLine3, 
                        PlLineType.Pl3, waternetModelInput);
                    break;
                case DikeSoilScenario.ClayDikeOnSand:
                    plLine = CreatePlLine3ForClayDikeOnSand(waternetModelInput);
                    break;
                default:
                    plLine = null;
                    break;
            }
            return plLine;
        }

        private GeometryPointString CreatePlLine4(WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine;
            var scenario = waternetModelInput.DikeSoilScenario;
            // PL4 exists only for dikes on clay and is built from HeadInPlLine4 by the same model
            // as PL3; every other scenario yields null.
            switch (scenario)
            {
                case DikeSoilScenario.ClayDikeOnClay:
                case DikeSoilScenario.SandDikeOnClay:
                    plLine = CreatePlLine3Or4ForDikesOnClay(waternetModelInput.HeadInPlLine4, 
                        PlLineType.Pl4, waternetModelInput);
                    break;
                default:
                    plLine = null;
                    break;
            }
            return plLine;
        }

        private Point2D DetermineIntersectionBetweenWaterLevelAndDike(double waterLevelRiver, SurfaceLine2 surfaceLine)
        {
            // Converts the river crossing to a Point2D, taking X and Z from the GeometryPoint. The
            // result is null when the crossing was not accepted on the river side of the crest.
            var intersectionPoint = DetermineIntersectionBetweenTaludRiverSideAndWaterLevel(waterLevelRiver, surfaceLine);
            
            if (intersectionPoint != null)
            {
                return new Point2D(intersectionPoint.X, intersectionPoint.Z);
            }
            return null;
        }

        private GeometryPoint DetermineIntersectionBetweenTaludRiverSideAndWaterLevel(double level,
            SurfaceLine2 surfaceLine)
        {
            // Get the line representing the water level
            var waterLevel = new Line();
            var xBegin = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X;
            var xEnd = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).X;
            waterLevel.CreateHorizontalZLine(xBegin, xEnd, level);

            // Throws before searching when the level is above the outer crest Z; a level exactly
            // at crest height passes.
            ThrowWhenWaterLevelAboveDike(level, surfaceLine);

            GeometryPointString clonedPoints = new GeometryPointString();
            // Only surface points with a numeric X are copied, so NaN entries do not take part in
            // the X-at-level lookup.
            clonedPoints.CalcPoints.AddRange(surfaceLine.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)));
            var xcoor = clonedPoints.GetXatZ(level);
            // The crossing is accepted only up to the outer crest X plus cEpsilon. E.g. with the
            // crest at x 20, a crossing at x 15 returns (15, level), while one at x 25 returns
            // null.
            if (xcoor <= (surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X + cEpsilon))
            {
                return new GeometryPoint(xcoor, level);
            }

            return null;
        }

        private Point2D DetermineIntersectionBetweenPl2Or1AndFinalSlope100OfPl3(Point2D firstPointOfObliqueLine, double slopeOfObliqueLine,
            WaternetModelInput waternetModelInput)
        {
            // Half-width of the search window: both the oblique line and the PL2 line extend 10000
            // m to each side of the start point.
            var deltaX = 10000;
            var obliqueLine = CreateObliqueLineWithSlope100(firstPointOfObliqueLine, slopeOfObliqueLine, waternetModelInput, deltaX);

            Line pl2Line = new Line();
            // With pl2 set, PL2 is rebuilt as a straight line through its analytic heads at both
            // window ends and intersected once with the oblique line.
            if (pl2 != null)
            {
                var xLeft = firstPointOfObliqueLine.X - deltaX;
                var xRight = firstPointOfObliqueLine.X + deltaX;
                var zLeft = CalculateHeadPl2AtX(waternetModelInput, xLeft);
                var zRight = CalculateHeadPl2AtX(waternetModelInput, xRight);
                pl2Line.SetBeginAndEndPoints(new Point2D() { X = xLeft, Z = zLeft }, new Point2D() { X = xRight, Z = zRight });

                Point2D intersectionWithObliquePoint = LineHelper.GetIntersectPoint(pl2Line, obliqueLine);
                // The code treats a NaN X from GetIntersectPoint as no crossing, which falls
                // through to the null result.
                if (!double.IsNaN(intersectionWithObliquePoint.X))
                {
                    return new Point2D(intersectionWithObliquePoint.X, intersectionWithObliquePoint.Z);
                }
            }
            else
            {
                // Without pl2, PL1 between the start X and 10000 m to its right is searched
                // segment by segment. The first crossing segment in list order wins.
                var clonedPhreaticPoints = this.phreaticLine.GetPart(firstPointOfObliqueLine.X, firstPointOfObliqueLine.X + deltaX);

                for (var i = 0; i < (clonedPhreaticPoints.CalcPoints.Count - 1); i++)
                {
                    pl2Line = new Line(clonedPhreaticPoints.CalcPoints[i], clonedPhreaticPoints.CalcPoints[i + 1]);
                    Point2D intersectionWithObliquePoint = LineHelper.GetIntersectPoint(pl2Line, obliqueLine);
                    if (!double.IsNaN(intersectionWithObliquePoint.X))
                    {
                        return new Point2D(intersectionWithObliquePoint.X, intersectionWithObliquePoint.Z);
                    }
                }
            }

            // Null when nothing crosses; the caller then adds only the end point at the reference
            // level.
            return null;
        }
        /// <summary>
        /// Builds the 1/slope line through the start point, tilted toward the reference line. The
        /// sign is -1 when PL2 (or PL1 if pl2 is null) lies below the point, so z falls to the
        /// right, and +1 otherwise.
        /// </summary>
        private Line CreateObliqueLineWithSlope100(Point2D firstPointOfObliqueLine, double slopeOfObliqueLine,
            WaternetModelInput waternetModelInput, double deltaX)
        {
            var obliqueLine = new Line();
            double sign;
            if (pl2 != null)
            {
                sign = (CalculateHeadPl2AtX(waternetModelInput, firstPointOfObliqueLine.X) < 
                    firstPointOfObliqueLine.Z) ? -1 : 1;
            }
            else
            {
                sign = (phreaticLine.GetZatX(firstPointOfObliqueLine.X) < firstPointOfObliqueLine.Z) ? -1 : 1;
            }

            // Worked example: start (50, 3), reference head 2 at x 50, slope 100 and deltaX 10000
            // give sign -1. The line ends are then (-9950, 103) and (10050, -97).
            var x1 = firstPointOfObliqueLine.X - deltaX;
            var z1 = firstPointOfObliqueLine.Z + sign * (x1 - firstPointOfObliqueLine.X) / slopeOfObliqueLine;
            var x2 = firstPointOfObliqueLine.X + deltaX;
            var z2 = firstPointOfObliqueLine.Z + sign * (x2 - firstPointOfObliqueLine.X) / slopeOfObliqueLine;
            obliqueLine.SetBeginAndEndPoints(new Point2D() { X = x1, Z = z1 }, new Point2D() { X = x2, Z = z2 });
            return obliqueLine;
        }

        /// <summary>
        /// Values within cEpsilon (0.001) count as equal: 5.0004 and 5.0 match, while 5.002 and 5.0
        /// do not.
        /// </summary>
        private static bool Equal(double aValue1, double aValue2)
        {
            return Math.Abs(aValue1 - aValue2) < cEpsilon;
        }

        private GeometryPointString CreatePlLine1(WaternetModelInput waternetModelInput, string waternetName)
        {
            // get scenario specific input
            var charRiverDikeToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var charPolderDikeTop = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            // Leftmost numeric X of the surface line, where PL1 starts; First throws if every X is
            // NaN.
            var minX = (from p in waternetModelInput.Surfaceline.Geometry.CalcPoints 
                where !double.IsNaN(p.X) 
                orderby p.X select p.X).First();

            // Create Phreatic Line
            GeometryPointString clonedPhreaticPoints = new GeometryPointString();
            var waterLevel = Inwards
                ? waternetModelInput.WaterLevelRiver
                : waternetModelInput.WaterLevelRiverLow;
   
            // A river level below the outer surface level is raised to that level. A NaN level
            // stays NaN and is kept as it is.
            if (!double.IsNaN(EnsureWaterLevelIsAboveRiverBottom(waterLevel, waternetModelInput.Surfaceline)))
            {
                waterLevel = EnsureWaterLevelIsAboveRiverBottom(waterLevel, waternetModelInput.Surfaceline);
            }

            // PL1 starts at river level at the left end of the geometry.
            clonedPhreaticPoints.CalcPoints.Add(new Point2D(minX, waterLevel));
            var charWlRiverAndDike = DetermineIntersectionBetweenWaterLevelAndDike(waterLevel, waternetModelInput.Surfaceline);
            // If the river level does not cross the outer slope at or before the crest, PL1 cannot
            // be anchored and creation stops with an exception.
            if (charWlRiverAndDike == null)
            {
                throw new WaternetCreatorException(
                    LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "DetermineIntersectionBetweenWaterLevelAndDikeFailed"));
            }

            // Skips the crossing when an equal point is already present, such as when the river
            // level meets the surface right at the left end.
            if (!clonedPhreaticPoints.CalcPoints.Contains(charWlRiverAndDike))
            {
                clonedPhreaticPoints.CalcPoints.Add(charWlRiverAndDike);
            }

            // Order matters here. The in-dike step appends points B and D or jumps to polder
            // level. The shoulder/polder step then reads the last point to decide whether the line
            // already reaches the right end.
            CreatePhreaticLineSegmentsInsideDikeForRingtoetsWti2017(clonedPhreaticPoints, waternetModelInput);
            CreatePhreaticLineSegmentsInShoulderAndPolderForRingtoetsWti2017(clonedPhreaticPoints, waternetModelInput, waternetName);

            clonedPhreaticPoints.CondensePoints();

            // Correct phreatic line if it area above the polder is above water level polder if needed
            CorrectPhreaticAboveWaterLevelPolder(clonedPhreaticPoints, waternetModelInput.WaterLevelPolder);

            // Correct if below dike
            CorrectPhreaticLineBelowDike(clonedPhreaticPoints, waternetModelInput);

            clonedPhreaticPoints.CondensePoints();

            // Correct for dike top
            clonedPhreaticPoints.SortPointsByXAscending();
            // Create Pl1 point
            var minimumLevelPhreaticLineAtDikeTopRiver = Math.Max(clonedPhreaticPoints.GetZatX(charRiverDikeToe.X), 
                waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver);
            // Adds the river-crest point at the higher of the current PL1 level there and the
            // required minimum; e.g. a level of 3.2 and a minimum of 3.5 give 3.5. The point is
            // appended, so the line is sorted again.
            clonedPhreaticPoints.CalcPoints.Add(new Point2D(charRiverDikeToe.X, minimumLevelPhreaticLineAtDikeTopRiver));

            // sort by X
            clonedPhreaticPoints.SortPointsByXAscending();

            // Create pl12 point
            var minimumLevelPhreaticLineAtDikeTopPolder = clonedPhreaticPoints.GetZatX(charPolderDikeTop.X);
            bool hasCreatedPl7Point = false;
            // Sand dikes with default offsets always receive a polder-crest point at the higher of
            // the current level and the minimum. In every other case a point is added only when
            // the current level is below the minimum, and then at the minimum itself.
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
            {
                if (waternetModelInput.UseDefaultOffsets)
                {
                    var startPl7 = Math.Max(minimumLevelPhreaticLineAtDikeTopPolder,
                        waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder);
                    clonedPhreaticPoints.CalcPoints.Add(new Point2D(charPolderDikeTop.X, startPl7));
                    clonedPhreaticPoints.SortPointsByXAscending();

                    hasCreatedPl7Point = true;
                }
            }

            if (!hasCreatedPl7Point)
            {
                if (minimumLevelPhreaticLineAtDikeTopPolder < waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder)
                {
                    clonedPhreaticPoints.CalcPoints.Add(new Point2D(charPolderDikeTop.X,
                        waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder));
                    clonedPhreaticPoints.SortPointsByXAscending();
                }
            }

            // Runs the below-surface correction again, since the crest points just inserted can
            // lie above the ground.
            CorrectPhreaticLineBelowDike(clonedPhreaticPoints, waternetModelInput);
            clonedPhreaticPoints.CondensePoints();
            // Cached for PL3 and PL4, whose uplift caps read the phreatic level from it.
            this.phreaticLine = clonedPhreaticPoints;
            return clonedPhreaticPoints;
        }

        private double EnsureWaterLevelIsAboveRiverBottom(double riverLevel, SurfaceLine2 surfaceline)
        {
            // NaN passes through untouched. Otherwise the level is raised to the outer surface
            // level: a river level of 1.0 and a surface at 1.5 give 1.5.
            if (!double.IsNaN(riverLevel))
            {
                riverLevel = Math.Max(
                    surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).Z,
                    riverLevel);
            }

            return riverLevel;
        }

        private SoilProfile1D GetSoilProfileBelowPoint(SoilProfile2D soilProfile2D, double xCoordinate)
        {
            // Takes the 1D soil column of the 2D profile at the given x; the false flag is passed
            // on unchanged.
            return soilProfile2D.GetSoilProfile1D(xCoordinate, false);
        }

        /// <param name="waternetModelInput">All relevant values are given in the <see cref="WaternetModelInput"/>.</param>
        private GeometryPointString CreatePlLine2For1DGeometry(WaternetModelInput waternetModelInput)
        {
            // get relevant input
            var actualSoilProfile = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D,
                    waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X)
                : null;

            // Create Pl2
            var plLine2 = new GeometryPointString();

            // Without a 2D soil profile, PL2 stays an empty line, but it is still stored in pl2.
            if (actualSoilProfile != null)
            {
                var aquiferLayers = actualSoilProfile.GetAquiferLayers();
                // Throws when the column below the polder crest has no aquifer at all.
                ThrowWhenNoAquiferLayersPresent(aquiferLayers);

                if (waternetModelInput.PenetrationLength > 0 && aquiferLayers.Count > 0)
                {
                    // Collects the layers whose top lies above the bottom aquifer's top. When an
                    // in-between aquifer exists, their top must also lie below that aquifer's top.
                    var aquiferLayerUsedInCalculation = actualSoilProfile.Layers.Cast<SoilLayer1D>()
                        .Where(layer => (actualSoilProfile.InBetweenAquiferLayer == null ||
                                         layer.TopLevel < actualSoilProfile.InBetweenAquiferLayer.TopLevel)
                                        && layer.TopLevel > actualSoilProfile.BottomAquiferLayer.TopLevel).ToList();

                    // PL2 is drawn only when the penetration length fits. E.g. bottom aquifer top
                    // -10, penetration 2 and first collected layer top -7 give -8 <= -7, so the
                    // line is created; a penetration of 4 gives -6 > -7 and leaves it empty.
                    if (aquiferLayerUsedInCalculation.Count > 0 &&
                        actualSoilProfile.BottomAquiferLayer.TopLevel + waternetModelInput.PenetrationLength <=
                        aquiferLayerUsedInCalculation.First().TopLevel)
                    {
                        // create straight line on top of aquifer layer , with x-coordinates of dike (head inwards/ outwards)
                        plLine2.CalcPoints.Add(new Point2D(waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).First().X, waternetModelInput.CorrectedHeadInPlLine2Outwards));
                        // The two points span the leftmost to the rightmost numeric X, with the
                        // corrected outward head at the left and the corrected inward head at the
                        // right. CalculateHeadPl2AtX describes the same straight line.
                        plLine2.CalcPoints.Add(new Point2D(waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).Last().X, waternetModelInput.CorrectedHeadInPlLine2Inwards));
                    }
                }
            }
            // Stored even when empty, so from here on pl2 is non-null and PL3/PL4 end extensions
            // use the analytic PL2 head.
            pl2 = plLine2;
            return plLine2;
        }

        private static void ThrowWhenNoAquiferLayersPresent(IList<SoilLayer1D> aquiferLayers)
        {
            // An empty aquifer list stops PL2 creation with an exception rather than producing an
            // empty line.
            if (aquiferLayers.Count == 0)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "SoilProfileContainsNoAquiferLayers"));
            }
        }
        private GeometryPointString CreatePlLine3ForClayDikeOnSand(WaternetModelInput waternetModelInput)
        {
            var plLine3 = new GeometryPointString();

            // get scenario specific input
            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeToeAtRiver))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "CharacteristicPointDikeToeAtRiverNotDefined"));
            }
            
            // create pl3
            // make a horizontal line from the begin to the dike toe at the river side with z equal to the 
            // water level in the river
            var beginPointX = waternetModelInput.Surfaceline.Geometry.CalcPoints.First(p => !double.IsNaN(p.X)).X;
            var beginPoint = new Point2D() { X = beginPointX, Z = waternetModelInput.WaterLevelRiver };
            plLine3.CalcPoints.Add(beginPoint);
            var dikeToeAtRiverPoint = new Point2D()
            {
                X = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X, 
                Z = waternetModelInput.WaterLevelRiver
            };
            plLine3.CalcPoints.Add(dikeToeAtRiverPoint);

            // make a horizontal line from the dike toe at polder to the end point
            var dikeToeAtPolderPoint = new Point2D()
            {
                X = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X, 
                Z = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).Z
            };
            // Both polder points take their Z from the surface line. Between the two dike toes,
            // the line is one straight segment from river level down or up to toe level.
            plLine3.CalcPoints.Add(dikeToeAtPolderPoint);
            var endPointX = waternetModelInput.Surfaceline.Geometry.CalcPoints.Last(p => !double.IsNaN(p.X)).X;
            var endPointZ = waternetModelInput.Surfaceline.Geometry.CalcPoints.Last(p => !double.IsNaN(p.X)).Z;
            var endPoint = new Point2D() { X = endPointX, Z = endPointZ };
            plLine3.CalcPoints.Add(endPoint);

            plLine3.CondensePoints();

            return plLine3;
        }

        /// <summary>
        /// Creates the Pl3- or Pl4-line, which are the same for both dikes on sand or clay. The line begins at the
        /// top of the dike and decreases to the value of the first pl2 model with a slope of 1/100. As soon as the
        /// line crosses the first pl2 model, it follows the equation of the second or third pl2 model, which results
        /// in giving the line a horizontal slope.
        /// </summary>
        private GeometryPointString CreatePlLine3Or4ForDikesOnClay(double headOutside, PlLineType plLineType, WaternetModelInput waternetModelInput)
        {
            var plLine = new GeometryPointString();

            // Numeric X range of the surface line. PL3/PL4 start at its left end, and the polder
            // heads are evaluated up to its right end.
            var surfaceLineX1 = waternetModelInput.Surfaceline.Geometry.CalcPoints
                .First(p => !double.IsNaN(p.X)).X;
            var surfaceLineX2 = waternetModelInput.Surfaceline.Geometry.CalcPoints
                .Last(p => !double.IsNaN(p.X)).X;

            // get characteristic points
            var charOutsideCrest = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var charDikeToeAtRiver = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            var charPolderCrest = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var charDikeToeAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            // All four dike points must be annotated, and each missing one throws its own message.
            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeToeAtRiver))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "CharacteristicPointDikeToeAtRiverNotDefined"));
            }
            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeTopAtRiver))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                 typeof(WaternetCreator), "CharacteristicPointDikeTopAtRiverNotDefined"));
            }
            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeTopAtPolder))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                typeof(WaternetCreator), "CharacteristicPointDikeTopAtPolderNotDefined"));
            }
            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeToeAtPolder))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                 typeof(WaternetCreator), "CharacteristicPointDikeToeAtPolderNotDefined"));
            }

            // get relevant soil layer geometry
            var actualSoilProfile = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D, charPolderCrest.X)
                : null;
            // PL3/PL4 need a soil column below the polder crest; without one, creation stops with
            // an exception.
            if (actualSoilProfile == null)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            // CreatePlLine3 and CreatePlLine4 reach this method only for dikes on clay. This flag
            // is therefore false here, and PL3 takes the bottom aquifer.
            var isHighestAquiferRequired = waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand;
            // GetRelevantAquiferLayer throws instead of returning null, so the NaN check on
            // LeakageLengthInwardsPl3 is what can leave the line empty. The check is made for PL4
            // as well.
            if (GetRelevantAquiferLayer(plLineType, actualSoilProfile: actualSoilProfile, isHighestAquiferRequired: isHighestAquiferRequired) != null &&
                !double.IsNaN(waternetModelInput.LeakageLengthInwardsPl3))
            {
              
                // create the PLLINE Points     
                plLine.CalcPoints.Add(new Point2D(surfaceLineX1, headOutside));
                // From the left end to the river dike toe, the line is horizontal at the outside
                // head.
                plLine.CalcPoints.Add(new Point2D(charDikeToeAtRiver.X, headOutside));

                var zDikeTopOutside = CalculateHeadPl3OrPl4AtTopDikeOutside(
                    waternetModelInput, plLineType);
                // At the outer crest the head is h0. Further right, the heads decay from h0 toward
                // PL2.
                plLine.CalcPoints.Add(new Point2D(charOutsideCrest.X, zDikeTopOutside));

                var zPolderCrest = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, charPolderCrest.X);
                plLine.CalcPoints.Add(new Point2D(charPolderCrest.X, zPolderCrest));

                var zDikeToeAtPolder = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, charDikeToeAtPolder.X);
                plLine.CalcPoints.Add(new Point2D(charDikeToeAtPolder.X, zDikeToeAtPolder));

                // E.g. a toe at x 60 and an end at x 75 give 75 rather than 80.
                var xAtPolderPlus20m = Math.Min(charDikeToeAtPolder.X + 20, surfaceLineX2);
                headAtDikeToePolderPlus20M = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xAtPolderPlus20m);
                headAtEndOfGeometry = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, surfaceLineX2);

                // Adjust for uplift
                AdjustLineDueToUpliftForRingtoetsWti2017Method(plLine, plLineType, waternetModelInput);
            }

            plLine.CondensePoints();

            return plLine;
        }

         /// <summary>
         /// <see cref="CalculateHeadPl3OrPl4AtX"/>, <see cref="CalculateHeadPl2AtX"/>
         /// </summary>
         /// <param name="waternetModelInput">All relevant values are given in the <see cref="WaternetModelInput"/>.</param>
        private double CalculateHeadPl2AtX(WaternetModelInput waternetModelInput, double x)
        {
            // get characteristic points
            var surfaceLineX1 = waternetModelInput.Surfaceline.Geometry.CalcPoints
                .First(p => !double.IsNaN(p.X)).X;
            var surfaceLineX2 = waternetModelInput.Surfaceline.Geometry.CalcPoints
                .Last(p => !double.IsNaN(p.X)).X;

            // Slope of PL2 between the corrected outward head at the leftmost X and the corrected
            // inward head at the rightmost X. E.g. X 0..100 with heads 4 and 2 give a slope of
            // -0.02 and a head of 3.5 at x 25.
            var phreaticLineSlope = (waternetModelInput.CorrectedHeadInPlLine2Outwards - 
                                     waternetModelInput.CorrectedHeadInPlLine2Inwards) / (surfaceLineX1 - surfaceLineX2);
            return waternetModelInput.CorrectedHeadInPlLine2Outwards + phreaticLineSlope * (x - surfaceLineX1);
        }

        /// <summary>
        /// <see cref="CalculateHeadPl3OrPl4AtTopDikeOutside"/>, <see cref="CalculateHeadPl2AtX"/>
        /// </summary>
        /// <param name="waternetModelInput">All relevant values are given in the <see cref="WaternetModelInput"/>.</param>
        private double CalculateHeadPl3OrPl4AtX(WaternetModelInput waternetModelInput, PlLineType plLineType, double x)
        {
            // Leakage length λ of the chosen line; PL3 and PL4 each have their own.
            double aquiferParameter;
            if (plLineType == PlLineType.Pl3)
            {
                aquiferParameter = waternetModelInput.LeakageLengthInwardsPl3;
            }
            else
            {
                aquiferParameter = waternetModelInput.LeakageLengthInwardsPl4;
            }

            // get characteristic points
            var h0 = CalculateHeadPl3OrPl4AtTopDikeOutside(waternetModelInput, plLineType);
            var charDikeCrestOutside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var hPL2at7OutsideCrest = CalculateHeadPl2AtX(waternetModelInput, charDikeCrestOutside.X);
            
            var headPl2AtX = CalculateHeadPl2AtX(waternetModelInput, x);
            var distance = (x - charDikeCrestOutside.X);
            // Head = PL2 at x plus the crest excess (h0 minus PL2 at the crest) damped by
            // e^(-d/λ), with d = x minus the crest X. At the crest this equals h0, and left of the
            // crest d is negative so the excess grows. E.g. an excess of 1.5 with λ 30 and d 30
            // gives about 0.55 above PL2.
            return (h0 - hPL2at7OutsideCrest) * Math.Pow(Math.E, -distance / aquiferParameter) + headPl2AtX;
        }

        /// <summary>
        /// <see cref="CalculateHeadPl3OrPl4AtX"/>
        /// </summary>
        /// <param name="waternetModelInput">All relevant values are given in the <see cref="WaternetModelInput"/>.</param>
        private double CalculateHeadPl3OrPl4AtTopDikeOutside(WaternetModelInput waternetModelInput, PlLineType plLineType)
        {
            double aquiferParameter, resistanceDikeBody;

            if (plLineType == PlLineType.Pl3)
            {
                aquiferParameter = waternetModelInput.LeakageLengthInwardsPl3;
                resistanceDikeBody = waternetModelInput.LeakageLengthOutwardsPl3;
            }
            else
            {
                aquiferParameter = waternetModelInput.LeakageLengthInwardsPl4;
                resistanceDikeBody = waternetModelInput.LeakageLengthOutwardsPl4;
            }

            // The average river level is used when given; otherwise the corrected outward PL2 head
            // is used.
            var riverLevel = !double.IsNaN(waternetModelInput.WaterLevelRiverAverage)
                ? waternetModelInput.WaterLevelRiverAverage
                : waternetModelInput.CorrectedHeadInPlLine2Outwards;

            // get characteristic points
            var charDikeCrestOutside = 
                waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var hPL2at7OutsideCrest = CalculateHeadPl2AtX(waternetModelInput, charDikeCrestOutside.X);

            // h0 = (WaterLevelRiver minus that level) / (1 + outward/inward leakage length) + PL2
            // at the outer crest. E.g. levels 5 and 2 with lengths 20 and 40 give 3/1.5 = 2 above
            // PL2.
            return (waternetModelInput.WaterLevelRiver - riverLevel) / (1 + resistanceDikeBody / aquiferParameter) + hPL2at7OutsideCrest;
        }

        /// <summary>
        /// Method which first creates the 1D soil profile below the x coordinate given as parameter. 
        /// Then it determines the relevant aquifer layer for the scenario and calculates, based on the phreatic level,
        /// the head at which the layers above that aquifer are in equilibrium against uplift.
        /// This maximum head is returned.
        /// </summary>
        /// <returns>Double.MaxValue if there is no soil profile or no relevant aquifer layer.</returns>
        private double DetermineMaxHead(double xCoor, PlLineType plLineType, WaternetModelInput waternetModelInput)
        {
            var soilProfile1D = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D, xCoor)
                : null;

            // No soil column means no cap: no head can exceed Double.MaxValue, so the caller finds
            // no uplift at this x.
            if (soilProfile1D == null)
            {
                return Double.MaxValue;
            }

            SoilLayer1D encounteredLayer;
            // Any exception while choosing the aquifer layer, such as a missing layer, is caught
            // and also gives the uncapped Double.MaxValue.
            try
            {
                var isHighestAquiferRequired = waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand;
                encounteredLayer = GetRelevantAquiferLayer(plLineType, soilProfile1D, isHighestAquiferRequired);
            }
            catch
            {
                return Double.MaxValue;
            }

            // The phreatic level comes from the cached PL1, so PL1 must exist on this instance.
            // The aquifer top serves as both the evaluated layer top and the uplift top, and the
            // surface level is the column's top.
            var calculator = new UpliftCalculator
            {
                PhreaticLevel = phreaticLine.GetZatX(xCoor),
                SoilProfile = soilProfile1D,
                SurfaceLevel = soilProfile1D.TopLevel,
                TopOfLayerToBeEvaluated = encounteredLayer.TopLevel,
                UpLiftTopLevel = encounteredLayer.TopLevel,
                VolumicWeightOfWater = UnitWeightWater
            };

            return calculator.CalculateHeadOfPlLine(cUpliftFactorEquilibrium);
        }

        /// <summary>
        /// Creates the line between the dike toe at polder and the end point based on the four step model.
        /// </summary>
        private void AdjustLineDueToUpliftForRingtoetsWti2017Method(GeometryPointString plLine, PlLineType plLineType, WaternetModelInput waternetModelInput)
        {
            var charDitch = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var charStartSurfaceWaterLine = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);

            var uplift = 0.0;
            // h is the 0.5 m step for the uplift search and for filling gaps; step is the 20 m
            // distance to the polder-side point.
            const double h = 0.5;
            const double step = 20.0;

            var charPolderDikeToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var endX = waternetModelInput.Surfaceline.Geometry.CalcPoints.Last(p => !double.IsNaN(p.X)).X;
            var upliftTolerantLengthIsFound = false;

            // A ditch counts only when both ditch points exist with a numeric X. It limits where
            // the uplift point may lie and anchors the polder-side point.
            var ditchPresent = charDitch != null && !double.IsNaN(charDitch.X) && 
                               charStartSurfaceWaterLine != null && !double.IsNaN(charStartSurfaceWaterLine.X);
            // Calculate parallel line
            var xCoors = new List<double>();
            foreach (var t in waternetModelInput.SoilProfile2D.Geometry.Points)
            {
                if (t.X > charPolderDikeToe.X)
                {
                    xCoors.Add(t.X);
                }
            }

            var numberOfSteps = (endX - (charPolderDikeToe.X)) / h;
            for (var i = 0; i < numberOfSteps - 1; i++)
            {
                xCoors.Add((charPolderDikeToe.X + ((i + 1) * h)));
            }

            xCoors.Sort();

            // Scans rightward from the polder toe in 0.5 m steps, starting at the toe itself. It
            // stops when the PL head exceeds the uplift cap or the next step would reach the end;
            // e.g. toe 40 and end 100 try 40, 40.5, 41 and so on.
            var xCoor = charPolderDikeToe.X - h;
            while (!upliftTolerantLengthIsFound && (xCoor + h) < endX)
            {
                xCoor = xCoor + h;
                uplift = DetermineMaxHead(xCoor, plLineType, waternetModelInput);

                upliftTolerantLengthIsFound = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xCoor) > uplift;
            }

            // When uplift starts past the dike side of the ditch, the uplift point moves back to
            // the ditch and its cap is recomputed there.
            if (upliftTolerantLengthIsFound && (ditchPresent && xCoor > charDitch.X))
            {
                xCoor = charDitch.X;
                uplift = DetermineMaxHead(xCoor, plLineType, waternetModelInput);
            }

            // Capping applies only when uplift occurs and AdjustPl3And4ForUplift is set. Otherwise
            // the line ends with the two heads cached by CreatePlLine3Or4ForDikesOnClay.
            if (upliftTolerantLengthIsFound && waternetModelInput.AdjustPl3And4ForUplift)
            {
                // The polder-side point lies 20 m past the uplift point, or 20 m past the ditch
                // when one is present, and never beyond the end of the geometry.
                var xCoorAtPolderSide = xCoor + step;
                if (ditchPresent)
                {
                    xCoorAtPolderSide = charDitch.X + step;
                }

                if (xCoorAtPolderSide > endX)
                {
                    xCoorAtPolderSide = endX;
                }

                var upliftPolderSide = DetermineMaxHead(xCoorAtPolderSide, plLineType, waternetModelInput);
                // When uplift also occurs at the polder-side point, any points right of the toe
                // are dropped, so the capped points take their place.
                if (CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xCoorAtPolderSide) > upliftPolderSide)
                {
                    plLine.CalcPoints.RemoveAll(p => p.X > charPolderDikeToe.X + 0.0001);
                }

                // The head at the uplift point is limited to its equilibrium head.
                var zAtMoment = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xCoor);
                zAtMoment = Math.Min(zAtMoment, uplift);
                // When uplift starts at the toe itself, the last point, which is the uncapped toe
                // point, is removed so the capped point takes its place.
                if (Math.Abs(xCoor - (charPolderDikeToe.X)) < 0.0001) //check if coordinate is at the dike toe at polder
                {
                    plLine.CalcPoints.Remove(plLine.CalcPoints.Last());
                }

                plLine.CalcPoints.Add(new Point2D(xCoor, zAtMoment));

                // now do everything between xCoor and xCoorAtPolderSide
                var zAtPolderSide = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xCoorAtPolderSide);
                zAtPolderSide = Math.Min(zAtPolderSide, upliftPolderSide);
                plLine.CalcPoints.Add(new Point2D(xCoorAtPolderSide, zAtPolderSide));

                var xCoorList = new List<double>();

                // Candidate x values come from the soil geometry points, or from the surface
                // points when there is no 2D profile. Only values strictly between the uplift
                // point and the polder-side point are kept, rounded to 3 decimals and without
                // duplicates.
                var clonedPoints = (waternetModelInput.SoilProfile2D != null) ?
                    waternetModelInput.SoilProfile2D.Geometry.Points.ToList() : waternetModelInput.Surfaceline.Geometry.CalcPoints;

                foreach (var calcPoint in clonedPoints)
                {
                    if (!double.IsNaN(calcPoint.X) && calcPoint.X > xCoor && calcPoint.X < xCoorAtPolderSide)
                    {
                        if (!xCoorList.Contains(Math.Round(calcPoint.X, 3)))
                        {
                            xCoorList.Add(Math.Round(calcPoint.X, 3));
                        }
                    }
                }

                // Both end x values join the list, so the evaluation below spans the whole capped
                // stretch.
                xCoorList.Add(xCoor);
                xCoorList.Add(xCoorAtPolderSide);

                xCoorList.Sort();
                clonedPoints.Sort();

                // Fills gaps wider than 0.5 m by inserting min(x + 0.5, midpoint). The loop bound
                // grows with each insert, so the new point is compared next; e.g. 10 and 11.2 gain
                // 10.5, then 10.85, after which the gap is 0.35.
                for (var j = 0; j < (xCoorList.Count - 1); j++)
                {
                    if ((xCoorList[j + 1]-xCoorList[j]) > 0.5)
                    {
                        xCoorList.Insert(j + 1, Math.Min(xCoorList[j] + 0.5,
                            ((xCoorList[j] + xCoorList[j + 1]) / 2.0)));
                    }
                }
                
                // Each x gets the lower of its decayed head and its uplift cap, so each of these
                // points lies at or below its equilibrium head.
                foreach (var x in xCoorList)
                {
                    double z = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, x);
                    double uplift2 = DetermineMaxHead(x, plLineType, waternetModelInput);
                    z = Math.Min(z, uplift2);

                    plLine.CalcPoints.Add(new Point2D(x, z));
                }

                // Points are sorted and thinned; the last point afterwards is where the 1/100
                // extension starts.
                plLine.CalcPoints.Sort();
                plLine.RemoveUnnecessaryPoints();

                var lastPoint = plLine.CalcPoints.Last();
                // When the line stops short of the end, it is extended with PL2's head at the end
                // (or PL1's when pl2 is null) as the final level.
                if (Math.Abs((plLine.CalcPoints.Last().X) - endX) > 0.0001) //check if end coordinate is not already added
                {
                    double level;
                    if (pl2 != null)
                    {
                        level = CalculateHeadPl2AtX(waternetModelInput, endX);
                    }
                    else
                    {
                        level = phreaticLine.GetZatX(endX);
                    }

                    // Finds where a 1/100 slope from the last point meets PL2, or PL1 when pl2 is
                    // null.
                    var pl2Or1IntersectPlLinePoint = DetermineIntersectionBetweenPl2Or1AndFinalSlope100OfPl3(lastPoint, 100, waternetModelInput);
                    // If that meeting lies past the end, the line runs at 1/100 toward PL2 up to
                    // the end. E.g. last point (70, 3), PL2 at 2 there and end 100 give z = 3 -
                    // 30/100 = 2.7.
                    if (pl2Or1IntersectPlLinePoint != null && pl2Or1IntersectPlLinePoint.X > endX)
                    {
                        var sign = (CalculateHeadPl2AtX(waternetModelInput, lastPoint.X) < lastPoint.Z) ? -1 : 1;
                        var z = lastPoint.Z + ((endX - lastPoint.X) / 100.0) * sign;
                        plLine.CalcPoints.Add(new Point2D(endX, z));
                    }
                    else
                    {
                        // Otherwise the meeting point, if any, is added, and the line finishes at
                        // the reference level at the end X.
                        if (pl2Or1IntersectPlLinePoint != null)
                        {
                            plLine.CalcPoints.Add(pl2Or1IntersectPlLinePoint);
                        }
                        plLine.CalcPoints.Add(new Point2D(endX, level));
                    }
                }
            }
            else
            {
                // With no uplift or no adjustment, the line continues to 20 m behind the toe
                // (capped at the end) and then to the end, using the cached heads.
                var xAtPolderPlus20m = Math.Min(charPolderDikeToe.X + step, endX);
                plLine.CalcPoints.Add(new Point2D(xAtPolderPlus20m, headAtDikeToePolderPlus20M));
                plLine.CalcPoints.Add(new Point2D(endX, headAtEndOfGeometry));
            }
            // Final sort, since points may have been appended after the last sort.
            plLine.CalcPoints.Sort();
        }

        /// <summary>
        /// Picks the aquifer a line refers to. PL3 takes the top aquifer when the highest is
        /// required and the bottom aquifer otherwise, and PL4 takes the in-between aquifer; any
        /// other type, or a missing layer, throws.
        /// </summary>
        private SoilLayer1D GetRelevantAquiferLayer(PlLineType type, SoilProfile1D actualSoilProfile, bool isHighestAquiferRequired)
        {
            actualSoilProfile.GetAquiferLayers();

            SoilLayer1D encounteredLayer;
            switch (type)
            {
                case PlLineType.Pl3:
                    if (isHighestAquiferRequired)
                    {
                        encounteredLayer = actualSoilProfile.TopAquiferLayer;
                    }
                    else
                    {
                        encounteredLayer = actualSoilProfile.BottomAquiferLayer;
                    }

                    break;
                case PlLineType.Pl4:
                    encounteredLayer = actualSoilProfile.InBetweenAquiferLayer;
                    break;
                default:
                    throw new WaternetCreatorException(string.Format(LocalizationManager.GetTranslatedText(
                        typeof(WaternetCreator), "InvalidPL_LineTypeForCreationPL_Line3or4"), type));
            }

            if (encounteredLayer == null)
            {
                throw new WaternetCreatorException(string.Format(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "SoilProfileContainsNoRelevantAquiferLayer"), actualSoilProfile.Name));
            }

            return encounteredLayer;
        }

        /// <summary>
        /// Correct phreatic line inside dike
        /// </summary>
        private void CreatePhreaticLineSegmentsInsideDikeForRingtoetsWti2017(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput)
        {
            // Set once point B is replaced by the polder-level crossing plus a horizontal to the
            // right end; point D is then skipped.
            var foundPolderWaterlevelPoint = false;

            // initialization input
            var charWlPolderAndDike =
                DetermineIntersectionBetweenPolderLevelAndDike(waternetModelInput.WaterLevelPolder, waternetModelInput.Surfaceline);
            // Offsets below river level for point B (XY) and point D (Y). Both stay zero for sand
            // on sand with default offsets.
            double offsetBelowXYRingtoetsWti2017 = 0;
            double offsetBelowYRingtoetsWti2017 = 0;

            var charOutsideDikeCrest = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var charDikeCrestAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var charPolderDikeToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);

            // Last PL1 point so far, normally the river-level crossing with the outer slope.
            var currentX = currentPhreaticLine.CalcPoints.Last();
            // Largest X of the surface line: the right end where a horizontal polder-level tail is
            // anchored.
            var xCoordMax = (from x in waternetModelInput.Surfaceline.Geometry.CalcPoints select x.X).Max();

            // Correct for default offset
            if (!waternetModelInput.UseDefaultOffsets)
            {
                offsetBelowXYRingtoetsWti2017 = waternetModelInput.PlLineOffsetBelowPointBRingtoetsWti2017;
                offsetBelowYRingtoetsWti2017 = waternetModelInput.PlLineOffsetBelowDikeTopAtPolder;
            }
            else
            {
                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnClay ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
                {
                    // Default offsets for clay dikes put B 1.0 m and D 1.5 m below river level.
                    offsetBelowXYRingtoetsWti2017 = 1.0;
                    offsetBelowYRingtoetsWti2017 = 1.5;
                }

                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay)
                {
                    // For a sand dike on clay, B drops by half the height between the last PL1
                    // point and the polder toe, e.g. 4 and 0 give 2. The D offset stays zero.
                    offsetBelowXYRingtoetsWti2017 = 0.5 * (currentX.Z - charPolderDikeToe.Z);
                }
            }

            // sand dike
           
            double x;
            // For sand on clay, point B sits cEpsilon right of the last point; otherwise it sits 1
            // m right. It never goes past the polder crest.
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay)
            {
                x = Math.Min(currentPhreaticLine.CalcPoints.Last().X + cEpsilon, charDikeCrestAtPolder.X); 
            }
            else
            {
                x = Math.Min(currentPhreaticLine.CalcPoints.Last().X + 1, charDikeCrestAtPolder.X); 
            }
            // Interpolates between the minimum levels at the river crest and the polder crest.
            // E.g. 4 at x 10 and 2 at x 20 give 3.6 at x 12.
            var zPointBOnDikeCrest =
                (((waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder - waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver)
                  / (charDikeCrestAtPolder.X - charOutsideDikeCrest.X)) * (x - charOutsideDikeCrest.X)) + waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver;
            // B level = min(surface at x - 0.01, max(river - offset, interpolated level)), rounded
            // to 6 decimals. E.g. river 5, offset 1, interpolated 3.6 and surface 6 give 4.
            var minimumLevelPhreaticLineBelowPointBOnDikeCrest = 
                Math.Round(Math.Min(waternetModelInput.Surfaceline.Geometry.GetZatX(x) - cOffsetPhreaticLineBelowSurface, Math.Max(waternetModelInput.WaterLevelRiver - offsetBelowXYRingtoetsWti2017, zPointBOnDikeCrest)), 6);
            // D level is the river level minus its offset, never below the polder-side minimum.
            // E.g. 5 - 1.5 = 3.5 against 2 gives 3.5.
            var minimumLevelPhreaticLineBelowPointDOnDikeCrest =
                Math.Max(Math.Round(waternetModelInput.WaterLevelRiver - offsetBelowYRingtoetsWti2017, 6), waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder);

            //create point B onto dike
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver))
            {
                // at dike side
                if (minimumLevelPhreaticLineBelowPointBOnDikeCrest < waternetModelInput.WaterLevelPolder)
                {
                    // If B falls under polder level, the line jumps to where polder level meets
                    // the dike and stays horizontal to the right end. Without such a crossing, B
                    // is placed at polder level instead.
                    if (charWlPolderAndDike != null)
                    {
                        currentPhreaticLine.CalcPoints.Add(charWlPolderAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));

                        foundPolderWaterlevelPoint = true;
                    }
                    else if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand || !waternetModelInput.UseDefaultOffsets)
                    {
                        currentPhreaticLine.CalcPoints.Add(new Point2D(x, waternetModelInput.WaterLevelPolder));
                    }
                }
                else if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand || !waternetModelInput.UseDefaultOffsets)
                {
                    // Sand dikes on sand with default offsets get no B point.
                    currentPhreaticLine.CalcPoints.Add(new Point2D(x, minimumLevelPhreaticLineBelowPointBOnDikeCrest));
                }
            }

            //create point D on crest as inward slope
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) && !foundPolderWaterlevelPoint)
            {
                // at crest side
                if (minimumLevelPhreaticLineBelowPointDOnDikeCrest < waternetModelInput.WaterLevelPolder)
                {
                    // D follows the same choice as B; without a polder-level crossing it is placed
                    // at polder level at the polder crest X.
                    if (charWlPolderAndDike != null)
                    {
                        currentPhreaticLine.CalcPoints.Add(charWlPolderAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));
                    }
                    else
                    {

                        currentPhreaticLine.CalcPoints.Add(new Point2D(charDikeCrestAtPolder.X, waternetModelInput.WaterLevelPolder));
                    }
                }
                else if ((waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand || !waternetModelInput.UseDefaultOffsets) && 
                         (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnClay || !waternetModelInput.UseDefaultOffsets))
                {
                    currentPhreaticLine.CalcPoints.Add(new Point2D(charDikeCrestAtPolder.X, minimumLevelPhreaticLineBelowPointDOnDikeCrest));
                }
            }
        }

        /// <summary>
        /// Correct phreatic line outside of dike,
        /// create polder levels
        /// ditches
        /// </summary>
        private void CreatePhreaticLineSegmentsInShoulderAndPolderForRingtoetsWti2017(GeometryPointString currentPhreaticLine, 
            WaternetModelInput waternetModelInput, string waternetName)
        {
            // Becomes true once the line reaches the right end. Later steps check it so that no
            // further points are appended after the tail.
            bool phreaticSurfaceLinePointIsCreated = false;

            // initialization input
            var charWlPolderAndDike = DetermineIntersectionBetweenPolderLevelAndDike(waternetModelInput.WaterLevelPolder, waternetModelInput.Surfaceline);

            var charShoulderBaseInside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
            var charPolderDikeToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var charDitch = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            // Only DitchDikeSide decides ditch presence here, while the uplift step also requires
            // BottomDitchDikeSide.
            var ditchPresent = charDitch != null && !double.IsNaN(charDitch.X);

            var xCoordMax = (from x in waternetModelInput.Surfaceline.Geometry.CalcPoints select x.X).Max();

            // Polder-level crossing in the ditch, or a NaN point when there is none.
            var charOnDitch = DetermineIntersectionBetweenPolderLevelAndDitch(waternetModelInput, ditchPresent);

            // If the in-dike step already ran to the right end, every later step is skipped.
            if (Math.Abs(currentPhreaticLine.CalcPoints.Last().X - xCoordMax) < 0.00001)
            {
                phreaticSurfaceLinePointIsCreated = true;
            }

            // shoulder next to dike
            if (!phreaticSurfaceLinePointIsCreated)
            {
                var drainageConstructionIsUsed = false;
                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
                {
                    // A drainage construction in a sand dike takes over, and its middle becomes a
                    // PL1 point. With a ditch crossing, the line then goes to that crossing and
                    // along polder level to the end.
                    if (waternetModelInput.DrainageConstructionPresent)
                    {
                        ThrowWhenDrainageConstructionNotInsideDike(waternetModelInput, waternetModelInput.Surfaceline);
                        
                        currentPhreaticLine.CalcPoints.Add(
                            new Point2D(waternetModelInput.XCoordMiddleDrainageConstruction,
                                waternetModelInput.ZCoordMiddleDrainageConstruction));
                        if (ditchPresent && !double.IsNaN(charOnDitch.X))
                        {
                            currentPhreaticLine.CalcPoints.Add(charOnDitch);
                            currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));
                            phreaticSurfaceLinePointIsCreated = true;
                        }
                        drainageConstructionIsUsed = true;
                    }
                }

                // The shoulder point is used only with custom offsets and no drainage. Its offset
                // is at least 0.01, and its level is never above the previous point.
                if (!drainageConstructionIsUsed &&
                    waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.ShoulderBaseInside) &&
                    !waternetModelInput.UseDefaultOffsets)
                {
                    double offsetBelowShoulderBaseInside = Math.Max(cOffsetPhreaticLineBelowSurface, 
                        waternetModelInput.PlLineOffsetBelowShoulderBaseInside);

                    var zPointBelowShoulderBaseInside = charShoulderBaseInside.Z - offsetBelowShoulderBaseInside;
                    // dikeheelatpolder
                    zPointBelowShoulderBaseInside = Math.Min(
                        currentPhreaticLine.CalcPoints.Last().Z, zPointBelowShoulderBaseInside);
                    // A shoulder level below polder level switches to the polder-level crossing
                    // and the horizontal tail.
                    if (zPointBelowShoulderBaseInside < waternetModelInput.WaterLevelPolder)
                    {
                        currentPhreaticLine.CalcPoints.Add(charWlPolderAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));
                        phreaticSurfaceLinePointIsCreated = true;
                    }
                    else
                    {
                        currentPhreaticLine.CalcPoints.Add(new Point2D(charShoulderBaseInside.X, zPointBelowShoulderBaseInside));
                    }
                }

                var hasNoOffsetBelowDikeToeAtPolderDefined = 
                    !waternetModelInput.UseDefaultOffsets && waternetModelInput.PlLineOffsetBelowDikeToeAtPolder < 0;
                // Precedence matters: | binds tighter than &&. The test reads (sand dike with
                // default offsets | negative custom toe offset) && line not finished && no
                // drainage.
                if ((((waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand) && 
                    waternetModelInput.UseDefaultOffsets)) | hasNoOffsetBelowDikeToeAtPolderDefined && !phreaticSurfaceLinePointIsCreated &&
                    !drainageConstructionIsUsed)
                {
                    // Z of the first PL1 point, which is the river level the line starts at.
                    var lastXOnDikeBody = currentPhreaticLine.CalcPoints.First().Z;
                    double offsetBelowDikeToeAtPolder;
                    if (waternetModelInput.UseDefaultOffsets)
                    {
                        // The default lies a quarter of the way from toe level up to river level,
                        // e.g. toe 1 and river 5 give 2.
                        offsetBelowDikeToeAtPolder = charPolderDikeToe.Z + 0.25 * (lastXOnDikeBody - charPolderDikeToe.Z);
                    }
                    else
                    {
                        // The custom level is the toe Z minus the offset. Only a negative offset
                        // reaches this branch, so the level lies above the toe.
                        offsetBelowDikeToeAtPolder = (charPolderDikeToe.Z - waternetModelInput.PlLineOffsetBelowDikeToeAtPolder);
                    }

                    // Finds where that level meets the dike between the outer crest and the polder
                    // toe. This throws if the level exceeds the polder crest Z.
                    var charIntersection = DetermineIntersectionBetweenPolderLevelAndDike(offsetBelowDikeToeAtPolder, waternetModelInput.Surfaceline);                   

                    if (offsetBelowDikeToeAtPolder < waternetModelInput.WaterLevelPolder)
                    {
                        currentPhreaticLine.CalcPoints.Add(charWlPolderAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));
                        phreaticSurfaceLinePointIsCreated = true;
                    }
                    else if (charIntersection != null)
                    {
                        // The point is placed 0.01 below the dike at that crossing.
                        currentPhreaticLine.CalcPoints.Add(new Point2D(charIntersection.X, charIntersection.Z - cOffsetPhreaticLineBelowSurface));
                    }
                }
            }

            // dike heel at polder
            if (charPolderDikeToe.Z < waternetModelInput.WaterLevelPolder && !phreaticSurfaceLinePointIsCreated)
            {
                currentPhreaticLine.CalcPoints.Add(charWlPolderAndDike);
                currentPhreaticLine.CalcPoints.Add(new Point2D(xCoordMax, waternetModelInput.WaterLevelPolder));
                phreaticSurfaceLinePointIsCreated = true;
            }

            if (!double.IsNaN(charPolderDikeToe.X) && !phreaticSurfaceLinePointIsCreated)
            {
                double offsetBelowDikeToeAtPolder = 0;
                // The default toe offset is 0, or 0.5 for a WaternetDaily clay dike. Custom
                // offsets replace it, with at least 0.01.
                if (waternetName == "WaternetDaily" && (waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnClay 
                    || waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand))
                {
                    offsetBelowDikeToeAtPolder = 0.5;
                }

                if (!waternetModelInput.UseDefaultOffsets)
                {
                    offsetBelowDikeToeAtPolder = Math.Max(cOffsetPhreaticLineBelowSurface, 
                        waternetModelInput.PlLineOffsetBelowDikeToeAtPolder);
                }
                
                var zPointBelowDikeToeAtPolder = charPolderDikeToe.Z - offsetBelowDikeToeAtPolder;

                // With a ditch crossing, the toe point may not drop below that crossing's level,
                // which is the polder level. Otherwise the offset is at least 0.01 and the level
                // at least polder level; e.g. toe 1.0, offset 0.5 and polder 0.2 give 0.5.
                if (ditchPresent && !double.IsNaN(charOnDitch.X))
                {
                    zPointBelowDikeToeAtPolder = Math.Max(charOnDitch.Z,
                        zPointBelowDikeToeAtPolder);
                }
                else
                {
                    offsetBelowDikeToeAtPolder = Math.Max(cOffsetPhreaticLineBelowSurface, 
                        offsetBelowDikeToeAtPolder);

                    zPointBelowDikeToeAtPolder = Math.Max(waternetModelInput.WaterLevelPolder, charPolderDikeToe.Z - offsetBelowDikeToeAtPolder);
                }

                currentPhreaticLine.CalcPoints.Add(new Point2D(charPolderDikeToe.X, zPointBelowDikeToeAtPolder));
            }

            // on ditch points
            if (ditchPresent && !double.IsNaN(charOnDitch.X) && !phreaticSurfaceLinePointIsCreated)
            {
                // The ditch crossing follows the toe point.
                currentPhreaticLine.CalcPoints.Add(charOnDitch);
            }
            else if (!phreaticSurfaceLinePointIsCreated && currentPhreaticLine.CalcPoints[currentPhreaticLine.CalcPoints.Count - 1].Z > waternetModelInput.WaterLevelPolder)
            {
                double offset;
                if (waternetModelInput.UseDefaultOffsets)
                {
                    // The default offset is 0, or 0.5 for WaternetDaily clay dikes;
                    // AddPhreaticLineAlongSurfaceLevel raises it to at least 0.01.
                    offset = 0;
                    if ((waternetName == "WaternetDaily" && 
                        (waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnClay || waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)))
                    {
                        offset = 0.50;
                    }
                }
                else
                {
                    offset = waternetModelInput.PlLineOffsetBelowDikeToeAtPolder;
                }

                AddPhreaticLineAlongSurfaceLevel(currentPhreaticLine, waternetModelInput, offset);
            }

            // Closes the line with a horizontal to the right end at the last level, unless the
            // line is already there or the polder tail was added.
            if (Math.Abs(currentPhreaticLine.CalcPoints.Last().X - xCoordMax) > 0.0001 && !phreaticSurfaceLinePointIsCreated) //check if we are at end of the boundary
            {
                var nextPoint = new Point2D(xCoordMax, currentPhreaticLine.CalcPoints.Last().Z);
                currentPhreaticLine.CalcPoints.Add(nextPoint);
            }
        }

        /// <summary>
        /// Returns a NaN point when the ditch is absent or not crossed. Otherwise it returns the
        /// first crossing of polder level with the surface between DitchDikeSide and
        /// BottomDitchPolderSide.
        /// </summary>
        private static Point2D DetermineIntersectionBetweenPolderLevelAndDitch(WaternetModelInput waternetModelInput, bool isDitchPresent)
        {
            var charDitchDikeSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var charDitch = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);

            var minX = (from x in waternetModelInput.Surfaceline.Geometry.CalcPoints select x.X).Min();
            var maxX = (from x in waternetModelInput.Surfaceline.Geometry.CalcPoints select x.X).Max();
            Point2D charOnDitch = new Point2D(double.NaN, double.NaN);
            if (isDitchPresent)
            {
                var polderLevel = new Line();

                var beginPoint = new Point2D()
                {
                    X = minX,
                    Z = waternetModelInput.WaterLevelPolder
                };
                var endPoint = new Point2D()
                {
                    X = maxX,
                    Z = waternetModelInput.WaterLevelPolder
                };
                polderLevel.SetBeginAndEndPoints(beginPoint, endPoint);

                GeometryPointString surfaceLinePart = waternetModelInput.Surfaceline.Geometry.GetPart(charDitchDikeSide.X, charDitch.X);

                for (var i = 0; i < surfaceLinePart.Count - 1; i++)
                {
                    var surfaceLine = new Line(surfaceLinePart.CalcPoints[i], surfaceLinePart.CalcPoints[i + 1]);

                    charOnDitch = LineHelper.GetIntersectPoint(surfaceLine, polderLevel);

                    if (!double.IsNaN(charOnDitch.X))
                    {
                        break;
                    }
                }
            }
            return charOnDitch;
        }

        private void AddPhreaticLineAlongSurfaceLevel(GeometryPointString currentPhreaticLine, 
            WaternetModelInput waternetModelInput, double offset)
        {
            // Only the surface from the polder toe to the right end is followed.
            var surfaceLinePart = waternetModelInput.Surfaceline.Geometry.GetPart(
                waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X,
                 waternetModelInput.Surfaceline.Geometry.GetMaxX());

            var isLastPhreaticPointCreated = false;
            offset = Math.Max(cOffsetPhreaticLineBelowSurface, offset);

            for (var j = 0; j < surfaceLinePart.Count; j++)
            {
                // Each point follows the surface at the given offset but never drops below polder
                // level.
                var zPoint = Math.Max(waternetModelInput.WaterLevelPolder, surfaceLinePart.CalcPoints[j].Z - offset);
                var xPoint = surfaceLinePart.CalcPoints[j].X;

                // Once the offset surface drops under polder level, the X moves to where the
                // segment from the last PL1 point to the offset surface point crosses polder
                // level, and the walk stops. E.g. last (40, 1.0), surface (45, 0.3), offset 0.5
                // and polder 0 give about (44.17, 0).
                if (waternetModelInput.WaterLevelPolder > surfaceLinePart[j].Z - offset)
                {
                    var polderWaterLevel = new Line()
                    {
                        BeginPoint = new Point2D()
                        {
                            X = waternetModelInput.Surfaceline.Geometry.GetMinX(),
                            Z = waternetModelInput.WaterLevelPolder,
                        },
                        EndPoint = new Point2D()
                        {
                            X = waternetModelInput.Surfaceline.Geometry.GetMaxX(),
                            Z = waternetModelInput.WaterLevelPolder,
                        }
                    };

                    var surfaceLine = new Line()
                    {
                        BeginPoint = currentPhreaticLine.CalcPoints[currentPhreaticLine.CalcPoints.Count - 1],
                        EndPoint = new Point2D()
                        {
                            X = surfaceLinePart.CalcPoints[j].X,
                            Z = surfaceLinePart.CalcPoints[j].Z - offset
                        }
                    };

                    Point2D intersectPoint = LineHelper.GetIntersectPoint(polderWaterLevel, surfaceLine);
                    // Without a crossing, the surface point's own X is kept.
                    if (!double.IsNaN(intersectPoint.X))
                    {
                        xPoint = intersectPoint.X;
                    }

                    isLastPhreaticPointCreated = true;
                }

                var point = new Point2D(xPoint, zPoint);
                currentPhreaticLine.CalcPoints.Add(point);

                if (isLastPhreaticPointCreated)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the intersect point between polder level and dike
        /// </summary>
        /// <param name="polderLevel">Water level polder</param>
        /// <param name="surfaceline">Surface line</param>
        /// <returns>2D point relevant intersect</returns>
        private Point2D DetermineIntersectionBetweenPolderLevelAndDike(double polderLevel, SurfaceLine2 surfaceline)
        {
            var polderLevelLine = new Line();

            GeometryPointString clonedPoints = new GeometryPointString();
            clonedPoints.CalcPoints.AddRange(surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)));

            // The search line is horizontal at the given level across all numeric X.
            var minX = (from p in clonedPoints.CalcPoints orderby p.X select p.X).First();
            var maxX = (from p in clonedPoints.CalcPoints orderby p.X select p.X).Last();

            polderLevelLine.SetBeginAndEndPoints(
                new Point2D() { X = minX, Z = polderLevel }, 
                new Point2D() { X = maxX, Z = polderLevel });

            // Throws when the level exceeds the polder crest Z, including when other levels are
            // passed in, such as the toe offset level.
            ThrowWhenWaterLevelPolderAboveDikeTopAtPolder(polderLevel, surfaceline);
            
            // loop from dike top at river to dike toe at polder
            var maxX2 = surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X;
            var minX1 = surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
            // Only the dike between the outer crest and the polder toe is searched, left to right.
            // The first crossing wins, and null means there is none.
            GeometryPointString dikeline = surfaceline.Geometry.GetPart(maxX2, minX1);
            for (var j = 0; j < dikeline.CalcPoints.Count - 1; j++)
            {
                var surfaceLine = new Line(dikeline.CalcPoints[j], dikeline.CalcPoints[j + 1]);
                var charIntersection = LineHelper.GetIntersectPoint(surfaceLine, polderLevelLine);

                if (!double.IsNaN(charIntersection.X))
                {
                    return new Point2D(charIntersection.X, charIntersection.Z);
                }
            }

            return null;
        }

        /// <summary>
        /// Correct phreatic line below dike
        /// </summary>
        /// <param name="currentPhreaticLine">to be corrected phreatic line</param>
        /// <param name="waternetModelInput">input</param>
        private void CorrectPhreaticLineBelowDike(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput)
        {
            // The surface is checked only from just right of the second PL1 point, so this
            // correction never changes the first two points.
            var geometryLine = waternetModelInput.Surfaceline.Geometry.GetPart(currentPhreaticLine[1].X + 0.0001, waternetModelInput.Surfaceline.Geometry.GetMaxX());
            var validVerified = false;

            // Pass limit: at least 100, or PL1 points times surface points; exceeding it throws.
            var toleratedCount = Math.Max(100, currentPhreaticLine.CalcPoints.Count * waternetModelInput.Surfaceline.Geometry.Count);
            var currentCount = 0;

            // Whole passes repeat until one makes no insertion, since every insertion changes the
            // segments being tested.
            while (!validVerified)
            {
                currentCount++;
                var pointInserted = false;
                for (var i = 0; i < (currentPhreaticLine.CalcPoints.Count - 1); i++)
                {
                    var phreaticLine = new Line(currentPhreaticLine.CalcPoints[i], currentPhreaticLine.CalcPoints[i + 1]);
                    for (var j = 0; j < (geometryLine.Count - 1); j++)
                    {
                        var surfaceLine = new Line(geometryLine.CalcPoints[j], geometryLine.CalcPoints[j + 1]);
                        var intersectionPoint = LineHelper.GetIntersectPoint(phreaticLine, surfaceLine);
                        // A crossing of a PL1 segment with a surface segment above polder level +
                        // 0.01 means the line cuts through the ground there, so a point 0.01 below
                        // the crossing is inserted.
                        if (!double.IsNaN(intersectionPoint.X) && intersectionPoint.Z > (waternetModelInput.WaterLevelPolder + cOffsetPhreaticLineBelowSurface))
                        {
                            var newPoint = new Point2D(intersectionPoint.X, intersectionPoint.Z - cOffsetPhreaticLineBelowSurface);
                            // A crossing at or left of the segment start inserts nothing and ends
                            // the check of this PL1 segment.
                            if (newPoint.X > phreaticLine.BeginPoint.X)
                            {
                                currentPhreaticLine.CalcPoints.Insert(i + 1, newPoint);

                                // When the crossing coincides with a surface vertex within
                                // cEpsilon, the following PL1 point is replaced by that vertex
                                // lowered by 0.01. Otherwise the end vertex of the crossed surface
                                // segment, lowered by 0.01, is inserted, or replaces a point at
                                // the same X, when it lies no further right than the following PL1
                                // point. The line thus bends along the surface.
                                if (Equal(geometryLine.CalcPoints[j + 1].X, intersectionPoint.X))
                                {
                                    currentPhreaticLine.CalcPoints[i + 2] = new Point2D(
                                        geometryLine[j + 1].X, 
                                        geometryLine.CalcPoints[j + 1].Z - cOffsetPhreaticLineBelowSurface);
                                }
                                if (Equal(geometryLine.CalcPoints[j].X, intersectionPoint.X))
                                {
                                    currentPhreaticLine.CalcPoints[i + 2] = new Point2D(
                                        geometryLine[j].X, 
                                        geometryLine.CalcPoints[j].Z - cOffsetPhreaticLineBelowSurface);
                                }
                                else
                                {
                                    var newPoint2 = new Point2D(geometryLine.CalcPoints[j + 1].X,
                                        geometryLine.CalcPoints[j + 1].Z - cOffsetPhreaticLineBelowSurface);

                                    if (newPoint2.X <= currentPhreaticLine.CalcPoints[i + 2].X)
                                    {
                                        if (Equal(newPoint2.X, currentPhreaticLine.CalcPoints[i + 2].X))
                                        {
                                            currentPhreaticLine.CalcPoints[i + 2] = newPoint2;
                                        }
                                        else
                                        {
                                            currentPhreaticLine.CalcPoints.Insert(i + 2, newPoint2);
                                        }
                                    }
                                }

                                pointInserted = true;
                                // After an insertion, the remaining surface segments are skipped
                                // for this PL1 segment, and the next PL1 segment starts at the
                                // inserted point.
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                if (!pointInserted)
                {
                    validVerified = true;
                }

                // Ends a sequence of passes that keeps inserting points.
                if (currentCount > toleratedCount)
                {
                    throw new WaternetCreatorException(
                        LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "PLLinesCreator_ValidatePhreaticLineBelowDikeCannotSucceed"));
                }
            }
        }

        private void CorrectPhreaticAboveWaterLevelPolder(GeometryPointString aPhreaticLine, double waterLevelPolder)
        {
            // From the third point onward, any point below polder level is raised to it by setting
            // Z on the existing point objects. The first two points, normally the river start and
            // the river crossing, are left as they are, and lines of two points or fewer are
            // untouched.
            if (aPhreaticLine.Count > 2)
            {
                for (var i = 2; i < aPhreaticLine.Count; i++)
                {
                    if (aPhreaticLine[i].Z < waterLevelPolder)
                    {
                        aPhreaticLine[i].Z = waterLevelPolder;
                    }
                }
            }
        }

        private void ThrowWhenWaterLevelAboveDike(double waterLevelRiver, SurfaceLine2 surfaceLine)
        {
            var levelAtDikeTopRiver = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z;
            // A river level exactly at crest height still passes.
            if (waterLevelRiver > levelAtDikeTopRiver)
            {
                throw new WaternetCreatorException(string.Format(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "PhreaticWaterLevelShouldHaveIntersectionWithDikeAtLeastOnce"), 
                    waterLevelRiver, levelAtDikeTopRiver));
            }
        }

        private void ThrowWhenWaterLevelPolderAboveDikeTopAtPolder(double polderLevel, SurfaceLine2 surfaceLine)
        {
            var levelAtDikeTopPolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z;
            // A level exactly at polder crest height still passes.
            if (polderLevel > levelAtDikeTopPolder)
            {
                throw new WaternetCreatorException(string.Format(
                    LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "WaterlevelInPolderHigherThanDikeTopAtPolderInSurfaceLine"), polderLevel, levelAtDikeTopPolder));
            }
        }

        private void ThrowWhenDrainageConstructionNotInsideDike(WaternetModelInput waternetModelInput, SurfaceLine2 surfaceLine)
        {
            var xCoordMiddleDrainageConstruction = waternetModelInput.XCoordMiddleDrainageConstruction;
            var zCoordMiddleDrainageConstruction = waternetModelInput.ZCoordMiddleDrainageConstruction;

            var levelOfDrainageConstruction = surfaceLine.Geometry.GetZatX(xCoordMiddleDrainageConstruction);
            var dikeToePolderXCoord = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeToeAtPolder).X;
            var dikeHeelXCoord = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtPolder).X;

            // The drainage middle must lie between the polder crest X and the polder toe X, bounds
            // included, and not above the surface at its X.
            if (xCoordMiddleDrainageConstruction > dikeToePolderXCoord || 
                xCoordMiddleDrainageConstruction < dikeHeelXCoord)
            {
                throw new WaternetCreatorException(string.Format(
                    LocalizationManager.GetTranslatedText(
                        typeof(WaternetCreator), "MiddleDrainageNotBetweenDikeTopAndDikeToePolder"), 
                    xCoordMiddleDrainageConstruction, dikeHeelXCoord, dikeToePolderXCoord, 
                    surfaceLine.Name));
            }

            if (zCoordMiddleDrainageConstruction > levelOfDrainageConstruction)
            {
                throw new WaternetCreatorException(string.Format(
                    LocalizationManager.GetTranslatedText(
                        typeof(WaternetCreator), "TheDrainageNotBelowSurfaceLine"), 
                    zCoordMiddleDrainageConstruction, surfaceLine.Name));
            }
        }
    }
}
