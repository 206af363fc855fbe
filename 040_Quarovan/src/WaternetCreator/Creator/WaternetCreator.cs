/*
 * Builds a waternet for a dike cross-section and writes it into a Waternet the caller supplies.
 * The waternet is made of a phreatic line, head lines, and the waternet lines those heads act on,
 * and it is built from a 2D soil profile, a surface line and scenario input. TryToUpdateWaternet
 * sets the localization language for one run, clears the log and calls UpdateWaterNet.
 * UpdateWaterNet stores the waternet, input, profiles and aquifer layers in fields that every
 * private helper then reads. The phreatic and surface lines come first. Then, by dike soil
 * scenario and by the aquifers found in a 1D profile at the crest middle, come the Pl2, Pl3 and
 * Pl4 lines, lines under layers the phreatic line crosses, and lines for hydrostatic layers. Head
 * lines that no waternet line uses are dropped, and the remaining ones are synced last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Holds per-update state in fields, so one instance handles one update at a time. Each call to
    /// UpdateWaterNet overwrites the fields from the new input before any helper reads them.
    /// </summary>
    public class WaternetCreator
    {
        #region Private fields
        /// <summary>
        /// Aquifer layers of the 1D profile at the crest middle, set by DetermineAquifers. The
        /// private helpers test them for null to decide whether Pl2, Pl3, Pl4 and penetration-zone
        /// lines can be built.
        /// </summary>
        private SoilLayer1D bottomAquiferLayer;
        private SoilLayer1D inBetweenAquiferLayerBottom;
        private SoilLayer1D inBetweenAquiferLayerTop;
        /// <summary>
        /// The input, 1D profile, 2D profile and target waternet of the current update. The helpers
        /// read these instead of taking them as parameters, so UpdateWaterNet must assign them
        /// before calling any helper.
        /// </summary>
        private WaternetModelInput waternetModelInput;
        private SoilProfile1D profile1D;
        private SoilProfile2D profile2D;
        private Waternet waternet;
        /// <summary>
        /// Reused across updates; its Inwards and UnitWeightWater settings are overwritten at the
        /// start of every update.
        /// </summary>
        private readonly PlLinesCreator plLinesCreator = new PlLinesCreator();
        /// <summary>
        /// This flag is reset at the start of each update, so it only reflects the current update.
        /// </summary>
        private bool isPl4Created;
        #endregion

        #region Properties
        /// <summary>
        /// Filled during an update and cleared at the start of each TryToUpdateWaterNet call, so it
        /// holds only the messages of the last call.
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();
        public LanguageType Language { get; set; } = LanguageType.Dutch;
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Empties the waternet's waternet lines, head lines and phreatic points in place, and also
        /// makes this waternet the instance's current target.
        /// </summary>
        public void ClearWaternet(Waternet aWaternet)
        {
            waternet = aWaternet;
            if (waternet.WaternetLineList.Any())
            {
                waternet.WaternetLineList.Clear();
            }

            if (waternet.HeadLineList.Any())
            {
                waternet.HeadLineList.Clear();
            }

            if (aWaternet.PhreaticLine != null && aWaternet.PhreaticLine.CalcPoints.Any())
            {
                aWaternet.PhreaticLine.CalcPoints.Clear();
            }
        }

        /// <summary>
        /// Wraps the update so translated names and messages use Language. The global language is
        /// restored in the finally block even when the update throws, for example on a missing soil
        /// profile.
        /// </summary>
        public void TryToUpdateWaterNet(Waternet waterNet, WaternetModelInput currentWaternetModelInput)
        {
            var originalLanguage = LocalizationManager.CurrentLanguage;
            LocalizationManager.CurrentLanguage = Language;

            // Cleared before the try block, so messages from an update that throws are lost on the
            // next call.
            LogMessages.Clear();
            try
            {
                UpdateWaterNet(waterNet, currentWaternetModelInput);
            }
            finally
            {
                LocalizationManager.CurrentLanguage = originalLanguage;
            }
        }

        public bool CanGenerateWaternet(WaternetModelInput currentWaternetModelInput)
        {
            // Only validation results of type Error block generation; warnings and other result
            // types are ignored. An input with no validation results at all returns true.
            return currentWaternetModelInput.Validate().Where(v => v.MessageType == ValidationResultType.Error).ToArray().Length == 0;
        }
        #endregion

        #region private methods
        /// <summary>
        /// The order of steps matters. The phreatic line is built first because the crossed-layer
        /// and hydrostatic steps read it and the surface waternet line. Pl2 to Pl4 are built before
        /// those steps because the crossed-layer step compares layer bottoms with the aquifer lines
        /// and reads isPl4Created. Clean-up and syncing run last, over everything added.
        /// </summary>
        private void UpdateWaterNet(Waternet waterNet, WaternetModelInput currentWaternetModelInput)
        {
            // When CreatePhreaticLineAndAssignItToSurfaceLine keeps the existing phreatic object,
            // this clearing stops old points from being appended to.
            if (waterNet.PhreaticLine != null)
            {
                waterNet.PhreaticLine.CalcPoints.Clear();
            }
            waternet = waterNet;
            // Reset here so that a Pl4 created in an earlier update cannot change how crossed
            // layers are checked in this one.
            isPl4Created = false;

            waternet.IsGenerated = true;
            waternet.WaternetLineList.Clear();
            waternet.HeadLineList.Clear();

            // The Inwards setting for the Pl line creator is true only for the WbiHighWater
            // scenario.
            plLinesCreator.Inwards = currentWaternetModelInput.WaternetScenario == WaternetScenario.WbiHighWater;
            plLinesCreator.UnitWeightWater = currentWaternetModelInput.UnitWeightWater;

            // Must run before the profile and Pl lines are made: it stores the input in the field
            // the helpers read and sorts the surface line points.
            AssignWaternetModelInputParameters(currentWaternetModelInput);

            profile1D = CreateSoilProfile1DFromSoilProfile2D(currentWaternetModelInput);

            CreatePhreaticLineAndAssignItToSurfaceLine();

            // For a sand dike on sand, only the phreatic and surface lines are made. Any
            // non-aquifer soil in the profile adds a warning instead of extra lines.
            if (currentWaternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
            {
                var aquitards = DetermineAquitards();
                if (aquitards.Any())
                {
                    LogMessages.Add(new LogMessage(LogMessageType.Warning,
                        currentWaternetModelInput,
                        LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "SandDikeOnSandWarning")));
                }
            }
            else
            {
                // Pl2 to Pl4 need both a bottom aquifer and at least one aquitard. Without them,
                // only the crossed-layer and hydrostatic lines below are added.
                DetermineAquifers(profile1D);

                if (bottomAquiferLayer != null)
                {
                    var aquitards = DetermineAquitards();
                    if (aquitards.Any())
                    {
                        CreatePl2AndAssignItToPenetrationZones();
                        // if phreatic level is entered for Pl3 and Pl4
                        if (!double.IsNaN(currentWaternetModelInput.HeadInPlLine3))
                        {
                            CreatePl3AndAssignItToDeepestAquifer();
                            CreatePl4AndAssignItToInBetweenAquifer(currentWaternetModelInput);
                        }
                    }
                }

                // Runs before the hydrostatic step because it switches every crossed layer to
                // Automatic, so the hydrostatic step then skips those layers.
                EnsureHydrostaticPorePressureInLayersWhereThePhreaticLinePasses();
                AssignCorrectPlToAllHydrostaticLayers(currentWaternetModelInput);
            }

            // Runs after all lines are added, so any head line left without a user, such as one
            // whose waternet line was never made, is dropped.
            UpdateWaternetRemoveUnusedHeadLines();
            UpdateWaternetSyncPoints();
        }

        /// <summary>
        /// Builds the in-between aquifer line with the Pl4 head. It needs both in-between layers,
        /// an entered Pl4 head, and a dike scenario other than clay dike on sand.
        /// </summary>
        private void CreatePl4AndAssignItToInBetweenAquifer(WaternetModelInput currentWaternetModelInput)
        {
            // if HeadInPlLine4 is entered
            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null
                && !double.IsNaN(currentWaternetModelInput.HeadInPlLine4))

            {
                // pl4 is not created in case of a clay dike on sand
                if (currentWaternetModelInput.DikeSoilScenario != DikeSoilScenario.ClayDikeOnSand)
                {
                    // get GeometryPointString with calcPoints
                    var geoPointString = plLinesCreator.CreatePlLine(PlLineType.Pl4, waternetModelInput, waternet.Name);
                    // If the Pl4 creator returns no points, no line is added, but isPl4Created is
                    // still set below. The crossed-layer step then compares layer bottoms with the
                    // in-between contour.
                    if (geoPointString != null && geoPointString.CalcPoints.Count > 0)
                    {
                        //create headline
                        var waternetLine = new WaternetLine()
                        {
                            Name = LocalizationManager.GetTranslatedText(this, "InBetweenAquifer"),
                            HeadLine = new HeadLine()
                            {
                                Name = LocalizationManager.GetTranslatedText(this, "HeadLine4")
                            }
                        };
                        waternetLine.HeadLine.CalcPoints.Clear();
                        waternetLine.HeadLine.CalcPoints.AddRange(geoPointString.CalcPoints);

                        // add points //
                        var calcPoints = new List<Point2D>();
                        // add top surface calcpoints
                        var cluster = GetContourOfInBetweenClusterOfAquifers();
                        // The waternet line follows the closed contour around the in-between
                        // cluster, not a single surface.
                        calcPoints.AddRange(cluster.CalcPoints);
                        // add calcpoints to wnterline
                        waternetLine.CalcPoints.AddRange(calcPoints);
                        // add line to waternet
                        waternet.AddWaternetLine(waternetLine);
                        // add headline to waternet
                        waternet.HeadLineList.Add(waternetLine.HeadLine);
                    }

                    // need this boolean to decide how to assign correct pl to penetrationzones
                    isPl4Created = true;
                }
            }
        }

        /// <summary>
        /// Handles each surface whose model is Hydrostatic at the moment it is reached. Lines added
        /// for one layer can be picked as the nearest line for a later layer.
        /// </summary>
        private void AssignCorrectPlToAllHydrostaticLayers(WaternetModelInput currentWaternetModelInput)
        {
            if (currentWaternetModelInput.SoilProfile2D != null)
            {
                for (var i = 0; i < currentWaternetModelInput.SoilProfile2D.Surfaces.Count; i++)
                {
                    if (currentWaternetModelInput.SoilProfile2D.Surfaces[i].WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic)
                    {
                        AssignCorrectPlToHydrostaticLayer(currentWaternetModelInput.SoilProfile2D.Surfaces[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a vertical 1D profile at the crest middle, or returns null when there is no 2D
        /// profile. Also stores the 2D profile for later helpers.
        /// </summary>
        private SoilProfile1D CreateSoilProfile1DFromSoilProfile2D(WaternetModelInput currentWaternetModelInput)
        {
            SoilProfile1D result = null;
            if (currentWaternetModelInput.SoilProfile2D != null)
            {
                profile2D = currentWaternetModelInput.SoilProfile2D;
                var dikeTopAtRiver = currentWaternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
                var dikeTopAtPolder = currentWaternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
                // For example, dike tops at X 10 and X 20 give a crest middle of 15. If either
                // characteristic point is missing, the lowest X of the surface line is used.
                var crestMiddle = (dikeTopAtRiver != null && dikeTopAtPolder != null) ? (dikeTopAtRiver.X + dikeTopAtPolder.X) / 2.0 : currentWaternetModelInput.Surfaceline.Geometry.GetMinX();

                result = currentWaternetModelInput.SoilProfile2D.GetSoilProfile1D(crestMiddle, false);
            }
            return result;
        }

        /// <summary>
        /// Drops every head line that no waternet line references. The loop runs over a copy so
        /// that removing items does not disturb it.
        /// </summary>
        private void UpdateWaternetRemoveUnusedHeadLines()
        {
            var headLines = waternet.HeadLineList.ToArray();
            for (var i = 0; i < headLines.Length; i++)
            {
                var headLine = headLines[i];
                // True when none of the waternet lines uses this head line, despite the variable
                // name.
                var anyWnetLinesUsingHeadline = waternet.WaternetLineList.All(p => p.HeadLine != headLine);
                if (anyWnetLinesUsingHeadline)
                {
                    waternet.HeadLineList.Remove(headLine);
                }
            }
        }

        /// <summary>
        /// The phreatic line is synced apart from the head line list. It is always set by this
        /// point, because the phreatic step creates it when it is missing.
        /// </summary>
        private void UpdateWaternetSyncPoints()
        {
            waternet.PhreaticLine.SyncPoints();
            foreach (var headLine in waternet.HeadLineList.ToArray())
            {
                headLine.SyncPoints();
            }
        }

        private void AssignWaternetModelInputParameters(WaternetModelInput currentWaternetModelInput)
        {
            waternetModelInput = currentWaternetModelInput;
            // Sorts the shared surface line in place. The clipping and intersection steps later
            // walk its points in order.
            waternetModelInput.Surfaceline.SortPoints();
        }

        private void CreatePhreaticLineAndAssignItToSurfaceLine()
        {
            var geoPointString = plLinesCreator.CreatePlLine(PlLineType.Pl1, waternetModelInput, waternet.Name);

            // A new phreatic head line is made only when Pl1 has points or there is none yet.
            // Otherwise the existing PhreaticLine object is reused, and it has already been
            // cleared in UpdateWaterNet.
            if (geoPointString.CalcPoints.Count > 0 || waternet.PhreaticLine == null)
            {
                waternet.PhreaticLine = new HeadLine()
                {
                    Name = LocalizationManager.GetTranslatedText(this, "PhreaticLine")
                };
            }

            // Points are appended rather than assigned, relying on the clearing in UpdateWaterNet
            // or on the new object being empty.
            waternet.PhreaticLine.CalcPoints.AddRange(geoPointString.CalcPoints);

            var surfaceWaternetLine = new WaternetLine()
            {
                Name = LocalizationManager.GetTranslatedText(this, "SurfaceLine")
            };

            // Copies the surface geometry as new X,Z points and skips points whose X is NaN. This
            // surface waternet line is added first and is the fallback line in the hydrostatic
            // step.
            for (var i = 0; i < waternetModelInput.Surfaceline.Geometry.CalcPoints.Count; i++)
            {
                var point = waternetModelInput.Surfaceline.Geometry.CalcPoints[i];
                if (!double.IsNaN(point.X))
                {
                    surfaceWaternetLine.CalcPoints.Add(new Point2D(point.X, point.Z));
                }
            }

            // Pore pressures along the ground surface follow the phreatic line.
            surfaceWaternetLine.HeadLine = waternet.PhreaticLine;
            waternet.AddWaternetLine(surfaceWaternetLine);
        }

        /// <summary>
        /// Adds a phreatic-driven line under each layer the phreatic line crosses, skipping bottoms
        /// that already lie on an aquifer line.
        /// </summary>
        private void EnsureHydrostaticPorePressureInLayersWhereThePhreaticLinePasses()
        {
            var listOfLayersWherePhreaticLinePasses = GetListOfLayersWherePhreaticLinePasses();
            // The line that layer bottoms are compared with depends on what was built. If Pl4 was
            // built, it is the contour of the in-between cluster. Otherwise it is the top of the
            // bottom aquifer, or nothing when there is no bottom aquifer, in which case every
            // crossed layer gets a line.
            var alreadyExistingWaternetLine = isPl4Created
                ? GetContourOfInBetweenClusterOfAquifers()
                : bottomAquiferLayer != null ? GetAquiferGeometrySurface(true, GeometryTopBottom.Top) : null;

            var listOfCreatedLines = CreateNewLinesForLayers(listOfLayersWherePhreaticLinePasses, alreadyExistingWaternetLine);

            AddWaternetLines(listOfCreatedLines);
        }

        /// <summary>
        /// A single line gets the plain translated name; several get suffixes " (1)", " (2)" and so
        /// on, in the order the layers were found.
        /// </summary>
        private void AddWaternetLines(List<GeometryPointString> listOfCreatedLines)
        {
            if (listOfCreatedLines.Count != 0)
            {
                var i = 1;
                foreach (var createdLine in listOfCreatedLines)
                {
                    var waternetLine = new WaternetLine();
                    if (listOfCreatedLines.Count == 1)
                    {
                        waternetLine.Name = LocalizationManager.GetTranslatedText(this, "BottomHydrostaticZone");
                    }
                    else
                    {
                        waternetLine.Name = LocalizationManager.GetTranslatedText(this, "BottomHydrostaticZone") + " (" + i + ")";
                    }

                    i += 1;
                    for (var j = 0; j < createdLine.CalcPoints.Count; j++)
                    {
                        var point = createdLine.CalcPoints[j];
                        if (!double.IsNaN(point.X))
                        {
                            waternetLine.CalcPoints.Add(new Point2D(point.X, point.Z));
                        }
                    }

                    waternetLine.HeadLine = waternet.PhreaticLine;

                    waternet.AddWaternetLine(waternetLine);
                }
            }
        }

        /// <summary>
        /// Returns one bottom line per crossed layer that is not already covered. Every crossed
        /// layer is set to Automatic, including those skipped.
        /// </summary>
        private List<GeometryPointString> CreateNewLinesForLayers(List<SoilLayer2D> listOfLayersWherePhreaticLinePasses, GeometryPointString alreadyExistingWaternetLine)
        {
            var listOfCreatedLines = new List<GeometryPointString>();

            if (listOfLayersWherePhreaticLinePasses.Count > 0)
            {
                foreach (var layer in listOfLayersWherePhreaticLinePasses)
                {
                    var bottomGeometry = layer.GeometrySurface.DetermineBottomGeometrySurface();

                    // A layer bottom is skipped only when an existing line is given and shares at
                    // least two points with it.
                    if (alreadyExistingWaternetLine == null || !BottomOfLayerCoincidesWithTheRelevantExistingWaternetLine(layer, alreadyExistingWaternetLine))
                    {
                        listOfCreatedLines.Add(bottomGeometry);
                    }

                    // Setting Automatic here keeps AssignCorrectPlToAllHydrostaticLayers, which
                    // runs next, from adding a second pair of lines for this layer.
                    layer.WaterpressureInterpolationModel = WaterpressureInterpolationModel.Automatic;
                }
            }

            return listOfCreatedLines;
        }

        /// <summary>
        /// Tests one phreatic segment, from the point at pointIndex to the next, against the edges
        /// between consecutive outer-loop points of the layer. The layer is added at most once.
        /// </summary>
        private void DetermineIfPhreaticLinePassesLayer(SoilLayer2D layer, int pointIndex, List<SoilLayer2D> soilLayer2Ds)
        {
            for (var j = 0; j < layer.GeometrySurface.OuterLoop.CalcPoints.Count - 1; j++)
            {
                var intersectionPoint = new Point2D();
                var isIntersecting = Routines2D.DetermineIf2DLinesIntersectStrickly(
                    waternet.PhreaticLine.CalcPoints[pointIndex].X,
                    waternet.PhreaticLine.CalcPoints[pointIndex].Z,
                    waternet.PhreaticLine.CalcPoints[pointIndex + 1].X,
                    waternet.PhreaticLine.CalcPoints[pointIndex + 1].Z,
                    layer.GeometrySurface.OuterLoop.CalcPoints[j].X,
                    layer.GeometrySurface.OuterLoop.CalcPoints[j].Z,
                    layer.GeometrySurface.OuterLoop.CalcPoints[j + 1].X,
                    layer.GeometrySurface.OuterLoop.CalcPoints[j + 1].Z,
                    out intersectionPoint);
                // Only a strict crossing counts. Other results, such as parallel or touching
                // segments, do not mark the layer as crossed.
                if (isIntersecting == LineIntersection.Intersects && !soilLayer2Ds.Contains(layer))
                {
                    soilLayer2Ds.Add(layer);
                }
            }
        }

        /// <summary>
        /// Returns the layers in the order the phreatic segments, from first to last, first cross
        /// them. It needs profile2D to be set.
        /// </summary>
        private List<SoilLayer2D> GetListOfLayersWherePhreaticLinePasses()
        {
            var listOfLayersWherePhreaticLinePasses = new List<SoilLayer2D>();

            // A phreatic line with fewer than two points has no segments, so the list stays empty.
            if (waternet.PhreaticLine.CalcPoints.Count >= 2)
            {
                for (var pointIndex = 0; pointIndex < waternet.PhreaticLine.CalcPoints.Count - 1; pointIndex++)
                {
                    // determine for each layer whether the current line segment intersects
                    foreach (var layer in profile2D.Surfaces)
                    {
                        DetermineIfPhreaticLinePassesLayer(layer, pointIndex, listOfLayersWherePhreaticLinePasses);
                    }
                }
            }

            return listOfLayersWherePhreaticLinePasses;
        }

        /// <summary>
        /// Treats a layer bottom as lying on the existing line when at least two of its points
        /// match within 1e-3 in both X and Z. One bottom point can match, and be counted for, more
        /// than one existing point.
        /// </summary>
        private bool BottomOfLayerCoincidesWithTheRelevantExistingWaternetLine(SoilLayer2D layer, GeometryPointString alreadyExistingWaternetLine)
        {
            var bottomGeometry = layer.GeometrySurface.DetermineBottomGeometrySurface();

            // This rather elaborate check serves to make sure floating point related problems 
            // are not an issue when it is determined whether pl4 falls on the bottom geometry of a aquifer

            var countOfMatchingPoints = 0;
            for (var i = 0; i < bottomGeometry.Count; i++)
            {
                var bottomPoint = bottomGeometry[i];
                for (var j = 0; j < alreadyExistingWaternetLine.Count; j++)
                {
                    var existingGeoPoint = alreadyExistingWaternetLine[j];
                    // For example, bottom points (0,-5) and (10,-5) against existing points
                    // (0,-5.0004) and (10,-5) give two matches and so return true. A single shared
                    // corner gives one match and returns false.
                    if (Math.Abs(existingGeoPoint.X - bottomPoint.X) < 1e-3 && Math.Abs(existingGeoPoint.Z - bottomPoint.Z) < 1e-3)
                    {
                        countOfMatchingPoints += 1;
                    }
                }
            }

            return countOfMatchingPoints >= 2;
        }

        /// <summary>
        /// Makes the Pl2 penetration-zone lines: one above the bottom aquifer and, unless the dike
        /// is clay on sand, two around the in-between cluster. All of them share the Pl2 head.
        /// </summary>
        private void CreatePl2AndAssignItToPenetrationZones()
        {
            var penetrationLength = waternetModelInput.PenetrationLength;
            // get GeometryPointString with calcPoints
            var calcPointsPhreaticLine = plLinesCreator.CreatePlLine(PlLineType.Pl2, waternetModelInput, waternet.Name);

            // An empty Pl2 from the creator means no penetration zones are made.
            if (calcPointsPhreaticLine.CalcPoints.Count > 0)
            {
                // assign calcpoints to waternet
                var line2 = CreateWaternetLineForPl2(calcPointsPhreaticLine, penetrationLength);
                if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.ClayDikeOnSand)
                {
                    // lower line of penetrationzone for inbetweenaquifer
                    AddPenetrationZonesForInBetweenAquifer(line2, penetrationLength);
                }
            }
        }

        /// <summary>
        /// The waternet line is the top of the bottom aquifer raised by the penetration length. For
        /// example, a top at Z -8 with a penetration of 0.5 gives a line at -7.5, cut back where it
        /// rises above the surface.
        /// </summary>
        private WaternetLine CreateWaternetLineForPl2(GeometryPointString pl2, double penetrationLength)
        {
            var line2 = new WaternetLine()
            {
                Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneLowerAquifer")
            };

            // Without a bottom aquifer surface, the line is returned with no head and is not added
            // to the waternet.
            var bottomSurfaceGeometrySurface = GetAquiferGeometrySurface(true, GeometryTopBottom.Top);

            if (bottomSurfaceGeometrySurface != null)
            {
                line2.HeadLine = new HeadLine()
                {
                    Name = LocalizationManager.GetTranslatedText(this, "HeadLine2")
                };
                line2.HeadLine.CalcPoints.Clear();
                line2.HeadLine.CalcPoints.AddRange(pl2.CalcPoints);
                line2.CalcPoints.AddRange(bottomSurfaceGeometrySurface.CalcPoints);
                // The shift is applied to the point objects taken from the aquifer surface, so
                // every referrer to those objects sees the changed Z.
                foreach (var calcPoint in line2.CalcPoints)
                {
                    calcPoint.Z += penetrationLength;
                }

                RemovePlLinePointsAboveSurfaceLine(line2);

                waternet.AddWaternetLine(line2);
                waternet.HeadLineList.Add(line2.HeadLine);
            }

            return line2;
        }

        /// <summary>
        /// Adds two lines that use the Pl2 head: the top of the in-between cluster raised by the
        /// penetration length, and its bottom lowered by it. Only the raised top line is cut back
        /// at the surface.
        /// </summary>
        private void AddPenetrationZonesForInBetweenAquifer(WaternetLine line2, double penetrationLength)
        {
            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null)
            {
                //add waternetline for top surface of second layer
                var waternetLineTopSurface = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneInBetweenAquiferTop"),
                    HeadLine = line2.HeadLine
                };
                
                // Built from the top layer's top surface of the in-between cluster.
                var topSurface = GetAquiferGeometrySurface(false, GeometryTopBottom.Top);
                waternetLineTopSurface.CalcPoints.AddRange(topSurface.CalcPoints);
                foreach (var topPoint in waternetLineTopSurface.CalcPoints)
                {
                    topPoint.Z += penetrationLength;
                }
                RemovePlLinePointsAboveSurfaceLine(waternetLineTopSurface);

                waternet.AddWaternetLine(waternetLineTopSurface);
                
                var waternetLineBottomSurface = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneInBetweenAquiferBottom"),
                    HeadLine = line2.HeadLine
                };
                
                // Built from the bottom layer's bottom surface of the cluster.
                var bottomSurface = GetAquiferGeometrySurface(false, GeometryTopBottom.Bottom);
                
                waternetLineBottomSurface.CalcPoints.AddRange(bottomSurface.CalcPoints);

                // Moved downward, into the layer beneath the cluster.
                foreach (var bottomPoint in waternetLineBottomSurface.CalcPoints)
                {
                    bottomPoint.Z -= penetrationLength;
                }
                
                waternet.AddWaternetLine(waternetLineBottomSurface);
            }
        }

        /// <summary>
        /// Cuts a line back so it does not lie above the surface line. It adds the crossing points,
        /// sorts the points, then removes points above the surface. If there are no crossings,
        /// nothing is removed, even when the line lies wholly above the surface.
        /// </summary>
        private void RemovePlLinePointsAboveSurfaceLine(WaternetLine waternetLine)
        {
            var intersectionPointsSurface = DetermineIntersectionPointsBetweenWaternetLineAndSurfaceLine(waternetModelInput.Surfaceline, waternetLine);
            if (intersectionPointsSurface.Count > 0)
            {
                foreach (var intersectionPoint in intersectionPointsSurface)
                {
                    waternetLine.CalcPoints.Add(intersectionPoint);
                }

                // Sorting places the new crossing points among the existing ones before the height
                // check.
                waternetLine.CalcPoints.Sort();

                for (var i = 0; i < waternetLine.Count; i++)
                {
                    var surfaceZ = waternetModelInput.Surfaceline.Geometry.GetZatX(waternetLine.CalcPoints[i].X);
                    // A point is removed only when it is more than 1e-8 above the surface at its
                    // X. For example, with the surface at Z 2, a point at 2.3 is removed and a
                    // point at 2 plus 1e-9 is kept.
                    if (Math.Abs(waternetLine.CalcPoints[i].Z - surfaceZ) > 1e-8 && waternetLine.CalcPoints[i].Z > surfaceZ)
                    {
                        waternetLine.CalcPoints.Remove(waternetLine.CalcPoints[i]);
                        // Steps back so the point that moved into this index is checked as well.
                        i--;
                    }
                }
            }

            // Runs whether or not any points were removed.
            waternetLine.CondensePoints();
        }

        /// <summary>
        /// Puts the Pl3 head on a waternet line along the top of the bottom aquifer. A null result
        /// from the creator adds nothing.
        /// </summary>
        private void CreatePl3AndAssignItToDeepestAquifer()
        {
            // get GeometryPointString with calcPoints
            var calcPointsPl3 = plLinesCreator.CreatePlLine(PlLineType.Pl3, waternetModelInput, waternet.Name);
            // assign calcpoints to headline
            if (calcPointsPl3 != null)
            {
                var waternetLine3 = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "WaternetLineForPL3"),
                    HeadLine = new HeadLine()
                    {
                        Name = LocalizationManager.GetTranslatedText(this, "HeadLine3")
                    }
                };

                waternetLine3.HeadLine.CalcPoints.Clear();
                waternetLine3.HeadLine.CalcPoints.AddRange(calcPointsPl3.CalcPoints);

                // This surface can be null when no bottom aquifer surface is found, so the caller
                // relies on a bottom aquifer having been found.
                var bottomAquiferTopGeometrySurface = GetAquiferGeometrySurface(true, GeometryTopBottom.Top);

                waternetLine3.CalcPoints.AddRange(bottomAquiferTopGeometrySurface.CalcPoints);
                waternet.AddWaternetLine(waternetLine3);
                waternet.HeadLineList.Add(waternetLine3.HeadLine);
            }
        }

        /// <summary>
        /// Adds a top and a bottom waternet line for the layer, both driven by the head of the
        /// nearest existing waternet line at or above the layer top. The comparison is made at the
        /// X of the lowest top-surface point.
        /// </summary>
        private void AssignCorrectPlToHydrostaticLayer(SoilLayer2D currentSurface)
        {
            //  this condition determines if hydrostat. headline must be added automatically!
            var topSurface = currentSurface.GeometrySurface.DetermineTopGeometrySurface();

            var zMinusPhreatic = new double[waternet.WaternetLineList.Count];
            var topMinusPhreatic = new double[waternet.WaternetLineList.Count];

            var newHeadLines = new List<WaternetLine>();

            var correctPhreatic = 0;
            var tempMinimum = double.MaxValue;
            for (var j = 0; j < waternet.WaternetLineList.Count; j++)
            {
                // Reads each waternet line's Z and the layer top's Z at the same X. Their
                // difference is how far the line lies above the layer top.
                zMinusPhreatic[j] = waternet.WaternetLineList[j].GetZatX(topSurface.CalcPoints.Min().X);
                topMinusPhreatic[j] = zMinusPhreatic[j] - topSurface.GetZatX(topSurface.CalcPoints.Min().X);
                // Keeps the smallest difference that is not negative, allowing -1e-9 for rounding.
                // For example, with the top at -2 and lines at -1.5 and 1, the differences are 0.5
                // and 3, so the line at -1.5 is chosen. If no line qualifies, the first waternet
                // line in the list is used.
                if (topMinusPhreatic[j] >= -1e-9 && topMinusPhreatic[j] < tempMinimum)
                {
                    correctPhreatic = j;
                    tempMinimum = topMinusPhreatic[j];
                }
            }

            // Existing lines whose name contains the translated hydrostatic-top text are counted
            // only to number the new pair.
            newHeadLines.AddRange(waternet.WaternetLineList.FindAll(x => x.Name.Contains(LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineTop"))));

            if (currentSurface.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic)
            {
                // For example, with two earlier pairs the new lines get the suffix " (3)".
                var line = newHeadLines.Count + 1;
                var line3H = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineTop") + " (" + line + ")",
                    HeadLine = waternet.WaternetLineList[correctPhreatic].HeadLine
                };

                var line4H = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineBottom") + " (" + line + ")",
                    HeadLine = waternet.WaternetLineList[correctPhreatic].HeadLine
                };

                var curLayerTopSurface = currentSurface.GeometrySurface.DetermineTopGeometrySurface();
                var curLayerBottomSurface = currentSurface.GeometrySurface.DetermineBottomGeometrySurface();

                // Both lines follow the layer's own top and bottom and are cut back where they
                // rise above the surface.
                line3H.CalcPoints.AddRange(curLayerTopSurface.CalcPoints);
                line4H.CalcPoints.AddRange(curLayerBottomSurface.CalcPoints);

                RemovePlLinePointsAboveSurfaceLine(line3H);
                waternet.AddWaternetLine(line3H);
                RemovePlLinePointsAboveSurfaceLine(line4H);
                waternet.AddWaternetLine(line4H);
            }
        }

        /// <summary>
        /// For the bottom aquifer, topBottom picks the top or bottom of its surface. For the
        /// in-between cluster, Top gives the top of its top layer and Bottom gives the bottom of
        /// its bottom layer. Returns null when no surface is found.
        /// </summary>
        private GeometryPointString GetAquiferGeometrySurface(bool isBottomAquifer, GeometryTopBottom topBottom)
        {
            GeometrySurface geomSurface;
            if (isBottomAquifer)
            {
                geomSurface = GeometrySurfaceAquifer(true, true);
            }
            else
            {
                if (topBottom == GeometryTopBottom.Top)
                {
                    geomSurface = GeometrySurfaceAquifer(false, true);
                }
                else
                {
                    geomSurface = GeometrySurfaceAquifer(false, false);
                }
            }

            if (geomSurface != null)
            {
                GeometryPointString geoPointString;
                if (topBottom == GeometryTopBottom.Top)
                {
                    geoPointString = geomSurface.DetermineTopGeometrySurface();
                }
                else
                {
                    geoPointString = geomSurface.DetermineBottomGeometrySurface();
                }
                return geoPointString;
            }
            return null;
        }

        /// <summary>
        /// Builds a closed outline of the in-between cluster: the top surface from left to right,
        /// then the bottom surface from right to left, then the first top point again. The returned
        /// object is the top surface's own point string, extended.
        /// </summary>
        private GeometryPointString GetContourOfInBetweenClusterOfAquifers()
        {
            var geomSurfaceTop = GeometrySurfaceAquifer(false, true);
            var geomSurfaceBottom = GeometrySurfaceAquifer(false, false);

            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null)
            {
                var topSurface = geomSurfaceTop.DetermineTopGeometrySurface();
                var bottomSurface = geomSurfaceBottom.DetermineBottomGeometrySurface();
                // Both surfaces are ordered before being joined, so the reversed walk over the
                // bottom surface runs from right to left.
                topSurface.SortPointsByXAscending();
                bottomSurface.CalcPoints.Sort();

                var contourGeometry = topSurface;
                bottomSurface.CalcPoints.Sort();
                for (var i = bottomSurface.Count - 1; i >= 0; i--)
                {
                    contourGeometry.CalcPoints.Add(bottomSurface[i]);
                }

                // Repeats the first point so the outline ends where it began.
                contourGeometry.CalcPoints.Add(topSurface[0]);
                return contourGeometry;
            }
            return null;
        }

        /// <summary>
        /// Gets the geometry of a aquifer. This can be the top of the aquifer in case of a two layer aquifer
        /// </summary>
        /// <param name="isBottomAquifer">true if the bottom aquifer is requested</param>
        /// <param name="isTopInBetweenAquifer">true for the top layer of the in-between aquifer cluster, false for its bottom layer</param>
        private GeometrySurface GeometrySurfaceAquifer(bool isBottomAquifer, bool isTopInBetweenAquifer)
        {
            // Finds a layer in the 1D profile at the crest middle, then looks up the 2D surface
            // that contains a point at the X of the polder-side dike top and at that layer's
            // mid-depth. Both dike top points are required here, with no fallback to the surface
            // line.
            var crestXCoordinate = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X;
            var surfaceTopAtRiver = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X;
            var crestMiddle = (surfaceTopAtRiver + crestXCoordinate) / 2;

            // The 1D profile is taken again here rather than read from profile1D, and a missing 2D
            // profile gives null.
            var bottomSoilProfile1D = waternetModelInput.SoilProfile2D?.GetSoilProfile1D(crestMiddle, false);

            if (bottomSoilProfile1D == null)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            SoilLayer1D bottomSoilLayer1D;
            if (isBottomAquifer)
            {
                bottomSoilLayer1D = bottomSoilProfile1D.BottomAquiferLayer;
            }
            else
            {
                if (isTopInBetweenAquifer)
                {
                    bottomSoilLayer1D = bottomSoilProfile1D.InBetweenAquiferLayer;
                }
                else
                {
                    bottomSoilLayer1D = bottomSoilProfile1D.BottomLayerOfInBetweenAquiferCluster;
                }
            }

            // For example, a layer with top -3 and bottom -7 is looked up at Z -5.
            var curCrestPoint = new Point2D
            {
                X = crestXCoordinate, 
                Z = (bottomSoilLayer1D.TopLevel + bottomSoilLayer1D.BottomLevel) / 2
            };

            return profile2D.GetSoilLayer(curCrestPoint).GeometrySurface;
        }

        /// <summary>
        /// Reads the bottom aquifer and the in-between cluster layers from the 1D profile. The
        /// in-between fields are set only when a bottom aquifer exists.
        /// </summary>
        private void DetermineAquifers(SoilProfile1D currentProfile1D)
        {
            bottomAquiferLayer = currentProfile1D.BottomAquiferLayer;

            if (bottomAquiferLayer == null)
            {
                return;
            }

            inBetweenAquiferLayerTop = currentProfile1D.InBetweenAquiferLayer;
            inBetweenAquiferLayerBottom = currentProfile1D.BottomLayerOfInBetweenAquiferCluster;
        }

        /// <summary>
        /// Lists the soils of non-aquifer layers, taken from the 2D profile when it is set and
        /// otherwise from the 1D profile. The same soil can appear more than once, and callers only
        /// test whether the list is empty. It throws when neither profile is set.
        /// </summary>
        private List<Soil> DetermineAquitards()
        {
            List<Soil> result = new List<Soil>();
            if (profile2D != null)
            {
                result.AddRange(profile2D.Surfaces.Where(s => !s.IsAquifer).Select(s => s.Soil));
            }
            else if (profile1D != null)
            {
                result.AddRange(profile1D.Layers.Where(s => !s.IsAquifer).Select(s => s.Soil));
            }
            else
            {
                throw new WaternetCreatorException(
                    LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            return result;
        }

        /// <summary>
        /// Intersects every surface segment with every segment of the waternet line. A crossing
        /// found on more than one segment pair can be listed more than once.
        /// </summary>
        private static List<Point2D> DetermineIntersectionPointsBetweenWaternetLineAndSurfaceLine(SurfaceLine2 surfaceLine, WaternetLine waternetLine)
        {
            var surfaceLineGeometryPoints = surfaceLine.Geometry.CalcPoints;
            var intercectPoints = new List<Point2D>();
            for (var i = 1; i < surfaceLineGeometryPoints.Count; i++)
            {
                var surfaceLineGeometry = new Line();
                surfaceLineGeometry.SetBeginAndEndPoints(
                    new Point2D(surfaceLineGeometryPoints[i-1].X, surfaceLineGeometryPoints[i-1].Z),
                    new Point2D(surfaceLineGeometryPoints[i].X, surfaceLineGeometryPoints[i].Z));

                for (var j = 1; j < waternetLine.Count; j++)
                {
                    var headLineGeometry = new Line();
                    headLineGeometry.SetBeginAndEndPoints(
                        new Point2D(waternetLine[j - 1].X, waternetLine[j - 1].Z),
                        new Point2D(waternetLine[j].X, waternetLine[j].Z));

                    // A null result means the two segments have no intersection point, and it is
                    // skipped.
                    var intersectPoint = surfaceLineGeometry.GetIntersectPointXz(headLineGeometry);

                    if (intersectPoint != null)
                    {
                        intercectPoints.Add(intersectPoint);
                    }
                }
            }

            return intercectPoints;
        }
        #endregion private methods
    }
}
