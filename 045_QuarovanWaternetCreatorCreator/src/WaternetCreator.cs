using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Implementation of the rules that are used to define the Waternet and create and delete lines in it.
    /// </summary>
    public class WaternetCreator
    {
        /// <summary>
        /// This is the current input that is used for generating the waternet
        /// </summary>
        private WaternetModelInput waternetModelInput;

        /// <summary>
        /// Current validation messages created by the waternet creator
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// This is the waternet that is generated
        /// </summary>
        private Waternet waternet;

        /// <summary>
        /// The bottom layer of the aquifer
        /// </summary>
        private SoilLayer1D bottomAquiferLayer;

        /// <summary>
        /// This is the bottom layer of the inbetween aquifer cluster
        /// </summary>
        private SoilLayer1D inBetweenAquiferLayerBottom;

        /// <summary>
        /// This is the top layer of the inbetween aquifer
        /// </summary>
        private SoilLayer1D inBetweenAquiferLayerTop;

        /// <summary>
        /// This is gotten from the waternetModelInput
        /// </summary>
        private SoilProfile1D profile1D;

        /// <summary>
        /// This is gotten from the waternetModelInput
        /// </summary>
        private SoilProfile2D profile2D;

        /// <summary>
        /// Whether Pl4 has been created
        /// </summary>
        private bool isPl4Created;

        private readonly PlLinesCreator plLinesCreator = new PlLinesCreator();

        /// <summary>
        /// Current Language of the Waternet Creator
        /// </summary>
        public LanguageType Language { get; set; } = LanguageType.English;

        /// <summary>
        /// Clear the waternet
        /// </summary>
        /// <param name="aWaternet">The waternet to clear</param>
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
        /// Update the Waternet
        /// </summary>
        /// <param name="waterNet">The Waternet</param>
        /// <param name="currentWaternetModelInput">The current waternetModelInput</param>
        public void TryToUpdateWaterNet(Waternet waterNet, WaternetModelInput currentWaternetModelInput)
        {
            LanguageType previousLanguage = LocalizationManager.CurrentLanguage;
            // Translated line names are produced under the creator's Language, and the caller's
            // language is put back in finally, even when generation throws.
            LocalizationManager.CurrentLanguage = Language;
            // Messages from earlier runs are cleared, so LogMessages reflects only this update.
            LogMessages.Clear();

            try
            {
                UpdateWaterNet(waterNet, currentWaternetModelInput);
            }
            finally
            {
                LocalizationManager.CurrentLanguage = previousLanguage;
            }
        }

        /// <summary>
        /// Update the Waternet
        /// </summary>
        /// <param name="waterNet">The Waternet</param>
        /// <param name="currentWaternetModelInput">The current waternetModelInput</param>
        private void UpdateWaterNet(Waternet waterNet, WaternetModelInput currentWaternetModelInput)
        {
            // Clear phreatic line for fast re-generation of phreatic line
            if (waterNet.PhreaticLine != null)
            {
                // The existing points are cleared here, so if Pl1 turns out empty the line is
                // refilled from nothing rather than added to.
                waterNet.PhreaticLine.CalcPoints.Clear();
            }

            // The input waternet is changed in place; its line lists are emptied before
            // regeneration.
            waternet = waterNet;
            waternet.IsGenerated = true;
            isPl4Created = false;
            waternet.WaternetLineList.Clear();

            waternet.HeadLineList.Clear();

            // Updates the Waternet
            plLinesCreator.Inwards = currentWaternetModelInput.WaternetScenario == WaternetScenario.WbiHighWater;
            plLinesCreator.UnitWeightWater = currentWaternetModelInput.UnitWeightWater;
            AssignWaternetModelInputParameters(currentWaternetModelInput);
            profile1D = CreateSoilProfile1DFromSoilProfile2D(currentWaternetModelInput);

            CreatePhreaticLineAndAssignItToSurfaceLine();

            if (currentWaternetModelInput.DikeSoilScenario == DikeSoilScenario.SandDikeOnSand)
            {
                // For a sand dike on sand, no aquifer lines are made. Any aquitard found only
                // triggers a warning.
                if (DetermineAquitards().Any())
                {
                    LogMessages.Add(new LogMessage(LogMessageType.Warning, currentWaternetModelInput, LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "SandDikeOnSandWarning")));
                }
            }
            else
            {
                DetermineAquifers(profile1D);
                // The null check has to come first, because DetermineAquitards throws when neither
                // profile is present.
                if (bottomAquiferLayer != null && DetermineAquitards().Any()) // If there is no aquitard we cannot add Pl2 or Pl3
                {
                    CreatePl2AndAssignItToPenetrationZones();

                    // If the Pl3 head is NaN, Pl3 is skipped, and so is Pl4 even when a Pl4 head
                    // is given.
                    if (!double.IsNaN(currentWaternetModelInput.HeadInPlLine3))
                    {
                        CreatePl3AndAssignItToDeepestAquifer();
                        CreatePl4AndAssignItToInBetweenAquifer(currentWaternetModelInput);
                    }
                }

                // This must run after Pl4, because it reads isPl4Created to decide which existing
                // line to compare bottoms against.
                EnsureHydrostaticPorePressureInLayersWhereThePhreaticLinePasses();
                // This runs after the phreatic-zone step, so layers switched to Automatic there
                // are no longer treated as hydrostatic.
                AssignCorrectPlToAllHydrostaticLayers(currentWaternetModelInput);
            }

            // Head lines that no waternet line references, for example one whose Pl2 line got no
            // aquifer geometry, are removed before syncing.
            UpdateWaternetRemoveUnusedHeadLines();
            UpdateWaternetSyncPoints();
        }

        /// <summary>
        /// Create PL4 and assign it to the in-between aquifer
        /// </summary>
        /// <param name="currentWaternetModelInput">The current waternetModelInput</param>
        private void CreatePl4AndAssignItToInBetweenAquifer(WaternetModelInput currentWaternetModelInput)
        {
            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null && !double.IsNaN(currentWaternetModelInput.HeadInPlLine4) && currentWaternetModelInput.DikeSoilScenario != DikeSoilScenario.ClayDikeOnSand)
            {
                var pl4 = plLinesCreator.CreatePlLine(PlLineType.Pl4, waternetModelInput, waternet.Name);
                // The null check guards the call below in case CreatePlLine returns null for Pl4.
                if (pl4 != null && pl4.CalcPoints.Count > 0)
                {
                    var waternetLine = new WaternetLine
                    {
                        Name = LocalizationManager.GetTranslatedText(this, "InBetweenAquifer"),
                        HeadLine = new HeadLine {Name = LocalizationManager.GetTranslatedText(this, "HeadLine4")}
                    };

                    waternetLine.HeadLine.CalcPoints.Clear();
                    waternetLine.HeadLine.CalcPoints.AddRange(pl4.CalcPoints);

                    var tmpListPoint2D = new List<Point2D>();
                    var inBetweenAquiferGeometrySurface = GetContourOfInBetweenClusterOfAquifers();
                    tmpListPoint2D.AddRange(inBetweenAquiferGeometrySurface.CalcPoints);

                    waternetLine.CalcPoints.AddRange(tmpListPoint2D);

                    waternet.AddWaternetLine(waternetLine);
                    waternet.HeadLineList.Add(waternetLine.HeadLine);
                }

                // The flag is set even when Pl4 produced no points, as long as the in-between
                // layers and head are present.
                isPl4Created = true;
            }
        }

        /// <summary>
        /// Assign the correct PL to the hydrostatic layers
        /// </summary>
        /// <param name="currentWaternetModelInput">The input for the Waternet Generator model</param>
        private void AssignCorrectPlToAllHydrostaticLayers(WaternetModelInput currentWaternetModelInput)
        {
            if (currentWaternetModelInput.SoilProfile2D != null)
            {
                for (var j = 0; j < currentWaternetModelInput.SoilProfile2D.Surfaces.Count; j++)
                {
                    if (currentWaternetModelInput.SoilProfile2D.Surfaces[j].WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic)
                    {
                        AssignCorrectPlToHydrostaticLayer(currentWaternetModelInput.SoilProfile2D.Surfaces[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Create soilProfile1D from soilProfile2D
        /// </summary>
        /// <param name="currentWaternetModelInput">The current waternetModelInput</param>
        /// <returns>The soilProfile1D</returns>
        private SoilProfile1D CreateSoilProfile1DFromSoilProfile2D(WaternetModelInput currentWaternetModelInput)
        {
            SoilProfile1D profile1DToUse = null;
            // Without a 2D profile this returns null and profile2D keeps its previous value, which
            // can come from an earlier update of this instance.
            if (currentWaternetModelInput.SoilProfile2D != null)
            {
                profile2D = currentWaternetModelInput.SoilProfile2D;
                var characteristicPointOuterLeftToe = currentWaternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.OuterLeftToe);
                var characteristicPointOuterRightToe = currentWaternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.OuterRightToe);
                // The 1D profile is taken halfway between the outer toes; for example, toes at X =
                // 10 and X = 30 give X = 20. If either toe is missing, the leftmost surface-line X
                // is used.
                var locationTransectExtractionAlongX = characteristicPointOuterLeftToe != null && characteristicPointOuterRightToe != null ?
                    (characteristicPointOuterLeftToe.X + characteristicPointOuterRightToe.X)/2 :
                    currentWaternetModelInput.Surfaceline.Geometry.GetMinX();
                profile1DToUse = currentWaternetModelInput.SoilProfile2D.GetSoilProfile1D(locationTransectExtractionAlongX, false);
            }

            return profile1DToUse;
        }

        /// <summary>
        /// Remove the unused HeadLines
        /// </summary>
        private void UpdateWaternetRemoveUnusedHeadLines()
        {
            // The array is a snapshot, so removing from HeadLineList inside the loop does not
            // disturb the iteration.
            var headLines = waternet.HeadLineList.ToArray();
            for (var i = 0; i < headLines.Length; i++)
            {
                var headLine = headLines[i];
                // Reference equality is used, so a head line is kept only if some waternet line
                // holds that very instance; an equal copy does not count.
                var headLineIsUsedInOtherWaternetLine = waternet.WaternetLineList.Any(p => ReferenceEquals(p.HeadLine, headLine));
                if (!headLineIsUsedInOtherWaternetLine)
                {
                    waternet.HeadLineList.Remove(headLine);
                }
            }
        }

        /// <summary>
        /// Sync the points in the Waternet
        /// </summary>
        private void UpdateWaternetSyncPoints()
        {
            waternet.PhreaticLine.SyncPoints();

            var headLines = waternet.HeadLineList.ToArray();
            for (var i = 0; i < headLines.Length; i++)
            {
                var hl = headLines[i];
                hl.SyncPoints();
            }
        }

        /// <summary>
        /// Assign the waternetModelInput parameters
        /// </summary>
        /// <param name="currentWaternetModelInput">The input for the Waternet Generator model</param>
        private void AssignWaternetModelInputParameters(WaternetModelInput currentWaternetModelInput)
        {
            waternetModelInput = currentWaternetModelInput;
            // Sorting the surface line here is a precondition for later GetZatX lookups and
            // segment intersections along it.
            waternetModelInput.Surfaceline.SortPoints();
        }

        /// <summary>
        /// Create the phreatic line
        /// </summary>
        private void CreatePhreaticLineAndAssignItToSurfaceLine()
        {
            // Pl1
            var pl1 = plLinesCreator.CreatePlLine(PlLineType.Pl1, waternetModelInput, waternet.Name);
            if (pl1.CalcPoints.Count > 0 || waternet.PhreaticLine == null)
            {
                waternet.PhreaticLine = new HeadLine { Name = LocalizationManager.GetTranslatedText(this, "PhreaticLine") };
            }

            waternet.PhreaticLine.CalcPoints.AddRange(pl1.CalcPoints);

            // Surface line
            var waternetLine = new WaternetLine { Name = LocalizationManager.GetTranslatedText(this, "SurfaceLine") };

            for (var i = 0; i < waternetModelInput.Surfaceline.Geometry.CalcPoints.Count; i++)
            {
                var point = waternetModelInput.Surfaceline.Geometry.CalcPoints[i];
                // Points with NaN X are skipped, so they never reach the waternet line.
                if (!double.IsNaN(point.X))
                {
                    waternetLine.CalcPoints.Add(new Point2D(point.X, point.Z));
                }
            }

            // The surface line and every hydrostatic-zone line share this same HeadLine instance,
            // so later changes to the phreatic points show up in all of them.
            waternetLine.HeadLine = waternet.PhreaticLine;

            waternet.AddWaternetLine(waternetLine);
        }

        /// <summary>
        /// Ensure hydrostatic pore pressure in layers where the phreatic line passes.
        /// Create a water line along the bottom contour of the soil layer that the phreatic line passes.
        /// </summary>
        private void EnsureHydrostaticPorePressureInLayersWhereThePhreaticLinePasses()
        {
            var listOfLayersWherePhreaticLinePasses = GetListOfLayersWherePhreaticLinePasses();
            // If Pl4 was created, the closed contour of the in-between cluster already has
            // waternet lines, so bottoms lying on it are not duplicated. Otherwise the deep
            // aquifer top is the line to compare against.
            var alreadyExistingWaternetLine = isPl4Created ? GetContourOfInBetweenClusterOfAquifers() : bottomAquiferLayer != null ? GetAquiferGeometrySurface(true, GeometryTopBottom.Top) : null;
            var listOfCreatedLines = CreateNewLinesForLayers(listOfLayersWherePhreaticLinePasses, alreadyExistingWaternetLine);
            AddWaternetLines(listOfCreatedLines);
        }

        /// <summary>
        /// Add the waternet lines
        /// </summary>
        /// <param name="listOfCreatedLines">List of created lines. These lines should be added to the waternet</param>
        private void AddWaternetLines(List<GeometryPointString> listOfCreatedLines)
        {
            if (listOfCreatedLines.Count != 0)
            {
                var countWaternetLine = 1;
                foreach (var countourLine in listOfCreatedLines)
                {
                    var waternetLine = new WaternetLine();
                    if(listOfCreatedLines.Count == 1)
                    {
                        waternetLine.Name = LocalizationManager.GetTranslatedText(this, "BottomHydrostaticZone");
                    }
                    else
                    {
                        waternetLine.Name = LocalizationManager.GetTranslatedText(this, "BottomHydrostaticZone") + " (" + countWaternetLine.ToString() + ")";
                    }
                    countWaternetLine++;

                    for (var i = 0; i < countourLine.CalcPoints.Count; i++)
                    {
                        var point = countourLine.CalcPoints[i];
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
        /// Create new lines for the layers
        /// </summary>
        /// <param name="listOfLayersWherePhreaticLinePasses">List of layers where the phreatic line passes</param>
        /// <param name="alreadyExistingWaternetLine">This is necessary to prevent the generation of new lines when they already exist at the same locations</param>
        /// <returns>The new lines</returns>
        private List<GeometryPointString> CreateNewLinesForLayers(List<SoilLayer2D> listOfLayersWherePhreaticLinePasses, GeometryPointString alreadyExistingWaternetLine)
        {
            var listOfCreatedLines = new List<GeometryPointString>();
            if (listOfLayersWherePhreaticLinePasses.Count > 0)
            {
                foreach (var layer in listOfLayersWherePhreaticLinePasses)
                {
                    var bottomGeometrySurface = layer.GeometrySurface.DetermineBottomGeometrySurface();
                    if (alreadyExistingWaternetLine == null || !BottomOfLayerCoincidesWithTheRelevantExistingWaternetLine(layer, alreadyExistingWaternetLine))
                    {
                        listOfCreatedLines.Add(bottomGeometrySurface);
                    }

                    // Every layer the phreatic line passes is switched to automatic interpolation,
                    // even when no new line is made for it. AssignCorrectPlToAllHydrostaticLayers,
                    // which runs afterwards, therefore skips these layers.
                    layer.WaterpressureInterpolationModel = WaterpressureInterpolationModel.Automatic;
                }
            }

            return listOfCreatedLines;
        }

        /// <summary>
        /// Determine if the phreatic line passes the layer and add it to the layers if it passes it
        /// </summary>
        /// <param name="layer">The current layer</param>
        /// <param name="pointIndex">The current point index</param>
        /// <param name="soilLayer2Ds">List with soil layers</param>
        private void DetermineIfPhreaticLinePassesLayer(SoilLayer2D layer, int pointIndex, List<SoilLayer2D> soilLayer2Ds)
        {
            int layerPointIndex;
            // The loop stops one short of the end because each step uses a segment of the outer
            // loop, from point i to point i+1.
            for (layerPointIndex = 0; layerPointIndex < layer.GeometrySurface.OuterLoop.CalcPoints.Count - 1; layerPointIndex++)
            {
                var intersection = new Point2D();

                if (Routines2D.DetermineIf2DLinesIntersectStrickly(
                    waternet.PhreaticLine.CalcPoints[pointIndex].X, waternet.PhreaticLine.CalcPoints[pointIndex].Z,
                    waternet.PhreaticLine.CalcPoints[pointIndex + 1].X, waternet.PhreaticLine.CalcPoints[pointIndex + 1].Z,
                    layer.GeometrySurface.OuterLoop.CalcPoints[layerPointIndex].X, layer.GeometrySurface.OuterLoop.CalcPoints[layerPointIndex].Z,
                    layer.GeometrySurface.OuterLoop.CalcPoints[layerPointIndex + 1].X, layer.GeometrySurface.OuterLoop.CalcPoints[layerPointIndex + 1].Z, ref intersection) == LineIntersection.Yes)
                {
                    // A layer can be crossed by several phreatic segments, so it is added to the
                    // list only once.
                    if (!soilLayer2Ds.Contains(layer))
                    {
                        soilLayer2Ds.Add(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Find the layers where the phreatic line passes through it
        /// </summary>
        /// <returns>The soil layers where the phreatic line passes = listOfLayersWherePhreaticLinePasses</returns>
        private List<SoilLayer2D> GetListOfLayersWherePhreaticLinePasses()
        {
            var listOfLayersWherePhreaticLinePasses = new List<SoilLayer2D>();
            // At least two points are needed to form a single phreatic segment.
            if (waternet.PhreaticLine.CalcPoints.Count >= 2)
            {
                for (var pointIndex = 0; pointIndex < waternet.PhreaticLine.CalcPoints.Count - 1; pointIndex++)
                {
                    foreach (var layer in profile2D.Surfaces)
                    {
                        DetermineIfPhreaticLinePassesLayer(layer, pointIndex, listOfLayersWherePhreaticLinePasses);
                    }
                }
            }

            return listOfLayersWherePhreaticLinePasses;
        }

        /// <summary>
        /// Determine if the bottom of the layer coincides with an exiting waternet line
        /// </summary>
        /// <param name="layer">The current layer</param>
        /// <param name="alreadyExistingWaternetLine">This waternet line already exists</param>
        /// <returns>Boolean value; true if it already exists</returns>
        private bool BottomOfLayerCoincidesWithTheRelevantExistingWaternetLine(SoilLayer2D layer, GeometryPointString alreadyExistingWaternetLine)
        {
            var bottomGeometrySurface = layer.GeometrySurface.DetermineBottomGeometrySurface();
            var matchedIntersects = 0;
            for (var j = 0; j < bottomGeometrySurface.Count; j++)
            {
                var layerGeometryPoint = bottomGeometrySurface[j];
                for (var k = 0; k < alreadyExistingWaternetLine.Count; k++)
                {
                    var waternetPoint = alreadyExistingWaternetLine[k];
                    // Points count as matching when both X and Z are within 0.001 of each other.
                    if ((Math.Abs(waternetPoint.X - layerGeometryPoint.X) < 0.001) && (Math.Abs(waternetPoint.Z - layerGeometryPoint.Z) < 0.001))
                    {
                        matchedIntersects++;
                    }
                }
            }

            // Two matching points are required, because a single shared point could be just a
            // corner touching the existing line.
            return matchedIntersects >= 2;
        }

        /// <summary>
        /// This method creates Pl2 and assigns it to the penetration zone. If it need aquifers to work
        /// </summary>
        private void CreatePl2AndAssignItToPenetrationZones()
        {
            var penetrationLength = waternetModelInput.PenetrationLength;
            var pl2 = plLinesCreator.CreatePlLine(PlLineType.Pl2, waternetModelInput, waternet.Name);

            if (pl2.CalcPoints.Count > 0)
            {
                var waternetLine2 = CreateWaternetLineForPl2(pl2, penetrationLength);

                // Add penetration zones if necessary
                if (waternetModelInput.DikeSoilScenario != DikeSoilScenario.ClayDikeOnSand)
                {
                    AddPenetrationZonesForInBetweenAquifer(waternetLine2, penetrationLength);
                }
            }
        }

        /// <summary>
        /// Create waternetLine for PL2
        /// </summary>
        /// <param name="pl2">Pl2</param>
        /// <param name="penetrationLength">Penetration length</param>
        /// <returns>The waternetLine for PL2</returns> 
        private WaternetLine CreateWaternetLineForPl2(GeometryPointString pl2, double penetrationLength)
        {
            var waternetLine = new WaternetLine { Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneLowerAquifer") };

            // Pl2 middle waternet line
            var aquiferGeometrySurface = GetAquiferGeometrySurface(true, GeometryTopBottom.Top);

            // If there is no aquifer surface, the line is returned without a head line and without
            // being added to the waternet.
            if (aquiferGeometrySurface != null)
            {
                waternetLine.HeadLine = new HeadLine { Name = LocalizationManager.GetTranslatedText(this, "HeadLine2") };
                waternetLine.HeadLine.CalcPoints.Clear();
                waternetLine.HeadLine.CalcPoints.AddRange(pl2.CalcPoints);

                waternetLine.CalcPoints.AddRange(aquiferGeometrySurface.CalcPoints);

                // Shifting by the penetration length raises the line above the aquifer top; for
                // example, a top at Z = -5.0 with a penetration length of 0.5 gives Z = -4.5.
                foreach (var point in waternetLine.CalcPoints)
                {
                    point.Z += penetrationLength;
                }

                RemovePlLinePointsAboveSurfaceLine(waternetLine);

                waternet.AddWaternetLine(waternetLine);
                waternet.HeadLineList.Add(waternetLine.HeadLine); // Add headline to the list with headlines

            }

            return waternetLine;
        }

        /// <summary>
        /// Add penetration length for inbetween aquifer
        /// </summary>
        /// <param name="line2">Line 2</param>
        /// <param name="penetrationLength">Penetration length</param>
        private void AddPenetrationZonesForInBetweenAquifer(WaternetLine line2, double penetrationLength)
        {
            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null)
            {
                // Pl2 upper waternet line
                var waternetLine = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneInBetweenAquiferTop"),
                    HeadLine = line2.HeadLine
                };

                var inBetweenClusterAquiferGeometrySurface = GetAquiferGeometrySurface(false, GeometryTopBottom.Top);

                waternetLine.CalcPoints.AddRange(inBetweenClusterAquiferGeometrySurface.CalcPoints);
                foreach (var point in waternetLine.CalcPoints)
                {
                    point.Z += penetrationLength;
                }

                RemovePlLinePointsAboveSurfaceLine(waternetLine);
                waternet.AddWaternetLine(waternetLine);

                // Pl2 lower waternet line
                var waternetLine3 = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "PenetrationZoneInBetweenAquiferBottom"),
                    HeadLine = line2.HeadLine
                };

                var groundwaterLevelAquiferGeometrySurface = GetAquiferGeometrySurface(false, GeometryTopBottom.Bottom);

                waternetLine3.CalcPoints.AddRange(groundwaterLevelAquiferGeometrySurface.CalcPoints);
                // These points are not clipped against the surface line as the top line is, so
                // after lowering they stay below the aquifer bottom.
                foreach (var point in waternetLine3.CalcPoints)
                {
                    // The bottom line is lowered, not raised, so that the penetration zone extends
                    // below the in-between aquifer cluster.
                    point.Z -= penetrationLength;
                }

                waternet.AddWaternetLine(waternetLine3);
            }
        }

        /// <summary>
        /// Remove the points in the waternetLine that are above the surfaceline
        /// </summary>
        /// <param name="waternetLine">The waternet line</param>
        private void RemovePlLinePointsAboveSurfaceLine(WaternetLine waternetLine)
        {
            var intersectionPoints = DetermineIntersectionPointsBetweenWaternetLineAndSurfaceLine(waternetModelInput.Surfaceline, waternetLine);

            if (intersectionPoints.Count > 0)
            {
                // Intersection points are added before the removal so that the clipped line still
                // ends exactly on the surface line rather than at the last point below it.
                foreach (var intersectPoint in intersectionPoints)
                {
                    waternetLine.CalcPoints.Add(intersectPoint);
                }

                // Sorting puts the added intersection points in order along the line before points
                // are removed and the list is condensed.
                waternetLine.CalcPoints.Sort();

                // The loop reads waternetLine.Count on each pass and steps i back after a removal,
                // so the point that slides into the freed slot is checked too.
                for (var i = 0; i < waternetLine.Count; i++)
                {
                    var z = waternetModelInput.Surfaceline.Geometry.GetZatX(waternetLine.CalcPoints[i].X);
                    // The 1e-8 tolerance keeps points lying on the surface line, such as the
                    // intersection points just added, and removes only points clearly above it.
                    if (Math.Abs(waternetLine.CalcPoints[i].Z - z) > 1e-8 && waternetLine.CalcPoints[i].Z > z)
                    {
                        waternetLine.CalcPoints.Remove(waternetLine.CalcPoints[i]);
                        i--;
                    }
                }
            }

            // Condense the point list
            waternetLine.CondensePoints();
        }

        /// <summary>
        /// Creates PL3 line and assigns it to the deepest aquifer
        /// </summary>
        private void CreatePl3AndAssignItToDeepestAquifer()
        {
            var pl3 = plLinesCreator.CreatePlLine(PlLineType.Pl3, waternetModelInput, waternet.Name);
            if (pl3 != null)
            {
                var waternetLine = new WaternetLine
                {
                    Name = LocalizationManager.GetTranslatedText(this, "WaternetLineForPL3"),
                    HeadLine = new HeadLine { Name = LocalizationManager.GetTranslatedText(this, "HeadLine3") }
                };

                waternetLine.HeadLine.CalcPoints.Clear();
                waternetLine.HeadLine.CalcPoints.AddRange(pl3.CalcPoints);

                var aquiferGeometrySurface = GetAquiferGeometrySurface(true, GeometryTopBottom.Top);
                waternetLine.CalcPoints.AddRange(aquiferGeometrySurface.CalcPoints);

                waternet.AddWaternetLine(waternetLine);
                waternet.HeadLineList.Add(waternetLine.HeadLine); // Add head line to the list with headlines
            }
        }

        /// <summary>
        /// Assigns the correct PLs to the specified currentSurface from Pl2 and Pl4
        /// </summary>
        /// <param name="currentSurface">The current surface</param>
        private void AssignCorrectPlToHydrostaticLayer(SoilLayer2D currentSurface)
        {
            var topGeometrySurface = currentSurface.GeometrySurface.DetermineTopGeometrySurface();
            var zHeadLineList = new double[waternet.WaternetLineList.Count];
            var zDiff = new double[waternet.WaternetLineList.Count];

            var indexHeadLineClosestToTop = 0; // This is the index of the head line that is closest above the top of the hydrostatic layer and that we use for our hydrostatic layer
            var waternetLineElevationDifference = double.MaxValue;

            // Find the closest headlines above and below the hydrostatic layer
            for (var i = 0; i < waternet.WaternetLineList.Count; i++)
            {
                // Find z's at top and bottom of current layer
                zHeadLineList[i] = waternet.WaternetLineList[i].GetZatX(topGeometrySurface.CalcPoints.Min().X);
                zDiff[i] = zHeadLineList[i] - topGeometrySurface.GetZatX(topGeometrySurface.CalcPoints.Min().X);
                // Only lines at or above the layer top count, with -1e-9 allowing for rounding;
                // the smallest non-negative difference wins. If none qualifies, index 0 (the
                // surface line) is used.
                if (zDiff[i] >= -1e-9 && zDiff[i] < waternetLineElevationDifference)
                {
                    indexHeadLineClosestToTop = i;
                    waternetLineElevationDifference = zDiff[i];
                }
            }

            var waternetListNamedAsHydrostaticLayerWaterLineTop = new List<WaternetLine>();

            // Name matching depends on the current localization; TryToUpdateWaterNet sets the
            // language before this runs, so the names match the ones created earlier.
            waternetListNamedAsHydrostaticLayerWaterLineTop.AddRange(waternet.WaternetLineList.FindAll(x => x.Name.Contains(LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineTop"))));
            if (currentSurface.WaterpressureInterpolationModel == WaterpressureInterpolationModel.Hydrostatic)
            {
                // The count starts from the lines already named as hydrostatic tops, so successive
                // hydrostatic layers get numbers (1), (2) and so on.
                var nrOfHydrostaticZonesInWaternet = waternetListNamedAsHydrostaticLayerWaterLineTop.Count + 1;


                // Create two new waternetlines: One for the top and one for bottom of the hydrostatic layer
                var waternetLineTop = new WaternetLine { Name = LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineTop") + " (" + nrOfHydrostaticZonesInWaternet.ToString() + ")" };
                var waternetLineBottom = new WaternetLine { Name = LocalizationManager.GetTranslatedText(this, "HydrostaticLayerWaterLineBottom") + " (" + nrOfHydrostaticZonesInWaternet.ToString() + ")" };
                waternetLineTop.HeadLine = waternet.WaternetLineList[indexHeadLineClosestToTop].HeadLine;
                waternetLineBottom.HeadLine = waternet.WaternetLineList[indexHeadLineClosestToTop].HeadLine;

                var topOfHydrostaticGeometryLayer = currentSurface.GeometrySurface.DetermineTopGeometrySurface();
                var bottomOfLayer = currentSurface.GeometrySurface.DetermineBottomGeometrySurface();
                waternetLineTop.CalcPoints.AddRange(topOfHydrostaticGeometryLayer.CalcPoints);
                waternetLineBottom.CalcPoints.AddRange(bottomOfLayer.CalcPoints);

                RemovePlLinePointsAboveSurfaceLine(waternetLineTop);
                waternet.AddWaternetLine(waternetLineTop);

                RemovePlLinePointsAboveSurfaceLine(waternetLineBottom);
                waternet.AddWaternetLine(waternetLineBottom);
            }
        }

        /// <summary>
        /// Get the aquifer's geometrySurface
        /// </summary>
        /// <param name="isBottomAquifer">Is this the search for the bottom aquifer</param>
        /// <param name="topBottom">
        /// Top if the top of the specified aquifer should be returned
        /// Bottom if the bottom of the specified aquifer should be returned
        /// </param>
        /// <returns>The geometry surface of the Aquifer</returns>
        private GeometryPointString GetAquiferGeometrySurface(bool isBottomAquifer, GeometryTopBottom topBottom)
        {
            GeometrySurface geometrySurface;
            if (isBottomAquifer)
            {
                geometrySurface = GeometrySurfaceAquifer(true, true);
            }else if (topBottom == GeometryTopBottom.Top)
            {
                geometrySurface = GeometrySurfaceAquifer(false, true);
            }
            else
            {
                geometrySurface = GeometrySurfaceAquifer(false, false);
            }

            if (geometrySurface != null)
            {
                GeometryPointString result;
                if (topBottom == GeometryTopBottom.Top)
                {
                    result = geometrySurface.DetermineTopGeometrySurface();
                }
                else
                {
                    result = geometrySurface.DetermineBottomGeometrySurface();
                }
                return result;
            }

            return null;
        }

        /// <summary>
        /// Get the contour of the inbetween aquifer.
        /// This is necessary when we have an aquitard between the two aquifers
        /// </summary>
        /// <returns>The contour of the inbetween aquifer cluster</returns>
        private GeometryPointString GetContourOfInBetweenClusterOfAquifers()
        {
            var geometrySurfaceAtTopOfInBetweenAquifer = GeometrySurfaceAquifer(false, true);
            var geometrySurfaceAtBottomOfInBetweenAquifer = GeometrySurfaceAquifer(false, false);

            if (inBetweenAquiferLayerTop != null && inBetweenAquiferLayerBottom != null)
            {
                // If only one of the two in-between layers is set, null is returned and the
                // surfaces fetched above are discarded.
                var topOfInBetweenAquifer = geometrySurfaceAtTopOfInBetweenAquifer.DetermineTopGeometrySurface();
                var bottomOfInBetweenAquifer = geometrySurfaceAtBottomOfInBetweenAquifer.DetermineBottomGeometrySurface();

                topOfInBetweenAquifer.SortPointsByXAscending();
                bottomOfInBetweenAquifer.CalcPoints.Sort();

                // Create a vector which follows the top of the top inBetweenAquifer and bottom of the bottom inBetweenAquifer.
                var inBetweenAquiferContourLine = topOfInBetweenAquifer; // inBetweenAquiferContourLine points are sorted by ascending X-values.

                bottomOfInBetweenAquifer.CalcPoints.Sort();

                // The bottom points are appended in reverse order, from right to left, so the
                // contour runs along the top, back along the bottom, and closes on the first top
                // point.
                for (var k = bottomOfInBetweenAquifer.Count - 1; k >= 0; k--)
                {
                    inBetweenAquiferContourLine.CalcPoints.Add(bottomOfInBetweenAquifer[k]);
                }

                inBetweenAquiferContourLine.CalcPoints.Add(topOfInBetweenAquifer[0]);

                return inBetweenAquiferContourLine;
            }

            return null;
        }

        /// <summary>
        /// Gets a GeometrySurface of the specified aquifer
        /// </summary>
        /// <param name="isBottomAquifer">The boolean whether bottom aquifer is requested</param>
        /// <param name="isTopInBetweenAquifer">The boolean whether top aquifer is requested</param>
        /// <returns>The derived geometry surface</returns>
        private GeometrySurface GeometrySurfaceAquifer(bool isBottomAquifer, bool isTopInBetweenAquifer)
        {
            SoilLayer1D layerOfSoilProfile1DToUse;
            var characteristicPointOuterLeftToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.OuterLeftToe);
            var characteristicPointOuterRightToe = waternetModelInput.Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.OuterRightToe);
            // There is no fallback to the surface line's minimum X here, unlike
            // CreateSoilProfile1DFromSoilProfile2D, so both toe points must exist.
            var locationTransectExtractionAlongX = (characteristicPointOuterLeftToe.X + characteristicPointOuterRightToe.X) / 2;
            var profile = waternetModelInput.SoilProfile2D?.GetSoilProfile1D(locationTransectExtractionAlongX, false);

            if (profile == null)
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            if (isBottomAquifer)
            {
                layerOfSoilProfile1DToUse = profile.BottomAquiferLayer;
            }
            else if (isTopInBetweenAquifer)
            {
                layerOfSoilProfile1DToUse = profile.InBetweenAquiferLayer;
            }
            else
            {
                layerOfSoilProfile1DToUse = profile.BottomLayerOfInBetweenAquiferCluster;
            }

            var locationToGetCorrespondingLayer = new Point2D
            {
                X = characteristicPointOuterRightToe.X,
                Z = (layerOfSoilProfile1DToUse.TopLevel + layerOfSoilProfile1DToUse.BottomLevel) / 2
            };

            return profile2D.GetSoilLayer(locationToGetCorrespondingLayer).GeometrySurface;
        }

        /// <summary>
        /// Determine the aquifers
        /// </summary>
        /// <param name="currentProfile1D">Current profile 1D</param>
        private void DetermineAquifers(SoilProfile1D currentProfile1D)
        {
            bottomAquiferLayer = currentProfile1D.BottomAquiferLayer;

            // On return, the in-between layer fields keep their values from an earlier run,
            // because this class is reused across updates.
            if (bottomAquiferLayer == null)
            {
                return;
            }

            // inBetweenAquiferLayer can be not null, but still on of the other differents aquifers can still be null
            inBetweenAquiferLayerTop = currentProfile1D.InBetweenAquiferLayer;
            inBetweenAquiferLayerBottom = currentProfile1D.BottomLayerOfInBetweenAquiferCluster;
        }

        /// <summary>
        /// Determine the aquitards
        /// </summary>
        /// <returns>The list of aquitards</returns>
        private List<Soil> DetermineAquitards()
        {
            var aquitards = new List<Soil>();

            if (profile2D != null)
            {
                aquitards.AddRange(profile2D.Surfaces.Where(s => !s.IsAquifer).Select(s => s.Soil));
            }
            else if (profile1D != null)
            {
                aquitards.AddRange(profile1D.Layers.Where(s => !s.IsAquifer).Select(s => s.Soil));
            }
            else
            {
                throw new WaternetCreatorException(LocalizationManager.GetTranslatedText(typeof(WaternetCreator), "NoSoilProfilePresent"));
            }

            return aquitards;
        }

        /// <summary>
        /// Determine the intersection points between the waternet line and the surface line.
        /// </summary>
        /// <param name="surfaceLine">Given surface line</param>
        /// <param name="waternetLine">Given waternet line</param>
        /// <returns>All the intersection points of the waternet line with the surface line</returns>
        private static List<Point2D> DetermineIntersectionPointsBetweenWaternetLineAndSurfaceLine(SurfaceLine2 surfaceLine, WaternetLine waternetLine)
        {
            var surfaceLineCalcPoints = surfaceLine.Geometry.CalcPoints;
            var intersectionPoints = new List<Point2D>();
            // Every surface segment is tested against every waternet-line segment, so a crossing
            // at a shared vertex can yield the same point twice.
            for (var i = 1; i < surfaceLineCalcPoints.Count; i++)
            {
                var surfaceLinePart = new Line();
                surfaceLinePart.SetBeginAndEndPoints(new Point2D(surfaceLineCalcPoints[i-1].X, surfaceLineCalcPoints[i-1].Z), 
                    new Point2D(surfaceLineCalcPoints[i].X, surfaceLineCalcPoints[i].Z));
                
                for (var j = 1; j < waternetLine.Count; j++)
                {
                    var waternetLinePart = new Line();
                    waternetLinePart.SetBeginAndEndPoints(new Point2D(waternetLine[j - 1].X, waternetLine[j - 1].Z), 
                        new Point2D(waternetLine[j].X, waternetLine[j].Z));
                    
                    var intersectPoint = surfaceLinePart.GetIntersectPointXz(waternetLinePart);
                    
                    if (intersectPoint != null)
                    {
                        intersectionPoints.Add(intersectPoint);    
                    }   
                }
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Determine if the input is valid
        /// </summary>
        /// <param name="currentWaternetModelInput">The Waternet model input to validate</param>
        /// <returns>Returns true when the waternetmodelinput is valid</returns>
        public bool CanGenerateWaternet(WaternetModelInput currentWaternetModelInput)
        {
            // Only errors make the input invalid; warnings and other result types are ignored.
            var validationResult = currentWaternetModelInput.Validate();
            var validationErrors = validationResult.Where(v => v.MessageType == ValidationResultType.Error).ToArray();
            
            var isValid = validationErrors.Length == 0;
            return isValid;
        }
    }
}
