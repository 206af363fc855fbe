/*
 * Builds the pore-pressure lines PL1 to PL4 of a dike cross-section from a WaternetModelInput,
 * each as a GeometryPointString of (X, Z) points. CreatePlLine is the entry point. PL1 follows the
 * river level to the outer slope, adds points inside the dike and at shoulder, toe, ditch and
 * polder, and is then pushed under the surface. PL2 is a straight line between two corrected
 * heads. PL3 and PL4 decay exponentially from a crest head toward PL2 and are capped where the
 * aquifer would be lifted. PL1 is kept in phreaticLine and PL2 in pl2, and the PL3/PL4 cap reads
 * both, so PL1 (and PL2 when wanted) must be built on the same instance first.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Keeps results between calls: PL1 and PL2 are written to fields and read again when PL3 or
    /// PL4 is built, so using an instance for another cross-section needs PL1 rebuilt before its
    /// PL3 or PL4.
    /// </summary>
    public class PlLinesCreator
    {
        /// <summary>
        /// Uplift factor handed to UpliftCalculator.CalculateHeadOfPlLine in DetermineMaxHead; the
        /// returned head is the cap applied to PL3 and PL4 in the uplift zone.
        /// </summary>
        private const double cUpliftFactorEquilibrium = 1.0;
        /// <summary>
        /// Tolerance in metres. It is used by Equal, by the check that lets the river-level
        /// crossing lie slightly past the river-side crest, and as the tiny x shift after point B
        /// in the SandDikeOnClay case.
        /// </summary>
        private const double cEpsilon = 0.001;
        /// <summary>
        /// Vertical gap kept between the phreatic line and the surface wherever the line is placed
        /// on or pushed under the ground; it is also the lower bound for several user offsets.
        /// </summary>
        private const double cOffsetPhreaticLineBelowSurface = 0.01;
        /// <summary>
        /// Decimals to which the inside-dike heights under the river-side slope and at the polder
        /// crest are rounded before they are compared with the polder level.
        /// </summary>
        private const int cRoundDecimals = 6;

        // Fields

        private double headAtDikeToePolderPlus20M;
        /// <summary>
        /// Together with headAtDikeToePolderPlus20M: heads of the current PL3 or PL4 at 20 m behind
        /// the polder toe (clipped to the geometry end) and at the geometry end.
        /// CreatePlLine3Or4ForDikesOnClay writes them just before the uplift adjustment, which
        /// appends them when it does no capping.
        /// </summary>
        private double headAtEndOfGeometry;
        /// <summary>
        /// Last PL1 built by CreatePlLine1. DetermineMaxHead reads its height as the phreatic
        /// level, and it is the reference for the final 1:100 slope of PL3/PL4 when no PL2 was
        /// built.
        /// </summary>
        private GeometryPointString phreaticLine;
        /// <summary>
        /// PL2 from CreatePlLine2For1DGeometry, stored even when empty. Only its nullness is
        /// tested; non-null selects the PL2 formula (CalculateHeadPl2AtX) instead of PL1 as
        /// reference line.
        /// </summary>
        private GeometryPointString pl2;

        /// <summary>
        /// Passed as VolumicWeightOfWater to the uplift calculation that caps PL3 and PL4.
        /// </summary>
        public double UnitWeightWater { get; set; }
        /// <summary>
        /// True makes PL1 start at WaterLevelRiver, false at WaterLevelRiverLow.
        /// </summary>
        public bool Inwards { get; set; }

        /// <summary>
        /// Dispatches on the line type. Any type other than Pl1 to Pl4 yields null, as do PL3 and
        /// PL4 for scenarios they do not handle. A non-null result has points coinciding within
        /// 0.0001 deleted by LineHelper before it is returned.
        /// </summary>
        public GeometryPointString CreatePlLine(PlLineType plLineType, WaternetModelInput waternetModelInput, string waternetName)
        {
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
                LineHelper.DeleteCoincidingPoints(plLine.CalcPoints, 0.0001);
            }

            return plLine;
        }

        /// <summary>
        /// Returns an empty line (not null) when the penetration length is zero or the outward head
        /// is NaN. In that case the pl2 field is left as it was, so on a fresh instance the later
        /// PL3/PL4 work takes PL1 as reference.
        /// </summary>
        private GeometryPointString CreatePlLine2(WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine2;
            if (waternetModelInput.PenetrationLength.AlmostZero() || double.IsNaN(waternetModelInput.HeadInPlLine2Outwards))
            {
                plLine2 = new GeometryPointString();
            }
            else
            {
                plLine2 = CreatePlLine2For1DGeometry(waternetModelInput);
            }

            return plLine2;
        }

        /// <summary>
        /// SandDikeOnSand and SandDikeOnClay share the exponential method with HeadInPlLine3 as
        /// outside head. ClayDikeOnSand gets a fixed four-point line, and any other scenario
        /// returns null.
        /// </summary>
        private GeometryPointString CreatePlLine3(WaternetModelInput waternetModelInput)
        {
            return waternetModelInput.DikeSoilScenario switch
            {
                DikeSoilScenario.SandDikeOnSand or
                DikeSoilScenario.SandDikeOnClay =>
                    CreatePlLine3Or4ForDikesOnClay(waternetModelInput.HeadInPlLine3, PlLineType.Pl3, waternetModelInput),
                DikeSoilScenario.ClayDikeOnSand =>
                    CreatePlLine3ForClayDikeOnSand(waternetModelInput),
                _ => null
            };
        }

        /// <summary>
        /// PL4 uses the same exponential method with HeadInPlLine4 but exists only for the two
        /// sand-dike scenarios; every other scenario returns null.
        /// </summary>
        private GeometryPointString CreatePlLine4(WaternetModelInput waternetModelInput)
        {
            return waternetModelInput.DikeSoilScenario switch
            {
                DikeSoilScenario.SandDikeOnSand or
                DikeSoilScenario.SandDikeOnClay =>
                    CreatePlLine3Or4ForDikesOnClay(waternetModelInput.HeadInPlLine4, PlLineType.Pl4, waternetModelInput),
                _ => null
            };
        }

        /// <summary>
        /// Converts the river-slope crossing to a Point2D in (X, Z). A null passes through, and
        /// CreatePlLine1 turns it into an exception.
        /// </summary>
        private Point2D DetermineIntersectionBetweenWaterLevelAndDike(double waterLevelRiver, SurfaceLine2 surfaceLine)
        {
            var pointB = DetermineIntersectionBetweenTaludRiverSideAndWaterLevel(waterLevelRiver, surfaceLine);
            if (pointB != null)
            {
                return new Point2D(pointB.X, pointB.Z);
            }

            return null;
        }

        /// <summary>
        /// Finds where a horizontal level meets the surface on the river side. It throws first when
        /// the level is above the river-side crest. It then takes the x at that height from the
        /// surface with NaN-x points removed, and accepts it only if it lies no more than cEpsilon
        /// past the DikeTopAtRiver x; otherwise it returns null.
        /// </summary>
        private GeometryPoint DetermineIntersectionBetweenTaludRiverSideAndWaterLevel(double level, SurfaceLine2 surfaceLine)
        {
            Line waterLevelAtRiverTimesDikeCrossSection = new Line();
            double surfaceLevelLeft = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X;
            double surfaceLevelRight = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).X;
            waterLevelAtRiverTimesDikeCrossSection.CreateHorizontalZLine(surfaceLevelLeft, surfaceLevelRight, level);

            ThrowWhenWaterLevelAboveDike(level, surfaceLine);

            GeometryPointString surfaceLineInLocalCoordinates = new GeometryPointString();
            surfaceLineInLocalCoordinates.CalcPoints.AddRange(surfaceLine.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)));

            double xLevelRiverMeetsDike = surfaceLineInLocalCoordinates.GetXatZ(level);

            // Example: crest x 20; a crossing at 20.0005 is accepted, while one at 20.002 is
            // rejected and yields null.
            if (xLevelRiverMeetsDike <= surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X + cEpsilon)
            {
                return new GeometryPoint(xLevelRiverMeetsDike, level);
            }

            return null;
        }

        private Point2D DetermineIntersectionBetweenPl2Or1AndFinalSlope100OfPl3(Point2D firstPointOfObliqueLine,
                                                                                double slopeOfObliqueLine,
                                                                                WaternetModelInput waternetModelInput)
        {
            var firstLineSegment = CreateObliqueLineWithSlope100(firstPointOfObliqueLine,
                                                                 slopeOfObliqueLine,
                                                                 waternetModelInput,
                                                                 10000);

            Line clayPhreaticLine = new Line();

            if (pl2 != null)
            {
                var xSecondPointOfObliqueLine = firstPointOfObliqueLine.X - 10_000;
                var xFirstPointOfObliqueLine = firstPointOfObliqueLine.X + 10_000;

                var headPl2AtFirstPoint = CalculateHeadPl2AtX(waternetModelInput, xSecondPointOfObliqueLine);
                var headPl2AtSecondPoint = CalculateHeadPl2AtX(waternetModelInput, xFirstPointOfObliqueLine);

                clayPhreaticLine.SetBeginAndEndPoints(new Point2D
                {
                    X = xSecondPointOfObliqueLine,
                    Z = headPl2AtFirstPoint
                },
                new Point2D
                {
                    X = xFirstPointOfObliqueLine,
                    Z = headPl2AtSecondPoint
                });

                var intersectPoint = LineHelper.GetIntersectPoint(clayPhreaticLine, firstLineSegment);

                // A NaN x from GetIntersectPoint marks no intersection.
                if (!double.IsNaN(intersectPoint.X))
                {
                    return new Point2D(intersectPoint.X, intersectPoint.Z);
                }
            }
            else
            {
                // Only PL1 from the start point rightward is searched, segment by segment, and the
                // first segment crossed by the oblique line wins.
                var part = phreaticLine.GetPart(firstPointOfObliqueLine.X, firstPointOfObliqueLine.X + 10_000);

                for (int i = 0; i < part.CalcPoints.Count - 1; i++)
                {
                    clayPhreaticLine = new Line(part.CalcPoints[i], part.CalcPoints[i + 1]);

                    var intersectPoint = LineHelper.GetIntersectPoint(clayPhreaticLine, firstLineSegment);

                    if (!double.IsNaN(intersectPoint.X))
                    {
                        return new Point2D(intersectPoint.X, intersectPoint.Z);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a straight line through the start point reaching deltaX to either side, with
        /// gradient 1/slope. The sign turns it toward the reference: downward to the right when PL2
        /// (or PL1 if there is no PL2) lies below the start point, upward otherwise. Example: start
        /// (50, 3), slope 100, deltaX 10000, reference height 1 gives sign -1 and ends (-9950, 103)
        /// and (10050, -97).
        /// </summary>
        private Line CreateObliqueLineWithSlope100(Point2D firstPointOfObliqueLine,
                                                   double slopeOfObliqueLine,
                                                   WaternetModelInput waternetModelInput,
                                                   double deltaX)
        {
            var obliqueLine = new Line();

            double sign;

            if (pl2 != null)
            {
                if (CalculateHeadPl2AtX(waternetModelInput, firstPointOfObliqueLine.X) < firstPointOfObliqueLine.Z)
                {
                    sign = -1.0;
                }
                else
                {
                    sign = 1.0;
                }
            }
            else if (phreaticLine.GetZatX(firstPointOfObliqueLine.X) < firstPointOfObliqueLine.Z)
            {
                sign = -1.0;
            }
            else
            {
                sign = 1.0;
            }

            var xLeftPoint = firstPointOfObliqueLine.X - deltaX;
            var zLeftPoint = firstPointOfObliqueLine.Z + (sign * (xLeftPoint - firstPointOfObliqueLine.X) / slopeOfObliqueLine);

            var xRightPoint = firstPointOfObliqueLine.X + deltaX;
            var zRightPoint = firstPointOfObliqueLine.Z + (sign * (xRightPoint - firstPointOfObliqueLine.X) / slopeOfObliqueLine);

            obliqueLine.SetBeginAndEndPoints(new Point2D
            {
                X = xLeftPoint,
                Z = zLeftPoint

            }, new Point2D
            {
                X = xRightPoint,
                Z = zRightPoint
            });

            return obliqueLine;
        }

        /// <summary>
        /// Equality of two coordinates within cEpsilon (difference strictly below 0.001), used when
        /// matching crossing x values to surface vertices.
        /// </summary>
        private static bool Equal(double value1, double value2)
        {
            return Math.Abs(value1 - value2) < cEpsilon;
        }

        /// <summary>
        /// Builds PL1 from river to polder. It starts at the leftmost surface x at river level,
        /// adds point B where that level meets the outer slope, then inside-dike points and
        /// shoulder, toe and polder points. Afterwards it raises points after B to polder level,
        /// keeps the line under the surface, imposes minimum levels at both crest points, and
        /// stores the result in phreaticLine for PL3/PL4.
        /// </summary>
        private GeometryPointString CreatePlLine1(WaternetModelInput waternetModelInput, string waternetName)
        {
            GeometryPoint dikeTopAtRiver = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            GeometryPoint dikeTopAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            // Leftmost x of the surface after dropping NaN-x points; First throws when none are
            // left.
            double xValueRiverSide = waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).OrderBy(p => p.X).First().X;

            GeometryPointString currentPhreaticLine = new GeometryPointString();

            var waterLevelRiver = Inwards ? waternetModelInput.WaterLevelRiver : waternetModelInput.WaterLevelRiverLow;
            // The river level is raised to the outside surface level when it lies lower, and a NaN
            // level stays NaN because the clamp returns NaN input unchanged. Example: level 1.0
            // with outside surface level 2.0 becomes 2.0.
            if (!double.IsNaN(EnsureWaterLevelIsAboveRiverBottom(waterLevelRiver, waternetModelInput.Surfaceline)))
            {
                waterLevelRiver = EnsureWaterLevelIsAboveRiverBottom(waterLevelRiver, waternetModelInput.Surfaceline);
            }

            currentPhreaticLine.CalcPoints.Add(new Point2D(xValueRiverSide, waterLevelRiver));

            // Null here means the level found no crossing at or before the river-side crest, which
            // stops PL1 with a translated exception.
            Point2D pointB = DetermineIntersectionBetweenWaterLevelAndDike(waterLevelRiver, waternetModelInput.Surfaceline);
            if (pointB == null)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "DetermineIntersectionBetweenWaterLevelAndDikeFailed"));
            }

            // B is not added again when it equals the start point under Point2D equality, e.g.
            // when the level meets the surface at the leftmost point.
            if (!currentPhreaticLine.CalcPoints.Contains(pointB))
            {
                currentPhreaticLine.CalcPoints.Add(pointB);
            }

            // Order matters. The inside-dike step takes its offsets and x from the last point (B),
            // and the shoulder step checks whether that step already ended the line at the
            // geometry end.
            CreatePhreaticLineSegmentsInsideDikeForRingtoetsWti2017(currentPhreaticLine, waternetModelInput);

            CreatePhreaticLineSegmentsInShoulderAndPolderForRingtoetsWti2017(currentPhreaticLine, waternetModelInput, waternetName);

            currentPhreaticLine.CondensePoints();

            // phreatic line naast de dijk boven freatischeWaterLevelPolder verwijderen
            CorrectPhreaticAboveWaterLevelPolder(currentPhreaticLine, waternetModelInput.WaterLevelPolder);

            // voorkomen dat lijn door onderkant dijk heen komt
            CorrectPhreaticLineBelowDike(currentPhreaticLine, waternetModelInput);

            currentPhreaticLine.CondensePoints();

            // The line is sorted before its height at the river-side crest is read and again after
            // the crest point is added, so the new point lands in x order. The crest point takes
            // the higher of the line height and the minimum, e.g. 2.3 against 2.5 gives 2.5.
            currentPhreaticLine.SortPointsByXAscending();
            double zAtDikeTopRiverSide = Math.Max(currentPhreaticLine.GetZatX(dikeTopAtRiver.X), waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver);
            currentPhreaticLine.CalcPoints.Add(new Point2D(dikeTopAtRiver.X, zAtDikeTopRiverSide));
            currentPhreaticLine.SortPointsByXAscending();

            // At the polder crest, sand dikes with default offsets always get a point at the
            // higher of the line height and the minimum. Otherwise a point is added only when the
            // line is below the minimum, e.g. height 1.8 with minimum 2.0 adds (x, 2.0).
            double zAtDikeTopPolder = currentPhreaticLine.GetZatX(dikeTopAtPolder.X);
            bool phreaticLineIsAlreadyComplete = false;
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
            {
                if (waternetModelInput.UseDefaultOffsets)
                {
                    double zAtDikeTopPolderPoint = Math.Max(zAtDikeTopPolder, waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder);
                    currentPhreaticLine.CalcPoints.Add(new Point2D(dikeTopAtPolder.X, zAtDikeTopPolderPoint));
                    currentPhreaticLine.SortPointsByXAscending();
                    phreaticLineIsAlreadyComplete = true;
                }
            }

            if (!phreaticLineIsAlreadyComplete)
            {
                if (zAtDikeTopPolder < waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder)
                {
                    currentPhreaticLine.CalcPoints.Add(new Point2D(dikeTopAtPolder.X, waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder));
                    currentPhreaticLine.SortPointsByXAscending();
                }
            }

            // voorkomen dat lijn door onderkant dijk heen komt
            CorrectPhreaticLineBelowDike(currentPhreaticLine, waternetModelInput);

            // Final condensing after the second below-surface correction, which has to follow the
            // crest points because those may lie above the surface.
            currentPhreaticLine.CondensePoints();

            // Stored for DetermineMaxHead and for the final-slope search of PL3/PL4.
            phreaticLine = currentPhreaticLine;

            return currentPhreaticLine;
        }

        /// <summary>
        /// Returns the higher of the river level and the SurfaceLevelOutside height; a NaN input
        /// comes back NaN.
        /// </summary>
        private double EnsureWaterLevelIsAboveRiverBottom(double riverLevel, SurfaceLine2 surfaceline)
        {
            if (!double.IsNaN(riverLevel))
            {
                riverLevel = Math.Max(
                    surfaceline.CharacteristicPoints.GetGeometryPoint(
                        CharacteristicPointType.SurfaceLevelOutside).Z,
                    riverLevel);
            }

            return riverLevel;
        }

        /// <summary>
        /// Returns the 1D soil column that the 2D profile gives at the x coordinate.
        /// </summary>
        private SoilProfile1D GetSoilProfileBelowPoint(SoilProfile2D soilProfile2D, double xCoordinate)
        {
            return soilProfile2D.GetSoilProfile1D(xCoordinate, false);
        }

        /// <summary>
        /// Builds PL2 from the 1D column below the polder crest. Without a 2D profile it returns an
        /// empty line. With one, it throws if the column has no aquifer, and otherwise adds two
        /// points (leftmost x at CorrectedHeadInPlLine2Outwards, rightmost x at
        /// CorrectedHeadInPlLine2Inwards) only when the penetration length is positive and the
        /// criterion below holds.
        /// </summary>
        private GeometryPointString CreatePlLine2For1DGeometry(WaternetModelInput waternetModelInput)
        {
            SoilProfile1D actualSoilProfile = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D,
                                           waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(
                                               CharacteristicPointType.DikeTopAtPolder).X)
                : null;

            GeometryPointString plLine = new GeometryPointString();

            if (actualSoilProfile != null)
            {
                var aquiferLayers = actualSoilProfile.GetAquiferLayers();

                ThrowWhenNoAquiferLayersPresent(aquiferLayers);

                //2de criterium: de ondergrens van het watervoerend pakket onder de waterkerende laag
                if (waternetModelInput.PenetrationLength > 0 && aquiferLayers.Count > 0)
                {
                    // Layers whose top is above the BottomAquiferLayer top and, when an in-between
                    // aquifer exists, below its top; the first of them in the profile's layer
                    // order is used next.
                    List<SoilLayer1D> aquiferLayersTopBelowIntermediateLayer = actualSoilProfile.Layers.Cast<SoilLayer1D>().Where(layer =>
                        (actualSoilProfile.InBetweenAquiferLayer == null || layer.TopLevel < actualSoilProfile.InBetweenAquiferLayer.TopLevel) &&
                        layer.TopLevel > actualSoilProfile.BottomAquiferLayer.TopLevel).ToList();

                    //3de criterium: de ondergrens van het watervoerend pakket ligt onder de onderkant van het relevante zand/grind laag

                    if (aquiferLayersTopBelowIntermediateLayer.Count > 0 &&
                        (actualSoilProfile.BottomAquiferLayer.TopLevel + waternetModelInput.PenetrationLength) <= aquiferLayersTopBelowIntermediateLayer.First().TopLevel)
                    {
                        // Criterion: bottom aquifer top plus penetration length must not exceed
                        // that first layer's top. Example: bottom aquifer top -10, penetration 2,
                        // first layer top -7: -8 <= -7, so both points are added; with a top of
                        // -8.5 the line stays empty.
                        plLine.CalcPoints.Add(new Point2D(waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).First().X, waternetModelInput.CorrectedHeadInPlLine2Outwards));
                        plLine.CalcPoints.Add(new Point2D(waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).Last().X, waternetModelInput.CorrectedHeadInPlLine2Inwards));
                    }
                }
            }

            // Stored even when empty, so later PL3/PL4 work takes the PL2 branch.
            pl2 = plLine;

            return plLine;
        }

        /// <summary>
        /// An empty aquifer list throws a translated WaternetCreatorException.
        /// </summary>
        private static void ThrowWhenNoAquiferLayersPresent(IList<SoilLayer1D> aquiferLayers)
        {
            if (aquiferLayers.Count == 0)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "SoilProfileContainsNoAquiferLayers"));
            }
        }

        /// <summary>
        /// Fixed four-point PL3 for ClayDikeOnSand: leftmost surface x and the river-side toe at
        /// WaterLevelRiver, then the polder-side toe and the last surface point at their surface
        /// heights. Only the river-side toe is checked for presence.
        /// </summary>
        private GeometryPointString CreatePlLine3ForClayDikeOnSand(WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine = new GeometryPointString();

            if (!waternetModelInput.Surfaceline.HasAnnotation(CharacteristicPointType.DikeToeAtRiver))
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "CharacteristicPointDikeToeAtRiverNotDefined"));
            }

            Point2D crestOutside = new Point2D
            {
                X = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                    Where(p => !double.IsNaN(p.X)).First().X,
                Z = waternetModelInput.WaterLevelRiver
            };
            plLine.CalcPoints.Add(crestOutside);

            Point2D toeOutside = new Point2D
            {
                X = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeToeAtRiver).X,
                Z = waternetModelInput.WaterLevelRiver
            };
            plLine.CalcPoints.Add(toeOutside);

            Point2D toeInside = new Point2D
            {
                X = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeToeAtPolder).X,
                Z = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(
                        CharacteristicPointType.DikeToeAtPolder).Z
            };
            plLine.CalcPoints.Add(toeInside);

            Point2D end = new Point2D
            {
                X = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                    Where(p => !double.IsNaN(p.X)).Last().X,
                Z = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                    Where(p => !double.IsNaN(p.X)).Last().Z
            };
            plLine.CalcPoints.Add(end);

            plLine.CondensePoints();

            return plLine;
        }

        /// <summary>
        /// Exponential PL3/PL4 for sand dikes. All four dike characteristic points must be
        /// annotated and a soil column must exist below the polder crest, else it throws; the
        /// aquifer lookup runs next and throws when the needed aquifer is absent. When
        /// LeakageLengthInwardsPl3 is NaN the line stays empty. Otherwise points go at river start
        /// and river toe (outside head), river crest, polder crest and polder toe, and the polder
        /// side is then extended by the uplift adjustment.
        /// </summary>
        private GeometryPointString CreatePlLine3Or4ForDikesOnClay(double headOutside,
                                                                   PlLineType plLineType,
                                                                   WaternetModelInput waternetModelInput)
        {
            GeometryPointString plLine = new GeometryPointString();

            double riverStart = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                Where(p => !double.IsNaN(p.X)).First().X;
            double riverEnd = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                Where(p => !double.IsNaN(p.X)).Last().X;

            GeometryPoint crest = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            GeometryPoint toeOutside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            GeometryPoint crestInside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            GeometryPoint toeInside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);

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

            SoilProfile1D actualSoilProfile = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D,
                                           crestInside.X)
                : null;

            if (actualSoilProfile == null)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                    typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            bool isHighestAquiferRequired = waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand;

            if (GetRelevantAquiferLayer(plLineType, actualSoilProfile, isHighestAquiferRequired) != null &&
                !double.IsNaN(waternetModelInput.LeakageLengthInwardsPl3))
            {
                plLine.CalcPoints.Add(new Point2D(riverStart, headOutside));

                plLine.CalcPoints.Add(new Point2D(toeOutside.X, headOutside));

                double headOutsideAtTopDike = CalculateHeadPl3OrPl4AtTopDikeOutside(waternetModelInput, plLineType);

                plLine.CalcPoints.Add(new Point2D(crest.X, headOutsideAtTopDike));

                double headCrestInside = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, crestInside.X);
                plLine.CalcPoints.Add(new Point2D(crestInside.X, headCrestInside));

                double headToeInside = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, toeInside.X);
                plLine.CalcPoints.Add(new Point2D(toeInside.X, headToeInside));

                // End of the 20 m zone behind the polder toe, clipped to the geometry end: toe 40
                // with end 55 gives 55. Both head fields must be set before the adjustment call,
                // which reads them when it does not cap.
                double xInside = Math.Min(toeInside.X + 20, riverEnd);

                headAtDikeToePolderPlus20M = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xInside);
                headAtEndOfGeometry = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, riverEnd);

                AdjustLineDueToUpliftForRingtoetsWti2017Method(plLine, plLineType, waternetModelInput);
            }

            plLine.CondensePoints();

            return plLine;
        }

        /// <summary>
        /// PL2 height on the straight line through (leftmost x, CorrectedHeadInPlLine2Outwards) and
        /// (rightmost x, CorrectedHeadInPlLine2Inwards); x outside that range is extrapolated.
        /// Example: x 0 to 100 with heads 3 and 1 gives slope -0.02, so x 25 gives 2.5. It uses the
        /// input heads, not the pl2 field.
        /// </summary>
        private double CalculateHeadPl2AtX(WaternetModelInput waternetModelInput, double x)
        {
            double xleft = waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).First().X;
            double xright = waternetModelInput.Surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)).Last().X;
            double a = (waternetModelInput.CorrectedHeadInPlLine2Outwards - waternetModelInput.CorrectedHeadInPlLine2Inwards) / (xleft - xright);
            double head = waternetModelInput.CorrectedHeadInPlLine2Outwards + a * (x - xleft);
            return head;
        }

        /// <summary>
        /// Head = (crest head - PL2 at crest) * exp(-(x - crest x) / leakage length) + PL2 at x, so
        /// the excess over PL2 decays inward. Example: excess 2, leakage 50, x 50 m past the crest,
        /// PL2 there 1.5: 2 * 0.368 + 1.5 ≈ 2.24. Left of the crest the exponent is positive and
        /// the excess grows.
        /// </summary>
        private double CalculateHeadPl3OrPl4AtX(WaternetModelInput waternetModelInput,
                                                PlLineType plLineType,
                                                double x)
        {
            double lambdaClayInlet;
            if (plLineType == PlLineType.Pl3)
            {
                lambdaClayInlet = waternetModelInput.LeakageLengthInwardsPl3;
            }
            else
            {
                lambdaClayInlet = waternetModelInput.LeakageLengthInwardsPl4;
            }

            double headOutsideAtTopDike = CalculateHeadPl3OrPl4AtTopDikeOutside(waternetModelInput, plLineType);

            var crestRiverside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            double headPl2AtCrestRiverSide = CalculateHeadPl2AtX(waternetModelInput, crestRiverside.X);
            double headPl2AtX = CalculateHeadPl2AtX(waternetModelInput, x);

            double distanceFromCrestRiverSide = x - crestRiverside.X;

            double head = (headOutsideAtTopDike - headPl2AtCrestRiverSide) *
                          Math.Pow(Math.E, -distanceFromCrestRiverSide / lambdaClayInlet) +
                          headPl2AtX;
            return head;
        }

        /// <summary>
        /// Head at the river-side crest: (WaterLevelRiver - average river level) / (1 + outlet
        /// leakage / inlet leakage) + PL2 at the crest. A NaN average falls back to
        /// CorrectedHeadInPlLine2Outwards. Example: river 5, average 2, outlet 30, inlet 60 gives 3
        /// / 1.5 = 2, plus PL2 1.8 gives 3.8.
        /// </summary>
        private double CalculateHeadPl3OrPl4AtTopDikeOutside(WaternetModelInput waternetModelInput,
                                                             PlLineType plLineType)
        {
            double lambdaClayInlet;
            double lambdaClayOutlet;

            if (plLineType == PlLineType.Pl3)
            {
                lambdaClayInlet = waternetModelInput.LeakageLengthInwardsPl3;
                lambdaClayOutlet = waternetModelInput.LeakageLengthOutwardsPl3;
            }
            else
            {
                lambdaClayInlet = waternetModelInput.LeakageLengthInwardsPl4;
                lambdaClayOutlet = waternetModelInput.LeakageLengthOutwardsPl4;
            }

            double averageRiverLevel =
                !double.IsNaN(waternetModelInput.WaterLevelRiverAverage)
                ? waternetModelInput.WaterLevelRiverAverage
                : waternetModelInput.CorrectedHeadInPlLine2Outwards;
            GeometryPoint crest = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            double headPl2AtCrest = CalculateHeadPl2AtX(waternetModelInput, crest.X);

            double levelOutsideAtCrest = (waternetModelInput.WaterLevelRiver - averageRiverLevel) /
                                         (1 + lambdaClayOutlet / lambdaClayInlet) +
                                         headPl2AtCrest;

            return levelOutsideAtCrest;
        }

        /// <summary>
        /// Upper limit for the PL3/PL4 head at x: the head UpliftCalculator gives for the relevant
        /// aquifer at uplift factor 1, with PL1 height at x as phreatic level and the column top as
        /// surface level. double.MaxValue means no limit; it is returned when there is no soil
        /// column or the aquifer lookup throws. Reads phreaticLine, so PL1 must exist.
        /// </summary>
        private double DetermineMaxHead(double xCoor, PlLineType plLineType, WaternetModelInput waternetModelInput)
        {
            SoilProfile1D actualSoilProfile = waternetModelInput.SoilProfile2D != null
                ? GetSoilProfileBelowPoint(waternetModelInput.SoilProfile2D, xCoor)
                : null;

            if (actualSoilProfile == null)
            {
                return double.MaxValue;
            }

            bool isHighestAquiferRequired;
            SoilLayer1D relevantAquifer;

            // Any exception from the aquifer lookup becomes no limit here, whereas in
            // CreatePlLine3Or4ForDikesOnClay the same lookup's exception propagates.
            try
            {
                isHighestAquiferRequired = waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand;
                relevantAquifer = this.GetRelevantAquiferLayer(plLineType, actualSoilProfile, isHighestAquiferRequired);
            }
            catch
            {
                return double.MaxValue;
            }

            UpliftCalculator upliftCalculator = new UpliftCalculator()
            {
                PhreaticLevel = phreaticLine.GetZatX(xCoor),
                SoilProfile = actualSoilProfile,
                SurfaceLevel = actualSoilProfile.TopLevel,
                TopOfLayerToBeEvaluated = relevantAquifer.TopLevel,
                UpLiftTopLevel = relevantAquifer.TopLevel,
                VolumicWeightOfWater = UnitWeightWater,
            };

            return upliftCalculator.CalculateHeadOfPlLine(cUpliftFactorEquilibrium);
        }

        /// <summary>
        /// Caps PL3/PL4 behind the polder toe where its head would exceed the uplift limit. It
        /// scans rightward from the toe in 0.5 m steps to the first uplift x, and moves that back
        /// to the dike-side ditch edge if it lies beyond it. Over the next 20 m it samples heads at
        /// soil-geometry x values plus 0.5 m fill points, each capped by DetermineMaxHead, and, if
        /// short of the end, slopes 1:100 toward PL2 or PL1. Without uplift, or with adjustment
        /// off, it appends the two stored heads.
        /// </summary>
        private void AdjustLineDueToUpliftForRingtoetsWti2017Method(GeometryPointString plLine,
                                                                    PlLineType plLineType,
                                                                    WaternetModelInput waternetModelInput)
        {
            const double stepSize = 0.5;
            const double maximumLength = 20.0;

            GeometryPoint ditchDikeSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            GeometryPoint bottomDitchDikeSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
            double x = 0.0;
            double maxHead = 0.0;
            double xDikeToePolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
            double xRightMostPoint = waternetModelInput.Surfaceline.Geometry.CalcPoints.
                Where(p => !double.IsNaN(p.X)).Last().X;

            bool upLiftDetected = false;
            // A ditch counts only when both DitchDikeSide and BottomDitchDikeSide exist with a
            // numeric x.
            bool ditchIsPresent = ditchDikeSide != null && !double.IsNaN(ditchDikeSide.X) &&
                                  bottomDitchDikeSide != null && !double.IsNaN(bottomDitchDikeSide.X);

            // Tested x values: with toe 40 and end 60 they run 40, 40.5, ..., 59.5. The loop stops
            // at the first x whose head exceeds the limit, and x keeps the last tested value.
            double xLeft = xDikeToePolder - stepSize;
            while (!upLiftDetected && xLeft + stepSize < xRightMostPoint)
            {
                xLeft += stepSize;
                x = xLeft;
                maxHead = DetermineMaxHead(x, plLineType, waternetModelInput);
                upLiftDetected = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, x) > maxHead;
            }

            if (upLiftDetected && ditchIsPresent)
            {
                // Uplift found beyond the dike-side ditch edge is moved back to that edge, and the
                // limit is recomputed there.
                if (x > ditchDikeSide.X)
                {
                    x = ditchDikeSide.X;
                    maxHead = DetermineMaxHead(x, plLineType, waternetModelInput);
                }
            }

            if (upLiftDetected && waternetModelInput.AdjustPl3And4ForUplift)
            {
                // Zone end: 20 m after the uplift x, or 20 m after the ditch edge when a ditch
                // exists, clipped to the geometry end.
                double xRight = x + maximumLength;
                if (ditchIsPresent)
                {
                    xRight = ditchDikeSide.X + maximumLength;
                }

                if (xRight > xRightMostPoint)
                {
                    xRight = xRightMostPoint;
                }

                var xRightHead = DetermineMaxHead(xRight, plLineType, waternetModelInput);

                // When the head is still above the limit at the end of the zone, any points
                // right of the toe are dropped, so the capped points take their place.
                if (CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xRight) > xRightHead)
                {
                    plLine.CalcPoints.RemoveAll(p => p.X > xDikeToePolder + 0.0001);
                }

                double headAtLeft = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, x);
                headAtLeft = Math.Min(headAtLeft, maxHead);

                // Uplift at the toe itself: the last point, which is the caller's toe point, is
                // dropped so the capped point takes its place.
                if (Math.Abs(x - xDikeToePolder) < 0.0001)
                {
                    plLine.CalcPoints.Remove(plLine.CalcPoints.Last());
                }

                plLine.CalcPoints.Add(new Point2D(x, headAtLeft));

                double headAtRight = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, xRight);
                headAtRight = Math.Min(headAtRight, xRightHead);

                plLine.CalcPoints.Add(new Point2D(xRight, headAtRight));

                // Collects distinct x values, rounded to 3 decimals, of soil-geometry points (or
                // surface points without a 2D profile) strictly between the zone ends, then adds
                // both ends.
                List<double> intersectionPointsOutSideInside = new List<double>();

                List<Point2D> soilProfile = waternetModelInput.SoilProfile2D != null ? waternetModelInput.SoilProfile2D.Geometry.Points.ToList() : waternetModelInput.Surfaceline.Geometry.CalcPoints;
                foreach (var currentPoint in soilProfile)
                {
                    if (!double.IsNaN(currentPoint.X))
                    {
                        if (currentPoint.X > x && currentPoint.X < xRight)
                        {
                            if (!intersectionPointsOutSideInside.Contains(Math.Round(currentPoint.X, 3)))
                            {
                                intersectionPointsOutSideInside.Add(Math.Round(currentPoint.X, 3));
                            }
                        }
                    }
                }

                intersectionPointsOutSideInside.Add(x);
                intersectionPointsOutSideInside.Add(xRight);

                intersectionPointsOutSideInside.Sort();
                soilProfile.Sort();

                // Fills gaps over 0.5 m. Inserted values are revisited, so every final gap is at
                // most 0.5. Example: 10 and 11.2 get 10.5 inserted, then 10.85, since the midpoint
                // of 10.5 and 11.2 is below 11.0.
                for (int i = 0; i < intersectionPointsOutSideInside.Count - 1; i++)
                {
                    if ((intersectionPointsOutSideInside[i + 1] - intersectionPointsOutSideInside[i]) > stepSize)
                    {
                        intersectionPointsOutSideInside.Insert(i + 1, Math.Min(intersectionPointsOutSideInside[i] + stepSize, (intersectionPointsOutSideInside[i] + intersectionPointsOutSideInside[i + 1]) / 2));
                    }
                }

                // Each sample gets the smaller of the exponential head and the uplift limit at
                // that x.
                foreach (var currentX in intersectionPointsOutSideInside)
                {
                    double head = CalculateHeadPl3OrPl4AtX(waternetModelInput, plLineType, currentX);

                    double zbound = DetermineMaxHead(currentX, plLineType, waternetModelInput);

                    head = Math.Min(head, zbound);

                    plLine.CalcPoints.Add(new Point2D(currentX, head));
                }

                // Sorted with Point2D's own ordering, then thinned by RemoveUnnecessaryPoints.
                plLine.CalcPoints.Sort();

                plLine.RemoveUnnecessaryPoints();

                var lastPoint = plLine.CalcPoints.Last();
                // When the line stops short of the geometry end, it continues on a 1:100 slope
                // from its last point toward PL2 (or PL1 without PL2). headPhreaticLinePoint3 is
                // that reference's height at the end.
                if (Math.Abs(plLine.CalcPoints.Last().X - xRightMostPoint) > 0.0001)
                {
                    double headPhreaticLinePoint3;

                    if (pl2 != null)
                    {
                        headPhreaticLinePoint3 = CalculateHeadPl2AtX(waternetModelInput, xRightMostPoint);
                    }
                    else
                    {
                        headPhreaticLinePoint3 = phreaticLine.GetZatX(xRightMostPoint);
                    }

                    Point2D intersectPoint = DetermineIntersectionBetweenPl2Or1AndFinalSlope100OfPl3(lastPoint, 100.0, waternetModelInput);

                    // If the slope meets the reference only beyond the end, the end point lies on
                    // the slope: last point (60, 3.0), end 80 and PL2 below give 3.0 - 20/100 =
                    // 2.8. Otherwise the intersection, if any, and the reference height at the end
                    // are appended.
                    if (intersectPoint != null && intersectPoint.X > xRightMostPoint)
                    {
                        double zPoint4;
                        if (CalculateHeadPl2AtX(waternetModelInput, lastPoint.X) < lastPoint.Z)
                        {
                            zPoint4 = lastPoint.Z - (xRightMostPoint - lastPoint.X) / 100.0;
                        }
                        else
                        {
                            zPoint4 = lastPoint.Z + (xRightMostPoint - lastPoint.X) / 100.0;
                        }

                        plLine.CalcPoints.Add(new Point2D(xRightMostPoint, zPoint4));
                    }
                    else
                    {
                        if (intersectPoint != null)
                        {
                            plLine.CalcPoints.Add(intersectPoint);
                        }

                        plLine.CalcPoints.Add(new Point2D(xRightMostPoint, headPhreaticLinePoint3));
                    }
                }
            }
            else
            {
                // No capping: the line continues to toe + 20 m (clipped) and to the end, using the
                // heads stored by the caller.
                double xInside = Math.Min(xDikeToePolder + maximumLength, xRightMostPoint);
                plLine.CalcPoints.Add(new Point2D(xInside, headAtDikeToePolderPlus20M));
                plLine.CalcPoints.Add(new Point2D(xRightMostPoint, headAtEndOfGeometry));
            }

            plLine.CalcPoints.Sort();
        }

        /// <summary>
        /// Picks the aquifer. PL3 takes the top aquifer when the flag is true, else the bottom one,
        /// and PL4 takes the in-between aquifer. Other line types and a missing layer throw, so the
        /// result is never null.
        /// </summary>
        private SoilLayer1D GetRelevantAquiferLayer(PlLineType type, SoilProfile1D actualSoilProfile, bool sandDikeOnSand)
        {
            IList<SoilLayer1D> aquiferLayers = actualSoilProfile.GetAquiferLayers();
            SoilLayer1D layer;
            switch (type)
            {
                case PlLineType.Pl3:
                    layer = sandDikeOnSand
                                ? actualSoilProfile.TopAquiferLayer
                                : actualSoilProfile.BottomAquiferLayer;
                    break;

                case PlLineType.Pl4:
                    //the 'sandier' aquifer is taken
                    layer = actualSoilProfile.InBetweenAquiferLayer;
                    break;

                default:
                    throw new WaternetCreatorException(string.Format(
                        LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "InvalidPL_LineTypeForCreationPL_Line3or4"), type));
            }

            if (layer == null)
            {
                throw new WaternetCreatorException(string.Format(
                    LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "SoilProfileContainsNoRelevantAquiferLayer"), actualSoilProfile.Name));
            }

            return layer;
        }

        /// <summary>
        /// Adds up to two points inside the dike after B: one under the river-side slope and one at
        /// the polder crest. Either step may instead end the line at polder level, using the
        /// crossing with the polder-side slope plus the geometry end, and the rest is then skipped.
        /// Offsets come from the input, or from defaults per scenario when UseDefaultOffsets is
        /// set.
        /// </summary>
        private void CreatePhreaticLineSegmentsInsideDikeForRingtoetsWti2017(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput)
        {
            bool polderLevelWasAdded = false;

            var intersectionBetweenPolderLevelAndDike = DetermineIntersectionBetweenPolderLevelAndDike(waternetModelInput.WaterLevelPolder,
                waternetModelInput.Surfaceline);

            double offsetPhreaticLineBelowPointB = 0.0;
            double offsetPhreaticLineBelowDikeTopAtPolder = 0.0;
            var dikeTopAtRiver = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var dikeTopAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var lastPoint = currentPhreaticLine.CalcPoints.Last();
            var lastPointXValue = waternetModelInput.Surfaceline.Geometry.CalcPoints.Max(x => x.X);

            if (!waternetModelInput.UseDefaultOffsets)
            {
                offsetPhreaticLineBelowPointB = waternetModelInput.PlLineOffsetBelowPointBRingtoetsWti2017;
                offsetPhreaticLineBelowDikeTopAtPolder = waternetModelInput.PlLineOffsetBelowDikeTopAtPolder;
            }
            else
            {
                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
                {
                    // Defaults for the sand-aquifer scenarios are 1.0 below B and 1.5 below the
                    // polder crest. SandDikeOnClay uses half the height between the last point and
                    // the polder toe below B and no crest offset; B at 4.0 with toe 1.0 gives 1.5.
                    offsetPhreaticLineBelowPointB = 1.0;
                    offsetPhreaticLineBelowDikeTopAtPolder = 1.5;
                }

                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay)
                {
                    offsetPhreaticLineBelowPointB = 0.5 * (lastPoint.Z - dikeToeAtPolder.Z);
                }
            }

            // x of the first inside point: 1 m right of the last point, or cEpsilon right of it
            // for SandDikeOnClay, and never beyond the polder crest.
            double xValueLinePhreaticUnderRiver;
            if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay)
            {
                xValueLinePhreaticUnderRiver = Math.Min(currentPhreaticLine.CalcPoints.Last().X + cEpsilon, dikeTopAtPolder.X);
            }
            else
            {
                xValueLinePhreaticUnderRiver = Math.Min(currentPhreaticLine.CalcPoints.Last().X + 1, dikeTopAtPolder.X);
            }

            // Straight-line interpolation between the two crest minimum levels: minimums 3 at x 20
            // and 2 at x 30 give 2.5 at x 25.
            var zValueOfAPointForDikeBottom = (waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder - waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver) /
                                              (dikeTopAtPolder.X - dikeTopAtRiver.X) *
                                              (xValueLinePhreaticUnderRiver - dikeTopAtRiver.X) +
                                              waternetModelInput.MinimumLevelPhreaticLineAtDikeTopRiver;

            // Create phreatic line for inside of the dike
            var zValueLinePhreaticUnderRiverTaludRiverSide = Math.Round(
                Math.Min(
                    waternetModelInput.Surfaceline.Geometry.GetZatX(xValueLinePhreaticUnderRiver) - cOffsetPhreaticLineBelowSurface,
                    Math.Max(waternetModelInput.WaterLevelRiver - offsetPhreaticLineBelowPointB, zValueOfAPointForDikeBottom)),
                cRoundDecimals);

            // Polder-crest height: river level minus the crest offset, rounded, and not below the
            // crest minimum.
            var zValueLinePhreaticUnderRiverTaludPolderSide = Math.Max(
                Math.Round(waternetModelInput.WaterLevelRiver - offsetPhreaticLineBelowDikeTopAtPolder, cRoundDecimals),
                waternetModelInput.MinimumLevelPhreaticLineAtDikeTopPolder);

            // The river-side point's height is the lower of surface minus 0.01 and the higher of
            // river level minus offset and the interpolated minimum, rounded. Example: surface
            // 5.0, river 4.0, offset 1.0, minimum 2.5 give min(4.99, max(3.0, 2.5)) = 3.0. Below
            // polder level, the line ends at the polder crossing when one exists, else gets a
            // point at polder level. SandDikeOnSand with default offsets adds no point here.
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver))
            {
                if (zValueLinePhreaticUnderRiverTaludRiverSide < waternetModelInput.WaterLevelPolder)
                {
                    if (intersectionBetweenPolderLevelAndDike != null)
                    {
                        currentPhreaticLine.CalcPoints.Add(intersectionBetweenPolderLevelAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                        polderLevelWasAdded = true;
                    }
                    else if (!(waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand && waternetModelInput.UseDefaultOffsets))
                    {
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xValueLinePhreaticUnderRiver, waternetModelInput.WaterLevelPolder));
                    }
                }
                else
                {
                    if (!(waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand && waternetModelInput.UseDefaultOffsets))
                    {
                        currentPhreaticLine.CalcPoints.Add(new Point2D(xValueLinePhreaticUnderRiver, zValueLinePhreaticUnderRiverTaludRiverSide));
                    }
                }
            }

            // Skipped once polder level was reached. A polder-crest height below polder level ends
            // the line at polder level and returns. Otherwise the crest point is added unless
            // default offsets are used with either sand-dike scenario.
            if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) &&
                !polderLevelWasAdded)
            {
                if (zValueLinePhreaticUnderRiverTaludPolderSide < waternetModelInput.WaterLevelPolder)
                {
                    if (intersectionBetweenPolderLevelAndDike != null)
                    {
                        currentPhreaticLine.CalcPoints.Add(intersectionBetweenPolderLevelAndDike);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                        return;
                    }

                    currentPhreaticLine.CalcPoints.Add(new Point2D(dikeTopAtPolder.X, waternetModelInput.WaterLevelPolder));
                    return;
                }

                if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnSand || !waternetModelInput.UseDefaultOffsets)
                {
                    if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.SandDikeOnClay || !waternetModelInput.UseDefaultOffsets)
                    {
                        currentPhreaticLine.CalcPoints.Add(new Point2D(dikeTopAtPolder.X, zValueLinePhreaticUnderRiverTaludPolderSide));
                    }
                }
            }
        }

        /// <summary>
        /// Continues PL1 from the last inside point to the geometry end; nothing is added when the
        /// line already ends there. Otherwise it tries, in turn, the drainage middle (sand dikes),
        /// the shoulder base with user offsets, a toe-height point, the toe itself, the ditch
        /// crossing or a surface-following tail, and a final horizontal point. Steps that reach
        /// polder level append the polder crossing and end point and block later steps.
        /// </summary>
        private void CreatePhreaticLineSegmentsInShoulderAndPolderForRingtoetsWti2017(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput, string waternetName)
        {
            bool polderLevelIsAdded = false;

            Point2D intersectBetweenPolderLevelAndDike = DetermineIntersectionBetweenPolderLevelAndDike(waternetModelInput.WaterLevelPolder, waternetModelInput.Surfaceline);

            var shoulderBaseInside = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
            var dikeToeAtPolder = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var ditchDikeSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var ditch = ditchDikeSide != null && !double.IsNaN(ditchDikeSide.X);
            var lastPointXValue = waternetModelInput.Surfaceline.Geometry.CalcPoints.Max(x => x.X);
            // A NaN point when there is no ditch or no crossing.
            var polderIntersect = DetermineIntersectionBetweenPolderLevelAndDitch(waternetModelInput, ditch);

            if (Math.Abs(currentPhreaticLine.CalcPoints.Last().X - lastPointXValue) < 0.00001)
            {
                polderLevelIsAdded = true;
            }

            if (!polderLevelIsAdded)
            {
                bool drainageConstructionIsAdded = false;

                if (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                    waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
                {
                    if (waternetModelInput.DrainageConstructionPresent)
                    {
                        // The drainage must lie between the polder crest and toe and below the
                        // surface, else this throws. With a ditch crossing, the line then ends at
                        // polder level there.
                        ThrowWhenDrainageConstructionNotInsideDike(waternetModelInput, waternetModelInput.Surfaceline);
                        currentPhreaticLine.CalcPoints.Add(new Point2D(waternetModelInput.XCoordMiddleDrainageConstruction,
                                                                       waternetModelInput.ZCoordMiddleDrainageConstruction));

                        if (ditch && !double.IsNaN(polderIntersect.X))
                        {
                            currentPhreaticLine.CalcPoints.Add(polderIntersect);
                            currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                            polderLevelIsAdded = true;
                        }
                        drainageConstructionIsAdded = true;
                    }
                }

                if (!drainageConstructionIsAdded)
                {
                    if (waternetModelInput.Surfaceline.IsDefined(CharacteristicPointType.ShoulderBaseInside) && !waternetModelInput.UseDefaultOffsets)
                    {
                        // The shoulder offset is at least 0.01, and the point is never higher than
                        // the previous last point. A height below polder level ends the line at
                        // polder level instead.
                        double offsetPhreaticLineBelowShoulder = Math.Max(cOffsetPhreaticLineBelowSurface, waternetModelInput.PlLineOffsetBelowShoulderBaseInside);
                        var zPointShoulderBaseInside = shoulderBaseInside.Z - offsetPhreaticLineBelowShoulder;
                        zPointShoulderBaseInside = Math.Min(currentPhreaticLine.CalcPoints.Last().Z, zPointShoulderBaseInside);
                        if (zPointShoulderBaseInside < waternetModelInput.WaterLevelPolder)
                        {
                            currentPhreaticLine.CalcPoints.Add(intersectBetweenPolderLevelAndDike);
                            currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                            polderLevelIsAdded = true;
                        }
                        else
                        {
                            currentPhreaticLine.CalcPoints.Add(new Point2D(shoulderBaseInside.X, zPointShoulderBaseInside));
                        }
                    }

                    // A negative user offset at the toe enables the point below, as do default
                    // offsets for sand dikes.
                    bool useUserDefinedOffsetBelowToeAtPolder = !waternetModelInput.UseDefaultOffsets && waternetModelInput.PlLineOffsetBelowDikeToeAtPolder < 0.0;

                    if ((((waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnClay ||
                           waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand) && waternetModelInput.UseDefaultOffsets) ||
                         useUserDefinedOffsetBelowToeAtPolder) && !polderLevelIsAdded)
                    {
                        // Default height: toe height plus a quarter of the rise to the first PL1
                        // point, so first 5.0 and toe 1.0 give 2.0. With user offsets it is toe
                        // minus the negative offset, e.g. -0.5 gives toe + 0.5.
                        double zPointCurrentPhreaticLine = currentPhreaticLine.CalcPoints.First().Z;
                        double zValuePointDiameterOnSandOnSand;
                        if (waternetModelInput.UseDefaultOffsets)
                        {
                            zValuePointDiameterOnSandOnSand = dikeToeAtPolder.Z + 0.25 * (zPointCurrentPhreaticLine - dikeToeAtPolder.Z);
                        }
                        else
                        {
                            zValuePointDiameterOnSandOnSand = dikeToeAtPolder.Z - waternetModelInput.PlLineOffsetBelowDikeToeAtPolder;
                        }

                        // The polder-side slope point at that height gets a point 0.01 below it.
                        // The crossing search also throws here if this height is above the polder
                        // crest.
                        var zValuePointDiameterOnSandOnSandIntersection = DetermineIntersectionBetweenPolderLevelAndDike(zValuePointDiameterOnSandOnSand, waternetModelInput.Surfaceline);

                        //if zValuePoint3 < waterLevelPolder then use the waterlevelPolder as point and end of the phreatic line
                        if (zValuePointDiameterOnSandOnSand < waternetModelInput.WaterLevelPolder)
                        {
                            currentPhreaticLine.CalcPoints.Add(intersectBetweenPolderLevelAndDike);
                            currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                            polderLevelIsAdded = true;
                        }
                        else
                        {
                            if (zValuePointDiameterOnSandOnSandIntersection != null)
                            {
                                currentPhreaticLine.CalcPoints.Add(new Point2D(zValuePointDiameterOnSandOnSandIntersection.X,
                                                                               zValuePointDiameterOnSandOnSandIntersection.Z - cOffsetPhreaticLineBelowSurface));
                            }
                        }
                    }
                }
            }

            // A toe below polder level ends the line at polder level.
            if (dikeToeAtPolder.Z < waternetModelInput.WaterLevelPolder && !polderLevelIsAdded)
            {
                currentPhreaticLine.CalcPoints.Add(intersectBetweenPolderLevelAndDike);
                currentPhreaticLine.CalcPoints.Add(new Point2D(lastPointXValue, waternetModelInput.WaterLevelPolder));
                polderLevelIsAdded = true;
            }

            // Toe point offset: 0.5 for the name "WaternetDaily" with the sand-aquifer scenarios,
            // else 0, while user offsets are taken with a minimum of 0.01. With a ditch crossing,
            // the point is not below that crossing's height. Without one, the offset is at least
            // 0.01 and the point is not below polder level.
            if (!double.IsNaN(dikeToeAtPolder.X) && !polderLevelIsAdded)
            {
                double offsetPhreaticLineBelowDikeToeAtPolder;

                if (waternetName == "WaternetDaily" &&
                    (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand ||
                     waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand))
                {
                    offsetPhreaticLineBelowDikeToeAtPolder = 0.5;
                }
                else
                {
                    offsetPhreaticLineBelowDikeToeAtPolder = 0.0;
                }

                if (!waternetModelInput.UseDefaultOffsets)
                {
                    offsetPhreaticLineBelowDikeToeAtPolder = Math.Max(cOffsetPhreaticLineBelowSurface, waternetModelInput.PlLineOffsetBelowDikeToeAtPolder);
                }

                double zPointDikeToePolder = dikeToeAtPolder.Z - offsetPhreaticLineBelowDikeToeAtPolder;

                if (ditch && !double.IsNaN(polderIntersect.X))
                {
                    zPointDikeToePolder = Math.Max(polderIntersect.Z, zPointDikeToePolder);
                }
                else
                {
                    offsetPhreaticLineBelowDikeToeAtPolder = Math.Max(cOffsetPhreaticLineBelowSurface, offsetPhreaticLineBelowDikeToeAtPolder);

                    // make sure that the phreatic line starts at the polder level. Don't use the bottom of the ditch as reference

                    zPointDikeToePolder = Math.Max(waternetModelInput.WaterLevelPolder, dikeToeAtPolder.Z - offsetPhreaticLineBelowDikeToeAtPolder);
                }

                currentPhreaticLine.CalcPoints.Add(new Point2D(dikeToeAtPolder.X, zPointDikeToePolder));
            }

            // With a ditch crossing, the line goes to it. Otherwise, while still above polder
            // level, it follows the surface down; the offset passed is raised to at least 0.01
            // there.
            if (ditch && !double.IsNaN(polderIntersect.X) && !polderLevelIsAdded)
            {
                currentPhreaticLine.CalcPoints.Add(polderIntersect);
            }
            else if (!polderLevelIsAdded &&
                     currentPhreaticLine.CalcPoints[currentPhreaticLine.CalcPoints.Count - 1].Z > waternetModelInput.WaterLevelPolder)
            {
                double offsetPhreaticLineBelowDikeToeAtPolder;
                if (waternetModelInput.UseDefaultOffsets)
                {
                    if (waternetName == "WaternetDaily" &&
                    (waternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand ||
                     waternetModelInput.DikeSoilScenario == DikeSoilScenario.ClayDikeOnSand))
                    {
                        offsetPhreaticLineBelowDikeToeAtPolder = 0.5;
                    }
                    else
                    {
                        offsetPhreaticLineBelowDikeToeAtPolder = 0.0;
                    }
                }
                else
                {
                    offsetPhreaticLineBelowDikeToeAtPolder = waternetModelInput.PlLineOffsetBelowDikeToeAtPolder;
                }

                AddPhreaticLineAlongSurfaceLevel(currentPhreaticLine, waternetModelInput, offsetPhreaticLineBelowDikeToeAtPolder);
            }

            // Unless polder level was reached, a horizontal last segment runs to the geometry end
            // at the last height.
            if (Math.Abs(currentPhreaticLine.CalcPoints.Last().X - lastPointXValue) > 0.0001 && !polderLevelIsAdded)
            {
                Point2D lastPoint3 = new Point2D(lastPointXValue, currentPhreaticLine.CalcPoints.Last().Z);
                currentPhreaticLine.CalcPoints.Add(lastPoint3);
            }
        }

        /// <summary>
        /// Where the polder level meets the surface between DitchDikeSide and
        /// BottomDitchPolderSide. The horizontal level spans the full surface x range, and the
        /// first crossed segment in that part wins. Returns a NaN point, never null, when there is
        /// no ditch or no crossing.
        /// </summary>
        private static Point2D DetermineIntersectionBetweenPolderLevelAndDitch(WaternetModelInput waternetModelInput, bool isDitchPresent)
        {
            var ditchDikeSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var ditchPolderSide = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
            var xMin = waternetModelInput.Surfaceline.Geometry.CalcPoints.Min(x => x.X);
            var xMax = waternetModelInput.Surfaceline.Geometry.CalcPoints.Max(x => x.X);
            Point2D intersectionPoint = new Point2D(double.NaN, double.NaN);
            if (isDitchPresent)
            {
                Line polderLevel = new Line();
                Point2D point1 = new Point2D { X = xMin, Z = waternetModelInput.WaterLevelPolder };
                Point2D point2 = new Point2D { X = xMax, Z = waternetModelInput.WaterLevelPolder };
                polderLevel.SetBeginAndEndPoints(point1, point2);

                var part = waternetModelInput.Surfaceline.Geometry.GetPart(ditchDikeSide.X, ditchPolderSide.X);
                for (int i = 0; i < part.Count - 1; i++)
                {
                    intersectionPoint = LineHelper.GetIntersectPoint(new Line(part.CalcPoints[i], part.CalcPoints[i + 1]), polderLevel);
                    if (!double.IsNaN(intersectionPoint.X))
                    {
                        break;
                    };
                }
            }
            return intersectionPoint;
        }

        /// <summary>
        /// Appends points from the polder toe to the geometry end, each at surface minus offset (at
        /// least 0.01) but not below polder level. At the first surface point whose offset height
        /// drops below polder level, the segment from the current last point to that offset point
        /// is cut at polder level, the cut is added, and the walk stops. Example: last (40, 1.5),
        /// surface (45, 0.81), polder 1.0: offset point 0.80, cut at x ≈ 43.57.
        /// </summary>
        private void AddPhreaticLineAlongSurfaceLevel(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput, double offset)
        {
            GeometryPointString remainingTail = waternetModelInput.Surfaceline.Geometry.GetPart(
                                                waternetModelInput.Surfaceline.CharacteristicPoints.
                                                GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X,
                                                waternetModelInput.Surfaceline.Geometry.GetMaxX());

            bool checkFinish = false;

            offset = Math.Max(cOffsetPhreaticLineBelowSurface, offset);

            for (int i = 0; i < remainingTail.Count; i++)
            {
                double zPointFreatic = Math.Max(waternetModelInput.WaterLevelPolder, remainingTail.CalcPoints[i].Z - offset);
                double xAtZ = remainingTail.CalcPoints[i].X;
                if (waternetModelInput.WaterLevelPolder > (remainingTail[i].Z - offset))
                {
                    //compute the point where the phreatic line has to run through the point where inside water level crosses the siderun (y=z) pentant.
                    var line1 = new Line();
                    line1.BeginPoint = new Point2D
                    {
                        X = waternetModelInput.Surfaceline.Geometry.GetMinX(),
                        Z = waternetModelInput.WaterLevelPolder
                    };
                    line1.EndPoint = new Point2D
                    {
                        X = waternetModelInput.Surfaceline.Geometry.GetMaxX(),
                        Z = waternetModelInput.WaterLevelPolder
                    };

                    Line line2 = new Line();
                    line2.BeginPoint = currentPhreaticLine.CalcPoints.Last();
                    line2.EndPoint = new Point2D
                    {
                        X = remainingTail.CalcPoints[i].X,
                        Z = (remainingTail.CalcPoints[i].Z - offset)
                    };

                    var intersection = LineHelper.GetIntersectPoint(line1, line2);
                    // Without a cut, the surface point's x is kept, still at polder level.
                    if (!double.IsNaN(intersection.X))
                    {
                        xAtZ = intersection.X;
                    }

                    checkFinish = true;
                }

                Point2D newPoint = new Point2D(xAtZ, zPointFreatic);
                currentPhreaticLine.CalcPoints.Add(newPoint);
                if (checkFinish)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Where a level meets the surface between the river-side crest and the polder-side toe,
        /// scanning segments in order and returning the first hit, or null. It throws when the
        /// level is above the polder-crest height, whatever level is passed. The horizontal line
        /// spans the NaN-filtered surface x range.
        /// </summary>
        private Point2D DetermineIntersectionBetweenPolderLevelAndDike(double polderLevel, SurfaceLine2 surfaceline)
        {
            Line waterLevelAtPolderTimesDikeCrossSection = new Line();

            var xValuesOfNonDuplicatedPoints = new GeometryPointString();
            xValuesOfNonDuplicatedPoints.CalcPoints.AddRange(surfaceline.Geometry.CalcPoints.Where(p => !double.IsNaN(p.X)));

            double surfaceLevelLeft = xValuesOfNonDuplicatedPoints.CalcPoints.OrderBy(p => p.X).First().X;
            double surfaceLevelRight = xValuesOfNonDuplicatedPoints.CalcPoints.OrderBy(p => p.X).Last().X;
            waterLevelAtPolderTimesDikeCrossSection.SetBeginAndEndPoints(new Point2D
            {
                X = surfaceLevelLeft,
                Z = polderLevel
            }, new Point2D
            {
                X = surfaceLevelRight,
                Z = polderLevel
            });

            ThrowWhenWaterLevelPolderAboveDikeTopAtPolder(polderLevel, surfaceline);

            GeometryPointString dikeProfilePolderSide = surfaceline.Geometry.GetPart(
                surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X,
                surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X);

            for (int i = 0; i < dikeProfilePolderSide.CalcPoints.Count - 1; i++)
            {
                Point2D intersection = LineHelper.GetIntersectPoint(
                    new Line(dikeProfilePolderSide.CalcPoints[i],
                             dikeProfilePolderSide.CalcPoints[i + 1]),
                    waterLevelAtPolderTimesDikeCrossSection);

                if (!double.IsNaN(intersection.X))
                {
                    return new Point2D(intersection.X, intersection.Z);
                }
            }

            return null;
        }

        /// <summary>
        /// Pushes PL1 under the surface right of its second point (B). It finds a PL1 segment
        /// crossing a surface segment above polder level + 0.01, inserts the crossing 0.01 lower,
        /// reshapes the next points to follow surface vertices 0.01 lower, then rescans. It stops
        /// when no crossing remains and throws after max(100, PL1 points × surface points) passes.
        /// PL1 needs at least two points.
        /// </summary>
        private void CorrectPhreaticLineBelowDike(GeometryPointString currentPhreaticLine, WaternetModelInput waternetModelInput)
        {
            GeometryPointString remainingTail = waternetModelInput.Surfaceline.Geometry.GetPart(
                currentPhreaticLine[1].X + 0.0001,
                waternetModelInput.Surfaceline.Geometry.GetMaxX());

            bool evenCalculationsPending = false;

            int maxNumberOfIterations = Math.Max(100, currentPhreaticLine.CalcPoints.Count * waternetModelInput.Surfaceline.Geometry.Count);
            int count = 0;
            while (!evenCalculationsPending)
            {
                count++;
                bool detectDependency = false;
                for (int j = 0; j < currentPhreaticLine.CalcPoints.Count - 1; j++)
                {
                    Line l1 = new Line(currentPhreaticLine.CalcPoints[j], currentPhreaticLine.CalcPoints[j + 1]);
                    for (int k = 0; k < remainingTail.Count - 1; k++)
                    {
                        Line l2 = new Line(remainingTail.CalcPoints[k], remainingTail.CalcPoints[k + 1]);
                        Point2D intersectPoint = LineHelper.GetIntersectPoint(l1, l2);
                        // Crossings at or below polder level + 0.01 are ignored, so points at
                        // polder level may touch the surface.
                        if (!(double.IsNaN(intersectPoint.X) || intersectPoint.Z <= waternetModelInput.WaterLevelPolder + cOffsetPhreaticLineBelowSurface))
                        {
                            Point2D newPoint = new Point2D(intersectPoint.X, intersectPoint.Z - cOffsetPhreaticLineBelowSurface);
                            // A crossing not right of the segment start ends the search for this
                            // PL1 segment, and the scan moves to the next one.
                            if (newPoint.X <= l1.BeginPoint.X) break;
                            currentPhreaticLine.CalcPoints.Insert(j + 1, newPoint);

                            // When the crossing is at vertex k+1, the old end of the PL1 segment
                            // becomes that vertex 0.01 lower.
                            if (Equal(remainingTail.CalcPoints[k + 1].X, intersectPoint.X))
                            {
                                currentPhreaticLine.CalcPoints[j + 2] = new Point2D(remainingTail[k + 1].X, remainingTail.CalcPoints[k + 1].Z - cOffsetPhreaticLineBelowSurface);
                            }

                            // At vertex k the old end becomes that vertex lowered. Otherwise
                            // vertex k+1 lowered replaces the old end when at the same x, or is
                            // inserted before it when left of it.
                            if (Equal(remainingTail.CalcPoints[k].X, intersectPoint.X))
                            {
                                currentPhreaticLine.CalcPoints[j + 2] = new Point2D(remainingTail[k].X, remainingTail.CalcPoints[k].Z - cOffsetPhreaticLineBelowSurface);
                            }
                            else
                            {
                                Point2D newProfilePoint = new Point2D(remainingTail.CalcPoints[k + 1].X, remainingTail.CalcPoints[k + 1].Z - cOffsetPhreaticLineBelowSurface);

                                if (newProfilePoint.X <= currentPhreaticLine.CalcPoints[j + 2].X)
                                {
                                    if (Equal(newProfilePoint.X, currentPhreaticLine.CalcPoints[j + 2].X))
                                    {
                                        currentPhreaticLine.CalcPoints[j + 2] = newProfilePoint;
                                    }
                                    else
                                    {
                                        currentPhreaticLine.CalcPoints.Insert(j + 2, newProfilePoint);
                                    }
                                }
                            }

                            // The list changed, so the inner scan stops and the pass is repeated.
                            detectDependency = true;
                            break;
                        }
                    }
                }
                if (!detectDependency)
                {
                    evenCalculationsPending = true;
                }

                if (count > maxNumberOfIterations)
                {
                    throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(
                        typeof(WaternetCreator), "PLLinesCreator_ValidatePhreaticLineBelowDikeCannotSucceed"));
                }
            }
        }

        /// <summary>
        /// Raises in place every point after the first two to at least the polder level.
        /// </summary>
        private void CorrectPhreaticAboveWaterLevelPolder(GeometryPointString aPhreaticLine, double waterLevelPolder)
        {
            // eerste twee punten zijn van rivierzijde
            if (aPhreaticLine.Count > 2)
            {
                for (int i = 2; i < aPhreaticLine.Count; i++)
                {
                    if (aPhreaticLine[i].Z < waterLevelPolder)
                    {
                        aPhreaticLine[i].Z = waterLevelPolder;
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the river level is above the river-side crest height.
        /// </summary>
        private void ThrowWhenWaterLevelAboveDike(double waterLevelRiver, SurfaceLine2 surfaceLine)
        {
            double zValueDikeTopAtWater = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z;
            if (waterLevelRiver > zValueDikeTopAtWater)
            {
                throw new WaternetCreatorException(
                    string.Format(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "PhreaticWaterLevelShouldHaveIntersectionWithDikeAtLeastOnce"), waterLevelRiver, zValueDikeTopAtWater));
            }
        }

        /// <summary>
        /// Throws when the level passed is above the polder-crest height.
        /// </summary>
        private void ThrowWhenWaterLevelPolderAboveDikeTopAtPolder(double polderLevel, SurfaceLine2 surfaceLine)
        {
            double zValueDikeTopAtPolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z;
            if (polderLevel > zValueDikeTopAtPolder)
            {
                throw new WaternetCreatorException(
                    string.Format(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "WaterlevelInPolderHigherThanDikeTopAtPolderInSurfaceLine"),
                           polderLevel,
                           zValueDikeTopAtPolder));
            }
        }

        /// <summary>
        /// The drainage middle must satisfy polder-crest x &lt;= x &lt;= polder-toe x and lie at or
        /// below the surface height at its x.
        /// </summary>
        private void ThrowWhenDrainageConstructionNotInsideDike(WaternetModelInput waternetModelInput, SurfaceLine2 surfaceLine)
        {
            double xDrainage = waternetModelInput.XCoordMiddleDrainageConstruction;
            double zDrainage = waternetModelInput.ZCoordMiddleDrainageConstruction;
            double zDrainageAtSurface = surfaceLine.Geometry.GetZatX(xDrainage);
            double xDikeToePolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
            double xDikeCrestPolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;

            if (xDrainage > xDikeToePolder || xDrainage < xDikeCrestPolder)
            {
                throw new WaternetCreatorException(
                   string.Format(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "MiddleDrainageNotBetweenDikeTopAndDikeToePolder"),
                   xDrainage,
                   xDikeCrestPolder,
                   xDikeToePolder,
                   surfaceLine.Name));
            }

            if (zDrainage > zDrainageAtSurface)
            {
                throw new WaternetCreatorException(
                    String.Format(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "TheDrainageNotBelowSurfaceLine"),
                    zDrainage,
                    surfaceLine.Name));
            }
        }
    }
}
