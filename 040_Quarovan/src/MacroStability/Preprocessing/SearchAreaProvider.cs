/*
 * Builds automatic search areas for slope stability models from the characteristic points of a
 * surface line and the soil profile of the model's last stage. CreateGrid is the main path: when
 * the automatic search area is on, the profile has surfaces and Validate reports no errors, it
 * sets up a circle grid with tangent lines for Bishop and Fellenius, two grids for UpliftVan, or
 * two Spencer slip planes at a low or high position. CreateZone separately limits where slip
 * planes may enter the surface, and UpdateBoundaries fills the tangent line heights from layer
 * boundaries. The shoulder and ditch checks overwrite shared point fields as a side effect, so
 * those fields are read right after the matching check. Water data from the constructor, or
 * refreshed in CreateGrid, feeds the uplift search that sizes the UpliftVan right grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.Geo.Common.WaterMesh;
using Quarovan.MacroStability.Data;
using Quarovan.SearchAlgorithms;
using Quarovan.SoilStress.Calculation;
using Quarovan.WaternetCreator.Creator;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// SearchAreaProvider class.
    /// </summary>
    public class SearchAreaProvider
    {
        /// <summary>
        /// Written by IsInsideShoulderPresent (shoulder base inside) and by
        /// IsOutsideShoulderPresent (shoulder top outside), or set to null when that point is
        /// undefined, so its meaning depends on which check ran last.
        /// </summary>
        private Geo.Common.Geometry.GeometryPoint dikeShoulderLeft;
        /// <summary>
        /// Partner of dikeShoulderLeft: the inside check stores the shoulder top inside here and
        /// the outside check stores the shoulder base outside.
        /// </summary>
        private Geo.Common.Geometry.GeometryPoint dikeShoulderRight;
        /// <summary>
        /// Set by IsDitchPresent to the polder-side ditch point, or to null when that point is
        /// undefined.
        /// </summary>
        private Geo.Common.Geometry.GeometryPoint ditchTop;
        /// <summary>
        /// Queried for 1D columns, layer surfaces and the geometry bottom; it stays null after the
        /// parameterless constructor until SetSoilProfile2D is called, and UpdateBoundaries then
        /// only clears the list.
        /// </summary>
        private SoilProfile2D soilProfile;
        /// <summary>
        /// Water inputs for the uplift search in SearchXCoordinateOfEndOfUpliftAtPolderSide;
        /// CreateGrid refreshes them from the model before building grids.
        /// </summary>
        private Waternet waternet;
        private WaterMeshModel waterMesh;
        private WaterDefinitionOptions waterDefinition;

        /// <summary>
        /// Creates a new instance of <see cref="SearchAreaProvider"/>.
        /// </summary>
        public SearchAreaProvider()
        {
            // Do nothing
        }

        /// <summary>
        /// Creates a new instance of <see cref="SearchAreaProvider"/>.
        /// </summary>
        /// <param name="stabilityModel">The <see cref="StabilityModel"/>.</param>
        /// <param name="surfaceLine">The <see cref="SurfaceLine2"/>.</param>
        public SearchAreaProvider(StabilityModel stabilityModel, SurfaceLine2 surfaceLine)
        {
            // Every input comes from the last stage of the model, so earlier stages play no part
            // in the search area.
            soilProfile = stabilityModel.LastStage.SoilProfile;
            SurfaceLine = surfaceLine;
            waternet = stabilityModel.LastStage.GeotechnicsData.CurrentWaternet;
            waterMesh = stabilityModel.LastStage.WaterMeshModel;
            waterDefinition = stabilityModel.LastStage.WaterDefinition;
            // Points with a NaN X or Z are dropped from the passed surface line in place, before
            // any grid code interpolates along it with GetZatX or GetXatZ.
            RemoveNaNFromSurfaceLinePoints(surfaceLine);
            // Any orientation other than Inwards gives false, which sends UpdateBishopGrid to the
            // outward grid.
            InwardStability = stabilityModel.GridOrientation == GridOrientation.Inwards;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Inward.
        /// </summary>
        public bool InwardStability { get; set; }

        /// <summary>
        /// Gets or sets the surfaceline.
        /// </summary>
        public Geo.Common.Geometry.SurfaceLine2 SurfaceLine { get; set; }

        /// <summary>
        /// Sets the 2D soil profile.
        /// </summary>
        /// <param name="profile">The soil profile.</param>
        public void SetSoilProfile2D(SoilProfile2D profile)
        {
            // Only the profile is replaced; the surface line and the water inputs keep their
            // earlier values.
            soilProfile = profile;
        }

        /// <summary>
        /// Updates the grid of this model (based on the <see cref="SurfaceLine"/>).
        /// </summary>
        public void UpdateBishopGrid(SlipCircle slipCircle)
        {
            // The guards throw before any property of the slip circle is touched, so a failed call
            // leaves the grid unchanged.
            if (slipCircle == null)
            {
                throw new ArgumentNullException("slipCircle");
            }

            if (SurfaceLine == null)
            {
                throw new InvalidOperationException(Geo.Common.Standard.TranslateHelper.Translate(this, "GridCanNotBeGenerated"));
            }

            // Both helpers set only the grid extents and the tangent line Z range; the interval
            // counts below are derived from those extents.
            if (InwardStability)
            {
                DetermineInwardBishopGrid(slipCircle);
            }
            else
            {
                DetermineOutwardBishopGrid(slipCircle);
            }

            // The count is reset first, so a grid narrower than 1 mm keeps zero intervals;
            // otherwise it gets about one interval per metre with a minimum of 2. Example:
            // GridXLeft 12.3 and GridXRight 20.0 give a width of 7.7, which rounds to 8 intervals,
            // while a width of 0.8 rounds to 1 and is raised to 2.
            slipCircle.SlipCircleGrid.XIntervalNumber = 0;

            if (Math.Abs(slipCircle.SlipCircleGrid.GridXLeft - slipCircle.SlipCircleGrid.GridXRight) > .001)
            {
                slipCircle.SlipCircleGrid.XIntervalNumber = (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleGrid.GridXRight - slipCircle.SlipCircleGrid.GridXLeft)), 2);
            }

            // The Z intervals follow the same rule as the X intervals: zero below 1 mm of height,
            // otherwise the rounded height in metres with at least 2.
            slipCircle.SlipCircleGrid.ZIntervalNumber = 0;
            if (Math.Abs(slipCircle.SlipCircleGrid.GridZTop - slipCircle.SlipCircleGrid.GridZBottom) > .001)
            {
                slipCircle.SlipCircleGrid.ZIntervalNumber = (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleGrid.GridZTop - slipCircle.SlipCircleGrid.GridZBottom)), 2);
            }

            // Tangent lines have a minimum of 3 instead of 2. Example: top 2.0 and bottom -1.4
            // give 3.4, which rounds to 3; a range of 0.5 rounds to 0 with the default
            // midpoint-to-even rounding and is raised to 3.
            slipCircle.SlipCircleTangentLine.TangentLineNumber = 0;
            if (Math.Abs(slipCircle.SlipCircleTangentLine.TangentLineZTop - slipCircle.SlipCircleTangentLine.TangentLineZBottom) > .001)
            {
                slipCircle.SlipCircleTangentLine.TangentLineNumber = (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleTangentLine.TangentLineZTop - slipCircle.SlipCircleTangentLine.TangentLineZBottom)), 3);
            }

            // The boundary heights are regenerated from the tangent settings just computed, so
            // this must stay after TangentLineNumber is set.
            slipCircle.SlipCircleTangentLine.BoundaryHeights = slipCircle.SlipCircleTangentLine.GetTangentLines();
        }

        /// <summary>
        /// Creates the zone with which the algorithm starts.
        /// </summary>
        /// <param name="model">The model with all settings.</param>
        public void CreateZone(StabilityModel model)
        {
            // All four limits are reset to NaN first, so any limit whose characteristic points are
            // missing stays undefined. Only left-to-right slip planes are allowed.
            model.SlipPlaneConstraints.XLeftMin = double.NaN;
            model.SlipPlaneConstraints.XLeftMax = double.NaN;
            model.SlipPlaneConstraints.XRightMin = double.NaN;
            model.SlipPlaneConstraints.XRightMax = double.NaN;
            model.SlipPlaneConstraints.AllowLeftToRight = true;
            model.SlipPlaneConstraints.AllowRightToLeft = false;

            // The earliest left entry point is the toe at the river side; without that point
            // XLeftMin stays NaN.
            if (SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                model.SlipPlaneConstraints.XLeftMin = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X;
            }

            if (SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) && SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
                var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                // The search level lies halfway up the inner slope. Example: crest Z 6 and polder
                // toe Z 0 give level 3; a shoulder base inside at Z 4 lies above that level, so
                // the shoulder base X becomes XLeftMax, while a shoulder base at Z 2 leads to
                // searching the surface from the crest X for where it reaches Z 3.
                var levelToSearch = 0.5 * (dikeTopAtPolder.Z + dikeToeAtPolder.Z);
                if (SurfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseInside))
                {
                    var startPointShoulder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                    if (levelToSearch < startPointShoulder.Z)
                    {
                        model.SlipPlaneConstraints.XLeftMax = startPointShoulder.X;
                    }
                    else
                    {
                        model.SlipPlaneConstraints.XLeftMax = FindXAtSurface(dikeTopAtPolder.X, levelToSearch);
                    }
                }
                else
                {
                    model.SlipPlaneConstraints.XLeftMax = FindXAtSurface(dikeTopAtPolder.X, levelToSearch);
                }
            }
        }

        /// <summary>
        /// Creates the grid.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="conditions">The conditions.</param>
        public void CreateGrid(StabilityModel model, SearchAreaConditions conditions)
        {
            // Nothing changes when the last stage's profile has no surfaces, and nothing changes
            // when the automatic search area is off.
            if (!model.LastStage.SoilProfile.Surfaces.Any())
            {
                return;
            }

            if (conditions.AutoSearchArea)
            {
                // Water inputs are refreshed so the uplift search sees the current last stage; the
                // soilProfile field is not refreshed here and still comes from the constructor or
                // SetSoilProfile2D.
                waternet = model.LastStage.GeotechnicsData.CurrentWaternet;
                waterMesh = model.LastStage.WaterMeshModel;
                waterDefinition = model.LastStage.WaterDefinition;
                // Only results of type Error block generation; other result types do not.
                var girdCreationAllowed = !Validate(model, conditions).Where(v => v.MessageType == ValidationResultType.Error).ToArray().Any();
                if (StabilityModelHasLayers(model) && girdCreationAllowed)
                {
                    // Bishop and Fellenius share the circle grid; Janbu, UpliftVan2P and any other
                    // option leave the model unchanged.
                    switch (model.ModelOption)
                    {
                        case ModelOptions.Bishop:
                        case ModelOptions.Fellenius:
                            UpdateBishopGrid(model.SlipCircle);
                            break;
                        case ModelOptions.UpliftVan:
                            // The uplift grid is built on the polder side whatever the grid
                            // orientation, because UpdateUpliftGrid sets InwardStability to true.
                            UpdateUpliftGrid(model.SlipPlaneUpliftVan);
                            break;
                        case ModelOptions.Spencer:
                            // Spencer planes are only replaced when a pleistocene top can be found
                            // at the middle of the crest; see UpdateSpencer.
                            UpdateSpencer(model, conditions);
                            break;
                        case ModelOptions.Janbu:
                        case ModelOptions.UpliftVan2P:
                        default:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the X coordinate at which the surface line reaches the given level, searching from the given X coordinate.
        /// </summary>
        /// <param name="startX">The X coordinate at which we want to start searching.</param>
        /// <param name="level">The level to search for.</param>
        /// <returns>The X coordinate at the given level.</returns>
        public double FindXAtSurface(double startX, double level)
        {
            // The search starts at the segment whose right end is the first point with X greater
            // than startX; if no point lies beyond startX, i stays 0 and the search starts at the
            // first point. Example: point X values 0, 5, 10, 15 with startX 7 stop at j = 2, so i
            // = 1.
            var i = 0;
            for (var j = 1; j < SurfaceLine.Geometry.Count; j++)
            {
                if (SurfaceLine.Geometry.CalcPoints[j].X > startX)
                {
                    i = j - 1;
                    break;
                }
            }

            return SurfaceLine.Geometry.GetXatZStartingAt(i, level, double.MinValue);
        }

        /// <summary>
        /// Validates that the characteristic points needed to generate the grid or slip planes
        /// automatically are present in the surface line.
        /// </summary>
        /// <param name="stabilityModel">Model to be validated.</param>
        /// <param name="conditions">The search area conditions.</param>
        /// <returns>The set of validation error that have occurred during the validation.</returns>
        [Validate]
        public ValidationResult[] Validate(StabilityModel stabilityModel, SearchAreaConditions conditions)
        {
            // Each pair of model option and grid orientation demands its own characteristic
            // points; all demand both crest points, inward pairs add the polder toe and outward
            // pairs the river toe, while UpliftVan and Spencer also need the surface level on that
            // side. The pairs exclude each other, so at most one error is produced, and Fellenius
            // or Janbu add none.
            var errors = new List<ValidationResult>();
            if (conditions.AutoSearchArea)
            {
                if (stabilityModel.ModelOption == ModelOptions.Bishop && stabilityModel.GridOrientation == GridOrientation.Inwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder))
                    {
                        // Translated through BuildErrorValidationResultForThis; the same message
                        // key is used for every grid case.
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                if (stabilityModel.ModelOption == ModelOptions.Bishop && stabilityModel.GridOrientation == GridOrientation.Outwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver))
                    {
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                if (stabilityModel.ModelOption == ModelOptions.UpliftVan && stabilityModel.GridOrientation == GridOrientation.Inwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder)
                        || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder) || !SurfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelInside))
                    {
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                if (stabilityModel.ModelOption == ModelOptions.UpliftVan && stabilityModel.GridOrientation == GridOrientation.Outwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder)
                        || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
                    {
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                if (stabilityModel.ModelOption == ModelOptions.Spencer && stabilityModel.GridOrientation == GridOrientation.Inwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder)
                        || !SurfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelInside))
                    {
                        // Spencer cases use a separate message key because they produce slip
                        // planes rather than a grid.
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticSlipPlanesGeneration"));
                    }
                }

                if (stabilityModel.ModelOption == ModelOptions.Spencer && stabilityModel.GridOrientation == GridOrientation.Outwards)
                {
                    if (!SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder)
                        || !SurfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver) || !SurfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
                    {
                        errors.Add(BuildErrorValidationResultForThis("NotAllRequiredCharacteristicPointsArePresentForAutomaticSlipPlanesGeneration"));
                    }
                }
            }

            // An empty array results when the automatic search area is off or every required point
            // is defined.
            return errors.ToArray();
        }

        /// <summary>
        /// Refresh the boundaries of the tangent line.
        /// </summary>
        /// <param name="tangentLine">The tangent line.</param>
        /// <param name="searchAreaConditions">The search area conditions.</param>
        public void UpdateBoundaries(SlipCircleTangentLine tangentLine, SearchAreaConditions searchAreaConditions)
        {
            // The list is cleared first, so with no soil profile the result is an empty list and
            // the search values type is left as it was.
            tangentLine.BoundaryHeights.Clear();
            if (soilProfile != null)
            {
                if (searchAreaConditions.AutoTangentLines)
                {
                    // Automatic tangent lines force enumerated values; otherwise the existing type
                    // decides, and a non-enumerated type ends with an empty list that is still
                    // switched to Enumerated at the end.
                    tangentLine.SearchValuesType = SearchValuesType.Enumerated;
                }

                if (tangentLine.SearchValuesType == SearchValuesType.Enumerated)
                {
                    // The column used for the layers is taken at the middle of the inner shoulder
                    // when one is present, else at the middle of the inner slope, else at the
                    // middle of the tangent line's X range. Example: polder crest X 10 and polder
                    // toe X 20 give X 15.
                    var geometryPointAtDikeToePolderSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    double startSearchingAt;
                    if (IsInsideShoulderPresent())
                    {
                        var dikeShoulderRightSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                        var dikeShoulderLeftSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside);
                        // The shoulder points are read again directly rather than through the
                        // fields just set by IsInsideShoulderPresent.
                        startSearchingAt = 0.5 * (dikeShoulderLeftSide.X + dikeShoulderRightSide.X);
                    }
                    else
                    {
                        var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
                        if (dikeTopAtPolder != null && !double.IsNaN(dikeTopAtPolder.X) && geometryPointAtDikeToePolderSide != null && !double.IsNaN(geometryPointAtDikeToePolderSide.X))
                        {
                            startSearchingAt = 0.5 * (dikeTopAtPolder.X + geometryPointAtDikeToePolderSide.X);
                        }
                        else
                        {
                            startSearchingAt = 0.5 * (tangentLine.TangentLineXLeft + tangentLine.TangentLineXRight);
                        }
                    }

                    // The detector works on the profile's layer surfaces at the chosen X; its
                    // layer list supplies the start and end levels used as boundaries.
                    var layerDetector = new LayerDetector(soilProfile.Surfaces);
                    layerDetector.DetermineMaterials(startSearchingAt, false);
                    if (!searchAreaConditions.OnlyAbovePleistoceen)
                    {
                        if (layerDetector.LayerList.Count > 0)
                        {
                            // Without the pleistocene limit every boundary becomes a tangent line:
                            // the start level of the first layer followed by the end level of each
                            // layer, with no spacing or extra levels added.
                            tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[0].StartPoint.Z));

                            for (int i = 0; i < layerDetector.LayerList.Count; i++)
                            {
                                tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[i].EndPoint.Z));
                            }
                        }
                    }
                    else
                    {
                        //First we determine the level of the pleistoceene
                        var soilProfile1D = soilProfile.GetSoilProfile1D(startSearchingAt, false);
                        // The cutoff level is chosen from the 1D column. A single layer gives 10 m
                        // below the polder toe but not below the profile bottom (toe Z -1 and
                        // bottom -30 give -11), or the bottom when no toe exists; no bottom
                        // aquifer, or one whose top equals the column top, gives the top of the
                        // last layer; otherwise the top of the bottom aquifer.
                        double levelToSearch;
                        if (soilProfile1D.Layers.Count == 1)
                        {
                            if (geometryPointAtDikeToePolderSide != null)
                            {
                                levelToSearch = Math.Max(geometryPointAtDikeToePolderSide.Z - 10, soilProfile.Geometry.Bottom);
                            }
                            else
                            {
                                levelToSearch = soilProfile.Geometry.Bottom;
                            }
                        }
                        else if(soilProfile1D.BottomAquiferLayer == null || Math.Abs(soilProfile1D.BottomAquiferLayer.TopLevel - soilProfile1D.TopLevel) < 1e-9)
                        {
                            levelToSearch = soilProfile1D.Layers[soilProfile1D.Layers.Count - 1].TopLevel;
                        }
                        else
                        {
                            levelToSearch = soilProfile1D.BottomAquiferLayer.TopLevel;
                        }

                        if (layerDetector.LayerList.Count > 0)
                        {
                            tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[0].StartPoint.Z));

                            for (int i = 0; i < layerDetector.LayerList.Count; i++)
                            {
                                // A 1 mm tolerance keeps a boundary lying at the cutoff itself.
                                // Example: cutoff -8 keeps an end level of -8.0005, because
                                // -7.9995 is above -8.
                                if (layerDetector.LayerList[i].EndPoint.Z + .001 > levelToSearch)
                                {
                                    tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[i].EndPoint.Z));
                                }
                            }
                        }

                        // now remove also the point that it almost the same as the first
                        tangentLine.BoundaryHeights.Sort();
                        // After sorting, the first two heights are compared: more than 1 m apart
                        // moves the first down by 1 m (2.0 and 0.5 turn the first into 1.0),
                        // otherwise the first is dropped as a near-duplicate (2.0 and 1.4 leave
                        // only 1.4).
                        if (tangentLine.BoundaryHeights.Count > 1)
                        {
                            if (Math.Abs(tangentLine.BoundaryHeights[0].Height - tangentLine.BoundaryHeights[1].Height) > 1)
                            {
                                tangentLine.BoundaryHeights[0].Height -= 1;
                            }
                            else
                            {
                                tangentLine.BoundaryHeights.Remove(tangentLine.BoundaryHeights[0]);
                            }
                        }

                        var extraValuesToAdd = new List<TangentLine>();
                        // The spacing is floored at 0.01 so that a zero or negative setting cannot
                        // produce a zero divisor or an unbounded number of points.
                        var maxSpacing = Math.Max(.01, searchAreaConditions.MaxSpacingBetweenBoundaries);
                        // Extra heights are collected in a separate list and added after the loop,
                        // so the loop walks the list without it growing.
                        for (int i = 0; i < tangentLine.BoundaryHeights.Count - 1; i++)
                        {
                            var deltaBetWeenTwo = Math.Abs(tangentLine.BoundaryHeights[i].Height - tangentLine.BoundaryHeights[i + 1].Height);
                            if (deltaBetWeenTwo > maxSpacing)
                            {
                                var highValue = tangentLine.BoundaryHeights[i].Height;
                                var lowValue = tangentLine.BoundaryHeights[i + 1].Height;

                                // The gap is split into numberOfNewPoints equal parts and the
                                // inner division points are added. With element i the higher one,
                                // as the names assume, the new points fall between the pair.
                                // Example: high 3.0, low 0.0 and spacing 1.0 give Truncate(3) + 1
                                // = 4 parts of 0.75, adding 0.75, 1.5 and 2.25.
                                var numberOfNewPoints = Math.Max(Math.Truncate((highValue - lowValue) / maxSpacing) + 1, 2);
                                // A product within 1e-9 of the gap is treated as an exact multiple
                                // and reduces the number of parts by one, but never below 2.
                                if (Math.Abs(numberOfNewPoints * maxSpacing - (highValue - lowValue)) < 0.000000001)
                                {
                                    numberOfNewPoints = Math.Max(numberOfNewPoints - 1, 2);
                                }

                                for (int multipleExtraPoint = 1; multipleExtraPoint < numberOfNewPoints; multipleExtraPoint++)
                                {
                                    var newSpace = Math.Abs(lowValue - highValue) / numberOfNewPoints;
                                    extraValuesToAdd.Add(new TangentLine(lowValue + multipleExtraPoint * newSpace));
                                }
                            }
                        }

                        // 1. If the bottom layer is thick we do not want too much points below it, therefore limit the distance between the bottom and the lowest point of the boundaries.
                        if (tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - .5 > this.soilProfile.Geometry.Bottom)
                        {
                            // A level 0.5 m below the last boundary is added only when it stays
                            // above the profile bottom. Example: last boundary -12 and bottom
                            // -12.7 add -12.5.
                            extraValuesToAdd.Add(new TangentLine(tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - .5));
                        }

                        // 2. Also add one more then one meter to the bottom level
                        if (tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 1 > this.soilProfile.Geometry.Bottom)
                        {
                            // A level 1 m below the last boundary follows the same rule; with the
                            // numbers above -13 lies below -12.7 and is not added.
                            extraValuesToAdd.Add(new TangentLine(tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 1));
                        }
                        
                        // Extra heights join the list unsorted; the sort below puts them in order
                        // with the rest.
                        tangentLine.BoundaryHeights.AddRange(extraValuesToAdd);
                    }
                }

                // Every path with a soil profile ends sorted and marked as enumerated, including
                // the paths that added nothing.
                tangentLine.BoundaryHeights.Sort();
                tangentLine.SearchValuesType = SearchValuesType.Enumerated;
            }
        }

        /// <summary>
        /// The outward grid spans from the river toe X to the river crest X. Its bottom lies 1 m
        /// above the river crest, or at the outer shoulder top when a valid outer shoulder exists.
        /// Its height is 16 m when the column under the crest has fewer than two layers, else the
        /// crest Z minus the pleistocene top; example crest Z 8 and pleistocene top -10 give 18 m.
        /// </summary>
        private void DetermineOutwardBishopGrid(SlipCircle slipCircle)
        {
            var dikeTopAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var dikeToeAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            slipCircle.SlipCircleGrid.GridXRight = dikeTopAtRiver.X;
            slipCircle.SlipCircleGrid.GridZBottom = dikeTopAtRiver.Z + 1;
            if (IsOutsideShoulderPresent())
            {
                // dikeShoulderLeft was just set by IsOutsideShoulderPresent to the shoulder top
                // outside.
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderLeft.Z;
            }

            slipCircle.SlipCircleGrid.GridXLeft = dikeToeAtRiver.X;
            double heightToUse;
            double minZ;
            if (soilProfile.GetSoilProfile1D(dikeTopAtRiver.X, false).Layers.Count < 2)
            {
                heightToUse = 16;
                // With fewer than two layers no pleistocene top is used, so the lowest tangent
                // line falls back to 10 m below the river toe.
                minZ = dikeToeAtRiver.Z - 10;
            }
            else
            {
                heightToUse = dikeTopAtRiver.Z - GetTopPleistoceen(dikeTopAtRiver.X);
                // The tangent lines reach down to the pleistocene top or the river toe, whichever
                // is lower, but never below the profile bottom.
                minZ = Math.Min(GetTopPleistoceen(dikeTopAtRiver.X), dikeToeAtRiver.Z);
            }

            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + heightToUse;
            // The highest tangent line lies 2 m above the river toe.
            slipCircle.SlipCircleTangentLine.TangentLineZTop = dikeToeAtRiver.Z + 2;
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Max(minZ, soilProfile.Geometry.Bottom);
        }

        /// <summary>
        /// Returns the top of the deepest series of aquifer layers at the given X coordinate.
        /// </summary>
        private double GetTopPleistoceen(double x)
        {
            // Walks upward from the last layer, treated as the deepest, and stops at the first
            // layer that is not an aquifer, returning the top of the layer just below it. Example:
            // layers clay, sand, sand from top to bottom return the top of the upper sand. A
            // column with no layers gives NaN, and when every layer above the last is an aquifer
            // the loop ends without a break and the top of the last layer is returned.
            var soilProfile1DAtPoint = soilProfile.GetSoilProfile1D(x, false);
            if (soilProfile1DAtPoint.Layers.Count == 0)
            {
                return double.NaN;
            }

            double toReturn = soilProfile1DAtPoint.Layers[soilProfile1DAtPoint.LayerCount - 1].TopLevel;
            for (var i = soilProfile1DAtPoint.LayerCount - 2; i > -1; i--)
            {
                if (!soilProfile1DAtPoint.Layers[i].IsAquifer)
                {
                    toReturn = soilProfile1DAtPoint.Layers[i + 1].TopLevel;
                    break;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Both fields are overwritten on every call, set to null when a point is undefined, so a
        /// false result can leave them null. The shoulder counts as present only when both points
        /// exist and the shoulder base inside lies left of the shoulder top inside.
        /// </summary>
        private bool IsInsideShoulderPresent()
        {
            var presentShoulder = false;
            dikeShoulderLeft = SurfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseInside) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside) : null;
            dikeShoulderRight = SurfaceLine.IsDefined(CharacteristicPointType.ShoulderTopInside) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopInside) : null;
            if (dikeShoulderLeft != null && dikeShoulderRight != null)
            {
                presentShoulder = dikeShoulderLeft.X < dikeShoulderRight.X;
            }

            return presentShoulder;
        }

        /// <summary>
        /// Only the two polder-side ditch points are checked for presence and a numeric X; callers
        /// that get true also read the dike-side ditch points, which this check does not cover.
        /// </summary>
        private bool IsDitchPresent()
        {
            var presentDitch = false;
            ditchTop = SurfaceLine.IsDefined(CharacteristicPointType.DitchPolderSide) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide) : null;
            Geo.Common.Geometry.GeometryPoint geomPBottom = SurfaceLine.IsDefined(CharacteristicPointType.BottomDitchPolderSide) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide) : null;
            if (ditchTop != null && geomPBottom != null && !double.IsNaN(ditchTop.X) && !double.IsNaN(geomPBottom.X))
            {
                presentDitch = true;
            }

            return presentDitch;
        }

        /// <summary>
        /// Mirrors the inside check: shoulder top outside goes into dikeShoulderLeft and shoulder
        /// base outside into dikeShoulderRight, and the shoulder counts only when the top lies left
        /// of the base.
        /// </summary>
        private bool IsOutsideShoulderPresent()
        {
            var presentShoulder = false;
            dikeShoulderLeft = SurfaceLine.IsDefined(CharacteristicPointType.ShoulderTopOutside) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderTopOutside) : null;
            dikeShoulderRight = SurfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseOutside) ?
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseOutside) : null;
            if (dikeShoulderLeft != null && dikeShoulderRight != null)
            {
                presentShoulder = dikeShoulderLeft.X < dikeShoulderRight.X;
            }

            return presentShoulder;
        }

        /// <summary>
        /// The inward grid mirrors the outward one on the polder side: it spans from the polder
        /// crest X to the polder toe X, starts 1 m above the polder crest or at the inner shoulder
        /// top, and has tangent lines from 2 m above the polder toe down to the pleistocene top or
        /// the toe, not below the profile bottom.
        /// </summary>
        private void DetermineInwardBishopGrid(SlipCircle slipCircle)
        {
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            slipCircle.SlipCircleGrid.GridXLeft = dikeTopAtPolder.X;
            slipCircle.SlipCircleGrid.GridZBottom = dikeTopAtPolder.Z + 1;
            if (IsInsideShoulderPresent())
            {
                // dikeShoulderRight was just set by IsInsideShoulderPresent to the shoulder top
                // inside.
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderRight.Z;
            }

            double heightUse;
            double minZ;
            if (soilProfile.GetSoilProfile1D(dikeTopAtPolder.X, false).Layers.Count < 2)
            {
                heightUse = 16;
                minZ = dikeToeAtPolder.Z - 10;
            }
            else
            {
                heightUse = dikeTopAtPolder.Z - GetTopPleistoceen(dikeTopAtPolder.X);
                minZ = Math.Min(GetTopPleistoceen(dikeTopAtPolder.X), dikeToeAtPolder.Z);
            }

            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + heightUse;
            slipCircle.SlipCircleGrid.GridXRight = dikeToeAtPolder.X;
            slipCircle.SlipCircleTangentLine.TangentLineZTop = dikeToeAtPolder.Z + 2;
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Max(minZ, soilProfile.Geometry.Bottom);
        }

        private void UpdateUpliftGrid(SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            // Changing this property also changes the branch a later UpdateBishopGrid call takes
            // on the same provider.
            InwardStability = true;
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var leveeSideInside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside);
            var dikeSideDitchPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            // The middle of the inner slope, halfway between the polder crest and the polder toe
            // in X.
            var middleOfDike = (dikeToeAtPolder.X + dikeTopAtPolder.X) / 2;
            Geo.Common.Geometry.GeometryPoint geometryPtAtInsideShoulderPoint;

            // grid left slip plane
            if (SurfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseInside))
            {
                geometryPtAtInsideShoulderPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = geometryPtAtInsideShoulderPoint.X;
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = geometryPtAtInsideShoulderPoint.Z;
            }
            else
            {
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = middleOfDike;
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = SurfaceLine.Geometry.GetZatX(middleOfDike);
            }

            var distanceBottomToCrestDike = dikeToeAtPolder.X - dikeTopAtPolder.X;
            double heightToUse;
            // Exactly one layer under the middle gives a fixed 16 m height; any other count,
            // including zero, uses the crest height above the pleistocene top at the crest.
            if (soilProfile.GetSoilProfile1D(middleOfDike, false).Layers.Count == 1)
            {
                heightToUse = 16;
            }
            else
            {
                heightToUse = dikeTopAtPolder.Z - GetTopPleistoceen(dikeTopAtPolder.X);
            }

            slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom + heightToUse;
            // The left grid is as wide as the inner slope is long in X. Example: crest X 10 and
            // toe X 22 give a middle of 16 and a width of 12, so the grid runs from 16 to 28.
            slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft + distanceBottomToCrestDike;
            // Intervals are about one per 2 m with a minimum of 2; with the 12 m width above, 12 /
            // 2 = 6 intervals.
            slipPlaneUpliftVan.SlipPlaneLeftGrid.XIntervalNumber =
                (int) Math.Max(Math.Round(Math.Abs((slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight - slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft) / 2)), 2);
            slipPlaneUpliftVan.SlipPlaneLeftGrid.ZIntervalNumber =
                (int) Math.Max(Math.Round(Math.Abs((slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom) / 2)), 2);

            // grid right slip plane
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft = dikeToeAtPolder.X;

            // The right grid starts at the polder toe and ends at the dike-side ditch point when a
            // ditch is found, else where the uplift zone ends.
            if (IsDitchPresent())
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = dikeSideDitchPoint.X;
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = dikeSideDitchPoint.Z;
            }
            else
            {
                var searXCordOfEndUpliftPol = SearchXCoordinateOfEndOfUpliftAtPolderSide();
                // Only the no-uplift case of the search returns exactly the surface level inside,
                // and then the grid is capped at 8 m past the toe. Example: toe X 30 and surface
                // level inside X 60 give 38.
                if (Math.Abs(searXCordOfEndUpliftPol - leveeSideInside.X) < .001)
                {
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = Math.Min(dikeToeAtPolder.X + 8, leveeSideInside.X);
                }
                else
                {
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = searXCordOfEndUpliftPol;
                }

                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = dikeToeAtPolder.Z;
            }

            // The right grid is always 4 m tall and gets 2 Z intervals; its X intervals are about
            // one per 2 m. Example: 30 to 42 gives 12 / 2 = 6.
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom + 4;
            slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber = 0;
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft - slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight) > .001)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber = (int) Math.Max(Math.Round((slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight - slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft) / 2), 2);
            }

            slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 0;
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom) > .001)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 2;
            }
        }

        /// <summary>
        /// Removes NaN points from relevant surfaceLine's points.
        /// </summary>
        private void RemoveNaNFromSurfaceLinePoints(SurfaceLine2 line)
        {
            if (line != null)
            {
                // The matches are copied into a list first so that removing them does not change
                // the collection being enumerated.
                var pointsWithNaN = line.Geometry.CalcPoints.Where(p => double.IsNaN(p.X) || double.IsNaN(p.Z)).ToList();
                foreach (var pointWithNaN in pointsWithNaN)
                {
                    line.Geometry.CalcPoints.Remove(pointWithNaN);
                }
            }
        }

        private static bool StabilityModelHasLayers(StabilityModel model)
        {
            // True when the last stage's soil profile has at least one surface.
            return model.LastStage.SoilProfile.Surfaces.Any();
        }

        /// <summary>
        /// Creates a inward Spencer inner slip plane.
        /// </summary>
        /// <param name="innerSlipPlane">The inner slip plane.</param>
        private void CreateInwardSpencerInnerSlipPlaneLow(GeometryPointString innerSlipPlane)
        {
            // Builds the low inner plane from a start on the surface partway up the inner slope to
            // an end on the surface 5 m past the polder toe. The middle runs down at 45 degrees
            // toward a level halfway between the end and the pleistocene top, then either flattens
            // and rises at 45 degrees to the end, or meets a 45-degree line from the end in a V.
            innerSlipPlane.CalcPoints.Clear();
            var startPosition = new Point2D();
            var endPosition = new Point2D();
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var dikeSideDitchPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);

            // PointStart
            if (IsInsideShoulderPresent())
            {
                dikeShoulderLeft = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.ShoulderBaseInside);
                // With a valid inner shoulder the start lies halfway between the polder crest and
                // the shoulder base, else halfway between the crest and the toe.
                startPosition.X = 0.5 * (dikeTopAtPolder.X + dikeShoulderLeft.X);
                startPosition.Z = SurfaceLine.Geometry.GetZatX(startPosition.X);
            }
            else
            {
                startPosition.X = 0.5 * (dikeTopAtPolder.X + dikeToeAtPolder.X);
                startPosition.Z = SurfaceLine.Geometry.GetZatX(startPosition.X);
            }

            innerSlipPlane.CalcPoints.Add(startPosition);

            // PointEnd
            if (IsDitchPresent())
            {
                // The end stays 5 m past the toe unless the dike-side ditch point lies closer.
                endPosition.X = Math.Min(dikeToeAtPolder.X + 5, dikeSideDitchPoint.X);
                endPosition.Z = SurfaceLine.Geometry.GetZatX(endPosition.X);
            }
            else
            {
                endPosition.X = dikeToeAtPolder.X + 5;
                endPosition.Z = SurfaceLine.Geometry.GetZatX(endPosition.X);
            }

            // PointMiddle
            double distanceTopToPleistoceen = endPosition.Z - GetTopPleistoceen(endPosition.X);
            // The X where a 45-degree line from the start reaches the target level is startX plus
            // the drop; if that lies past the end, the middle X is taken halfway between start and
            // end instead. Example: start (10, 5), end (25, 0) and pleistocene top -8 give a
            // target level of -4 and X 19, which lies before 25.
            var parallelLine1 = startPosition.X + startPosition.Z - (endPosition.Z - (distanceTopToPleistoceen / 2)) > endPosition.X;
            var middlePoint = new GeometryPoint();
            if (parallelLine1)
            {
                middlePoint.X = (startPosition.X + endPosition.X) / 2;
            }
            else
            {
                middlePoint.X = startPosition.X + startPosition.Z - (endPosition.Z - (distanceTopToPleistoceen / 2));
            }

            middlePoint.Z = endPosition.Z - (distanceTopToPleistoceen / 2);
            // When the middle lies at least half the depth before the end, the plane goes down in
            // five steps to the middle, runs flat and rises at 45 degrees to the end. With the
            // example: five points from X 10 to 19, then (20, -4), (21, -4) and the end (25, 0).
            if (!(middlePoint.X > endPosition.X - (distanceTopToPleistoceen / 2)))
            {
                var dX = middlePoint.X - startPosition.X;
                var dZ = startPosition.Z - middlePoint.Z;
                for (var i = 1; i < 6; i++)
                {
                    var middlePoint1 = new Point2D { X = startPosition.X + (i * dX / 5), Z = startPosition.Z - (i * dZ / 5) };
                    innerSlipPlane.CalcPoints.Add(middlePoint1);
                }

                var middlePoint2 = new Point2D();
                // With no depth to the pleistocene, the last middle point is placed a third of the
                // way back from the end toward the middle, at the end's level.
                if (distanceTopToPleistoceen < 0.000000001)
                {
                    middlePoint2.X = endPosition.X - ((endPosition.X - middlePoint.X) / 3);
                    middlePoint2.Z = endPosition.Z;
                }
                else
                {
                    middlePoint2.X = endPosition.X - (distanceTopToPleistoceen / 2);
                    middlePoint2.Z = endPosition.Z - (distanceTopToPleistoceen / 2);
                }

                var middlePoint4 = new Point2D { X = ((startPosition.X + dX + middlePoint2.X) / 2), Z = middlePoint2.Z };
                innerSlipPlane.CalcPoints.Add(middlePoint4);
                innerSlipPlane.CalcPoints.Add(middlePoint2);
            }
            else
            {
                var middlePoint3 = new GeometryPoint();
                // The V bottom is where the 45-degree line down from the start meets a 45-degree
                // line rising to the end; six points follow the first line, one point is halfway
                // up the second.
                middlePoint3.X = (startPosition.Z + startPosition.X - endPosition.Z + endPosition.X) / 2;
                middlePoint3.Z = endPosition.Z - (endPosition.X - middlePoint3.X);
                var middlePoint4 = new Point2D { X = (middlePoint3.X + endPosition.X) / 2, Z = (middlePoint3.Z + endPosition.Z) / 2 };

                var dx = middlePoint3.X - startPosition.X;
                for (var j = 1; j < 7; j++)
                {
                    var middlePoint2 = new Point2D { X = startPosition.X + (j * dx / 6), Z = startPosition.Z - (j * dx / 6) };
                    innerSlipPlane.CalcPoints.Add(middlePoint2);
                }

                innerSlipPlane.CalcPoints.Add(middlePoint4);
            }

            // PointEnd
            innerSlipPlane.CalcPoints.Add(endPosition);
            // Points above the surface are lowered under it before the plane is used.
            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
        }

        /// <summary>
        /// Creates a inward Spencer inner slip plane.
        /// </summary>
        /// <param name="innerSlipPlane">The inner slip plane.</param>
        private void CreateInwardSpencerInnerSlipPlaneHigh(GeometryPointString innerSlipPlane)
        {
            // Builds the high inner plane from a point a third of the way up the inner slope down
            // to the polder toe, listed from the upper point toward the toe. Example: toe Z 0 and
            // polder crest Z 6 put the upper point at Z 2, found on the surface by GetXatZ from
            // the river crest X.
            innerSlipPlane.CalcPoints.Clear();
            var startPosition = new Point2D();
            var endPosition = new Point2D();
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var dikeTopAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);

            // PointEnd
            var deltaDikeHeight = (dikeTopAtPolder.Z - dikeToeAtPolder.Z) / 3;
            startPosition.X = dikeToeAtPolder.X;
            startPosition.Z = dikeToeAtPolder.Z;
            endPosition.Z = startPosition.Z + deltaDikeHeight;
            endPosition.X = SurfaceLine.Geometry.GetXatZ(endPosition.Z, dikeTopAtRiver.X);
            // End point is always important
            innerSlipPlane.CalcPoints.Add(endPosition);

            // PointStart
            var projectedTopPoint = new Point2D { X = endPosition.X + (endPosition.Z - startPosition.Z) };
            // The projected point lies as far past the upper point in X as the drop to the toe
            // level, with Z capped at the toe level.
            projectedTopPoint.Z = Math.Min(SurfaceLine.Geometry.GetZatX(projectedTopPoint.X), startPosition.Z);

            // When parallel line is bigger, or equal to the startposition then we use a slope of 3,
            // because the intersection of the line of 45 and the z= top of the dike 3 meters of the dike toe at polder.
            var middlePoint = new Point2D();
            // When the projection lies past the toe, the middle is taken halfway between the upper
            // point and the toe instead. Example: upper point X 16, rise 2 gives X 18, which lies
            // before toe X 20, so the middle is the projected point.
            if (projectedTopPoint.X > startPosition.X)
            {
                middlePoint.X = (endPosition.X + startPosition.X) / 2;
                middlePoint.Z = Math.Min(SurfaceLine.Geometry.GetZatX(middlePoint.X), startPosition.Z);
            }
            else
            {
                middlePoint = projectedTopPoint;
            }

            for (var i = 1; i < 7; i++)
            {
                // Six points step from the upper point to the middle using absolute differences,
                // so X grows and Z drops whatever the order of the two points.
                var middlePoint1 = new Point2D { X = endPosition.X + ((i / 6.0) * Math.Abs(middlePoint.X - endPosition.X)), Z = endPosition.Z - ((i / 6.0) * Math.Abs(middlePoint.Z - endPosition.Z)) };
                innerSlipPlane.CalcPoints.Add(middlePoint1);
            }

            var middlePoint2 = new Point2D { X = ((middlePoint.X + startPosition.X) / 2) };
            // A last point halfway between the middle and the toe, capped at the toe level,
            // precedes the toe itself.
            middlePoint2.Z = Math.Min(SurfaceLine.Geometry.GetZatX(middlePoint2.X), startPosition.Z);
            innerSlipPlane.CalcPoints.Add(middlePoint2);
            innerSlipPlane.CalcPoints.Add(startPosition);
            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
        }

        /// <summary>
        /// Creates a inward Spencer outer slip plane.
        /// </summary>
        /// <param name="outerSlipPlane">The outer slip plane.</param>
        private void CreateInwardSpencerOuterSlipPlaneLow(GeometryPointString outerSlipPlane)
        {
            // Builds the low outer plane: it enters the river slope along a 45-degree line, drops
            // vertically under the river crest, and then either runs along a bottom level or takes
            // a straight line to an end point on the polder side. The end and bottom follow from
            // the depth to the pleistocene 5 m past the polder toe.
            outerSlipPlane.CalcPoints.Clear();
            var ditch = IsDitchPresent();
            var dikeTopAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var dikeSideDitchPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            var geometryPtBottomDitchDPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
            var geometryPtBottomDitchPPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
            var geometryPtDitchPPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
            var leveeSideInside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside);
            var projectedPointTop = new GeometryPoint();
            var deltaX = 0.0;
            if (ditch)
            {
                projectedPointTop.X = Math.Min(dikeToeAtPolder.X + 5, dikeSideDitchPoint.X);
                projectedPointTop.Z = SurfaceLine.Geometry.GetZatX(projectedPointTop.X);
                // With a ditch, deltaX becomes the ditch depth: mean of the two top levels minus
                // mean of the two bottom levels; without one it stays 0.
                deltaX = ((dikeSideDitchPoint.Z + geometryPtDitchPPoint.Z) / 2) - ((geometryPtBottomDitchDPoint.Z + geometryPtBottomDitchPPoint.Z) / 2);
            }
            else
            {
                projectedPointTop.X = dikeToeAtPolder.X + 5;
                projectedPointTop.Z = SurfaceLine.Geometry.GetZatX(projectedPointTop.X);
            }

            var heightTopPolderToPleistoceen = projectedPointTop.Z - GetTopPleistoceen(projectedPointTop.X);

            // Top Pleistoceen
            double levelToDetermineBottom;
            // Less than 2 m to the pleistocene puts the bottom 5 m below the polder toe, else 1 m
            // below the pleistocene top. Example: pleistocene top -10 gives -11.
            if (heightTopPolderToPleistoceen < 2)
            {
                levelToDetermineBottom = dikeToeAtPolder.Z - 5;
            }
            else
            {
                levelToDetermineBottom = GetTopPleistoceen(projectedPointTop.X) - 1;
            }

            // PointEnd
            var endOfParallelMaxStart = new Point2D();
            double xMovementBP;
            // The end point and the slope factor xMovementBP (metres of X per metre of Z) come
            // from the depth: a shallow pleistocene ends up to 32.5 m past the toe with factor
            // 2.5, a shallow enough ditch ends at its polder-side bottom with factor 1, and
            // otherwise the end lies 5.5 × (depth + 1) m past the toe, e.g. depth 4 and toe X 30
            // give 57.5.
            if (heightTopPolderToPleistoceen < 2)
            {
                endOfParallelMaxStart.X = Math.Min(dikeToeAtPolder.X + 32.5, leveeSideInside.X - .01);
                endOfParallelMaxStart.Z = SurfaceLine.Geometry.GetZatX(endOfParallelMaxStart.X);
                xMovementBP = 2.5;
            }
            else
            {
                // A ditch with zero depth gives an infinite ratio, so it takes the general branch.
                if (ditch && !((heightTopPolderToPleistoceen / deltaX) > 5))
                {
                    endOfParallelMaxStart.X = geometryPtBottomDitchPPoint.X;
                    endOfParallelMaxStart.Z = geometryPtBottomDitchPPoint.Z;
                    xMovementBP = 1.0;
                }
                else
                {
                    endOfParallelMaxStart.X = Math.Min(dikeToeAtPolder.X + (5.5 * (heightTopPolderToPleistoceen + 1)), leveeSideInside.X - .01);
                    endOfParallelMaxStart.Z = SurfaceLine.Geometry.GetZatX(endOfParallelMaxStart.X);
                    xMovementBP = 2.5;
                }
            }

            // The level where a line from the end point, dropping 1 m per xMovementBP m, reaches
            // the river crest X. Example: end (57.5, 0), crest X 20 and factor 2.5 give 0 - 37.5 /
            // 2.5 = -15.
            var projectedPointEndMaxStart = new Point2D { X = dikeTopAtRiver.X, Z = endOfParallelMaxStart.Z - ((endOfParallelMaxStart.X - dikeTopAtRiver.X) / xMovementBP) };

            // If the point is below the pleistoceen calculate again.
            var parallelLevel = projectedPointEndMaxStart.Z >= levelToDetermineBottom;
            double deltaZDikeToParallel;
            // If that level lies below the bottom level, the vertical drop stops at the bottom
            // level instead, and deltaSpacing is a quarter of that drop. Example: crest Z 8 and
            // bottom -11 give a spacing of 4.75.
            if (!parallelLevel)
            {
                deltaZDikeToParallel = dikeTopAtRiver.Z - levelToDetermineBottom;
            }
            else
            {
                deltaZDikeToParallel = dikeTopAtRiver.Z - projectedPointEndMaxStart.Z;
            }

            var deltaSpacing = deltaZDikeToParallel / 4;
            var middlePoint = new Point2D
            {
                X =  dikeTopAtRiver.X,
                Z = dikeTopAtRiver.Z - deltaSpacing
            };

            var startPoint = new Point2D { X = middlePoint.X, Z = middlePoint.Z };
            // The start is moved up and left at 45 degrees in steps of the spacing until it lies
            // above the highest surface point, so the oblique line through it and the first point
            // under the crest reaches the river slope.
            while (startPoint.Z <= SurfaceLine.Geometry.GetMaxZ())
            {
                startPoint.X -= deltaSpacing;
                startPoint.Z += deltaSpacing;
            }

            var obliqueLine = new Geo.Common.Geometry.Line(middlePoint, startPoint);
            // The first point of the plane is where that oblique line first crosses the surface
            // between the outside surface level and the river crest.
            var collisionStartPoint = DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(SurfaceLine, obliqueLine);
            outerSlipPlane.CalcPoints.Add(collisionStartPoint);
            if (!parallelLevel) // Right outer point.
            {
                // Below the bottom: three points under the crest, then a flat run at the bottom
                // level to where the line from the end point reaches it. Example: end (57.5, 0),
                // level -11 and factor 2.5 give X 57.5 - 27.5 = 30, with flat points at 23.33 and
                // 26.67 and a corner point at (21.67, -8.625).
                for (var i = 1; i < 4; i++)
                {
                    var extraPoint = new Point2D
                    {
                        X = dikeTopAtRiver.X,
                        Z = dikeTopAtRiver.Z - (i * deltaSpacing)
                    };
                    outerSlipPlane.CalcPoints.Add(extraPoint);
                }

                var endPoint = new Point2D { Z = levelToDetermineBottom };
                endPoint.X = endOfParallelMaxStart.X - (xMovementBP * (endOfParallelMaxStart.Z - endPoint.Z));
                var middlePoint2 = new Point2D();
                var spacingStraightLine = (endPoint.X - dikeTopAtRiver.X) / 3.0;
                middlePoint2.X = dikeTopAtRiver.X + spacingStraightLine;
                middlePoint2.Z = endPoint.Z;
                var middlePoint1 = new Point2D { X = (middlePoint2.X + dikeTopAtRiver.X) / 2, Z = (middlePoint2.Z + dikeTopAtRiver.Z - (3 * deltaSpacing)) / 2 };
                var middlePoint3 = new Point2D { X = middlePoint2.X + spacingStraightLine, Z = endPoint.Z };

                outerSlipPlane.CalcPoints.Add(middlePoint1);
                outerSlipPlane.CalcPoints.Add(middlePoint2);
                outerSlipPlane.CalcPoints.Add(middlePoint3);
                outerSlipPlane.CalcPoints.Add(endPoint);
                outerSlipPlane.CalcPoints.Add(endOfParallelMaxStart);
            }
            else
            {
                // Otherwise four points run down the vertical to the projected level and four more
                // follow a straight line to the end point, the last landing on it.
                for (var i = 1; i < 5; i++)
                {
                    var middlePoint3 = new Point2D { X = dikeTopAtRiver.X, Z = dikeTopAtRiver.Z - (i * (dikeTopAtRiver.Z - projectedPointEndMaxStart.Z) / 4) };
                    outerSlipPlane.CalcPoints.Add(middlePoint3);
                }

                for (var i = 1; i < 5; i++)
                {
                    var middlePoint3 = new Point2D { X = projectedPointEndMaxStart.X + (i * (endOfParallelMaxStart.X - projectedPointEndMaxStart.X) / 4), Z = projectedPointEndMaxStart.Z + (i * (endOfParallelMaxStart.Z - projectedPointEndMaxStart.Z) / 4) };
                    outerSlipPlane.CalcPoints.Add(middlePoint3);
                }
            }

            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
        }

        /// <summary>
        /// Creates a inward Spencer outer slip plane.
        /// </summary>
        /// <param name="outerSlipPlane">The outer slip plane.</param>
        private void CreateInwardSpencerOuterSlipPlaneHigh(GeometryPointString outerSlipPlane)
        {
            // Builds the high outer plane from the river crest down a vertical line and then
            // toward an end on the polder side, aiming at a level two thirds of the depth below
            // the polder toe. Example: toe Z 0 and pleistocene top -9 give a target level of -6.
            outerSlipPlane.CalcPoints.Clear();
            var dikeTopAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var dikeToeAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            var geometryPtBottomDitchPPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
            var geometryPtBottomDitchDPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchDikeSide);
            var leveeSideInside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside);
            var endOfParallelMaxStart = new Point2D();
            var ditch = IsDitchPresent();

            // SearchXCoordinatePleistoceenTop
            var startPoint = new Point2D(dikeTopAtRiver.X, dikeTopAtRiver.Z);
            var heightTopPolderToPleistoceen = dikeToeAtPolder.Z - GetTopPleistoceen(dikeToeAtPolder.X);
            // A depth of almost zero or less falls back to the depth down to the profile bottom.
            if (heightTopPolderToPleistoceen < 1e-09)
            {
                heightTopPolderToPleistoceen = dikeToeAtPolder.Z - soilProfile.Geometry.Bottom;
            }

            double heightToUse;
            if (ditch)
            {
                // With a ditch, a target level above either ditch bottom ends the plane at the
                // dike-side ditch bottom at its own level; otherwise it ends at the polder-side
                // ditch bottom at the target level.
                if (dikeToeAtPolder.Z - ((2.0 * heightTopPolderToPleistoceen) / 3) > geometryPtBottomDitchDPoint.Z || dikeToeAtPolder.Z - ((2.0 * heightTopPolderToPleistoceen) / 3) > geometryPtBottomDitchPPoint.Z)
                {
                    endOfParallelMaxStart.X = geometryPtBottomDitchDPoint.X;
                    endOfParallelMaxStart.Z = geometryPtBottomDitchDPoint.Z;
                    heightToUse = geometryPtBottomDitchDPoint.Z;
                }
                else
                {
                    endOfParallelMaxStart.X = geometryPtBottomDitchPPoint.X;
                    endOfParallelMaxStart.Z = geometryPtBottomDitchPPoint.Z;
                    heightToUse = dikeToeAtPolder.Z - ((2.0 * heightTopPolderToPleistoceen) / 3);
                }
            }
            else
            {
                // Without a ditch the end lies on the surface up to 20 m past the toe, and the
                // level is the lower of the end's Z and the target level.
                endOfParallelMaxStart.X = Math.Min(dikeToeAtPolder.X + 20, leveeSideInside.X - .01);
                endOfParallelMaxStart.Z = SurfaceLine.Geometry.GetZatX(endOfParallelMaxStart.X);
                heightToUse = Math.Min(endOfParallelMaxStart.Z, dikeToeAtPolder.Z - ((2.0 * heightTopPolderToPleistoceen) / 3));
            }

            // The parallel line should not cross the 2/3 of height with the surfaceLine.
            var deltaSpacing = (startPoint.Z - heightToUse) / 4;
            outerSlipPlane.CalcPoints.Add(startPoint);
            // The level a 45-degree line from the end reaches at the crest X. Example: end (50, 0)
            // and crest X 20 give -30; that lies below -6, so the flat branch is taken.
            var parallelEndPointTouch = new GeometryPoint { Z = endOfParallelMaxStart.Z - (endOfParallelMaxStart.X - startPoint.X) };
            var parallelLevel = parallelEndPointTouch.Z >= heightToUse;
            if (!parallelLevel) // Right outer point.
            {
                // Three points go down the vertical below the crest, then a flat run at the target
                // level with a rounded corner. Example: crest Z 8 gives spacing 3.5; the overlap
                // point lies at X 50 - 6 = 44, flat points at 28 and 36, and the corner at (24,
                // -4.25).
                for (var i = 1; i < 4; i++)
                {
                    var extraPoint = new Point2D { X = startPoint.X, Z = startPoint.Z - (i * deltaSpacing) };
                    outerSlipPlane.CalcPoints.Add(extraPoint);
                }

                var overlappingPoint = new Point2D();

                // When the end already lies at the target level, the overlap point is a quarter of
                // the way back from the end instead of on the 45-degree line.
                if (Math.Abs(endOfParallelMaxStart.Z - heightToUse) < .001)
                {
                    overlappingPoint.X = endOfParallelMaxStart.X - ((endOfParallelMaxStart.X - startPoint.X) / 4.0);
                }
                else
                {
                    overlappingPoint.X = endOfParallelMaxStart.X - (endOfParallelMaxStart.Z - heightToUse);
                }

                overlappingPoint.Z = heightToUse;
                var middlePoint = new Point2D();
                var deltaX = (overlappingPoint.X - startPoint.X) / 3.0;
                middlePoint.X = startPoint.X + deltaX;
                middlePoint.Z = heightToUse;
                var middlePoint1 = new Point2D { X = startPoint.X + (deltaX / 2.0), Z = heightToUse + (deltaSpacing / 2) };
                var middlePoint2 = new Point2D { X = middlePoint.X + deltaX, Z = heightToUse };
                outerSlipPlane.CalcPoints.Add(middlePoint1);
                outerSlipPlane.CalcPoints.Add(middlePoint);
                outerSlipPlane.CalcPoints.Add(middlePoint2);
                outerSlipPlane.CalcPoints.Add(overlappingPoint);
                outerSlipPlane.CalcPoints.Add(endOfParallelMaxStart);
            }
            else
            {
                // Four points run down the vertical to the touch level, then four points rise at
                // 45 degrees; because the end's Z minus the touch level equals the X distance, the
                // last point lands on the end.
                for (var i = 1; i < 5; i++)
                {
                    var middlePoint2 = new Point2D { X = startPoint.X, Z = startPoint.Z - (i * (startPoint.Z - parallelEndPointTouch.Z) / 4) };
                    outerSlipPlane.CalcPoints.Add(middlePoint2);
                }

                var deltaLength = (endOfParallelMaxStart.Z - parallelEndPointTouch.Z) / 4;
                for (var i = 1; i < 5; i++)
                {
                    var middlePoint2 = new Point2D { X = startPoint.X + (i * deltaLength), Z = parallelEndPointTouch.Z + (i * deltaLength) };
                    outerSlipPlane.CalcPoints.Add(middlePoint2);
                }
            }

            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
        }

        /// <summary>
        /// Points are changed in place: any point more than 1 mm above the surface at its X is put
        /// 0.1 m below the surface. Example: surface 2.0 moves a point at 2.05 to 1.9 but leaves
        /// one at 2.0005.
        /// </summary>
        private void EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(GeometryPointString slipPlane)
        {
            foreach (var point in slipPlane.CalcPoints)
            { 
                var surfaceLineHeight = this.SurfaceLine.Geometry.GetZatX(point.X);
                if (point.Z - surfaceLineHeight > .001)
                {
                    point.Z = surfaceLineHeight - .1;
                }
            }
        }

        private void UpdateSpencer(StabilityModel model, SearchAreaConditions conditions)
        {
            var dikeTopAtRiver = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var dikeTopAtPolder = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var middleOfDike = (dikeTopAtPolder.X + dikeTopAtRiver.X) / 2;
            // Planes are built only when a pleistocene top exists at the middle of the crest,
            // which needs at least one layer there; otherwise the model's planes are left
            // unchanged. Only inward planes are built, whatever the grid orientation.
            if (!double.IsNaN(GetTopPleistoceen(middleOfDike)))
            {
                switch (conditions.SlipPlanePosition)
                {
                    case (SlipPlanePosition.Low):
                        CreateInwardSpencerPlanesLow(model);
                        break;
                    case (SlipPlanePosition.High):
                        CreateInwardSpencerPlanesHigh(model);
                        break;
                    default:
                        // Slip plane positions other than Low and High are rejected.
                        throw new NotSupportedException(conditions.SlipPlanePosition.ToString());
                }
            }
        }

        private void CreateSlipPlanes(StabilityModel model)
        {
            // Ensures at least two planes exist; existing planes are kept and their points
            // replaced by the builders, and planes beyond the second are left alone.
            while(model.SpencerSlipPlanes.Count < 2)
            {
                model.CreateSpencerSlipPlane(new List<GeometryPoint>());
            }
        }

        private void CreateInwardSpencerPlanesHigh(StabilityModel model)
        {
            // Create two slip planes
            this.CreateSlipPlanes(model);

            // inner
            CreateInwardSpencerInnerSlipPlaneHigh(model.SpencerSlipPlanes[0]);

            // outer
            CreateInwardSpencerOuterSlipPlaneHigh(model.SpencerSlipPlanes[1]);
        }

        private void CreateInwardSpencerPlanesLow(StabilityModel model)
        {
            // Create two slip planes
            this.CreateSlipPlanes(model);

            // inner
            CreateInwardSpencerInnerSlipPlaneLow(model.SpencerSlipPlanes[0]);

            // outer
            CreateInwardSpencerOuterSlipPlaneLow(model.SpencerSlipPlanes[1]);
        }

        private static Point2D DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(SurfaceLine2 surfaceLine, Geo.Common.Geometry.Line obliqueLine)
        {
            // Surface points from the outside surface level up to the river crest are collected,
            // the two characteristic points are added again and the list is sorted; each
            // consecutive segment is then tested, and the first crossing in list order is
            // returned, or null when none crosses.
            var points = surfaceLine.Geometry.CalcPoints.Where(point => point.X >= surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X
            && point.X <= surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).X).ToList();
            var newPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside);
            var point2D = new Point2D(newPoint.X, newPoint.Z);
            points.Insert(0, point2D);
            var newPoint2 = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            var point2D2 = new Point2D(newPoint2.X, newPoint2.Z);
            points.Add(point2D2);

            points.Sort();

            for (var i = 1; i < points.Count; i++)
            {
                var line = new Geo.Common.Geometry.Line();
                line.SetBeginAndEndPoints(new Point2D(points[i - 1].X, points[i - 1].Z), new Point2D(points[i].X, points[i].Z));
                var intersecPoint = line.GetIntersectPointXz(obliqueLine);
                if (intersecPoint != null)
                {
                    return intersecPoint;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches where the uplift at polder side ends.
        /// </summary>
        /// <returns>The x coord at which the polder side ends.</returns>
        private double SearchXCoordinateOfEndOfUpliftAtPolderSide()
        {
            // Steps in 0.5 m increments from the polder toe toward the surface level inside,
            // taking uplift as present where the uplift factor is below 0.999999 at the top of the
            // highest aquifer.
            var xCoord = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
            var end = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).X;
            var found = false;

            /*
            * Non Mesh waternet For uplift
            */
            var nonMeshCalc = new SoilProfileCalculation { SoilProfile = soilProfile, WaterDefinition = waterDefinition };
            // Water net and water mesh each supply the phreatic line and the water unit weight;
            // any other water definition leaves them unset.
            if (waterDefinition == WaterDefinitionOptions.WaterNet)
            {
                nonMeshCalc.PhreaticLine = waternet.PhreaticLine;
                nonMeshCalc.UnitWeightWater = waternet.UnitWeightWater;
            }

            if (waterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                nonMeshCalc.PhreaticLine = waterMesh.MeshPhreaticLine;
                nonMeshCalc.UnitWeightWater = waterMesh.UnitWeightWater;
            }

            var pressureCalculation = new HydraulicPressureCalculation
            {
                Waternet = waternet,
                WaterDefinition = waterDefinition,
                SurfaceLine = soilProfile.Geometry.SurfaceLine,
                Bottom = soilProfile.Geometry.Bottom
            };

            var upliftCalculation = new UpliftCalculation
            {
                SoilProfileCalculation = nonMeshCalc,
                HydraulicPressureCalculation = pressureCalculation
            };
            // The first loop looks for the first X with uplift; every X checked stays below the
            // end.
            while (!found && (xCoord + 0.5) < end) // If the soil profile is very low and the uplift can not be achieved (just don't go beyond the dike heel)
            {
                xCoord += 0.5;
                var levelAtPolder = soilProfile.GetSoilProfile1D(xCoord, false).GetTopLevelOfHighestAquifer();
                found = upliftCalculation.GetUpliftFactor(xCoord, levelAtPolder) < .999999;
            }

            if (!found)
            {
                // No uplift anywhere returns the end exactly, which UpdateUpliftGrid detects to
                // cap its grid.
                return end;
            }

            // The second loop walks on while uplift lasts and returns the first X without it, or
            // the last X checked before the end. Example: toe 30 and end 40 with uplift from 32 to
            // 34.5 return 35.
            while (found && (xCoord + 0.5) < end) // Continue as long as there is uplift, without going beyond the surface level inside
            {
                xCoord += 0.5;
                var levelAtPolder = soilProfile.GetSoilProfile1D(xCoord, false).GetTopLevelOfHighestAquifer();
                found = upliftCalculation.GetUpliftFactor(xCoord, levelAtPolder) < .999999;
            }

            return xCoord;
        }
        
        private ValidationResult BuildErrorValidationResultForThis(string message)
        {
            // The message key is looked up with WaternetModelInput as the translation context, and
            // the result names this provider as its source.
            var errorMsg = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            return new ValidationResult(ValidationResultType.Error, errorMsg, this);
        }
    }
}
