/*
 * Builds automatic search areas for slope stability calculations from a surface line's
 * characteristic points, a 2D soil profile and the water data of a model's last stage. CreateGrid
 * is the entry point: it returns early when the model has no soil surfaces or automatic search is
 * off, runs Validate, and only when no Error result comes back fills the Bishop circle grid with
 * tangent lines, the two uplift-Van grids, or two Spencer slip planes (high or low variant),
 * depending on the model option. CreateZone and UpdateBoundaries are separate entry points that
 * fill slip plane constraints and tangent line heights. The shoulder and ditch checks write the
 * dikeShoulderLeft, dikeShoulderRight and ditchTop fields, and the builders read those fields
 * right after calling a check, so a check must run before its fields are used. The water fields
 * are refreshed by CreateGrid and read only by the uplift search, while the soil profile field
 * comes only from the constructor or SetSoilProfile2D.
 */
using System;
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
    /// The SearchAreaProvider creates a Slip Plane Grid.
    /// </summary>
    public class SearchAreaProvider
    {
        #region Fields

        /// <summary>
        /// Left shoulder point from the last shoulder check: IsInsideShoulderPresent stores
        /// LeftInsideShoulderInside, IsOutsideShoulderPresent stores LeftOutsideShoulder, and
        /// either may store null; whichever check ran last decides what this holds.
        /// </summary>
        private GeometryPoint dikeShoulderLeft;

        /// <summary>
        /// Right shoulder point from the last shoulder check (RightInsideShoulderInside or
        /// Rightoutside, or null); DetermineInwardBishopGrid reads it for the grid bottom right
        /// after IsInsideShoulderPresent.
        /// </summary>
        private GeometryPoint dikeShoulderRight;

        /// <summary>
        /// DitchPolderSide point stored by IsDitchPresent, or null when that point is not defined;
        /// CreateInwardSpencerOuterSlipPlaneLow declares a local of the same name that hides this
        /// field inside that method.
        /// </summary>
        private GeometryPoint ditchTop;

        /// <summary>
        /// 2D soil profile that supplies 1D profiles, layer surfaces and the geometry bottom to
        /// every builder; CreateGrid does not reload it from the model, so it stays whatever the
        /// constructor or SetSoilProfile2D gave.
        /// </summary>
        private SoilProfile2D soilProfile;

        /// <summary>
        /// Waternet of the last stage; used by the uplift search both as phreatic line source (when
        /// waterDefinition is Waternet) and as input of the hydraulic pressure calculation.
        /// </summary>
        private Waternet waternet;

        /// <summary>
        /// Water mesh of the last stage; the uplift search takes its phreatic line and unit weight
        /// of water from here only when waterDefinition is WaterMesh.
        /// </summary>
        private WaterMeshModel waterMesh;

        /// <summary>
        /// Selects which water source the uplift search reads; refreshed together with waternet and
        /// waterMesh at the start of CreateGrid.
        /// </summary>
        private WaterDefinitionOptions waterDefinition;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate a searchAreaProvider
        /// </summary>
        public SearchAreaProvider()
        {
        }

        /// <summary>
        /// Instatiate the searchAreaProvider for a given <see cref="StabilityModel" />
        /// </summary>
        /// <param name="stabilityModel"><see cref="StabilityModel" /> to make the search boundaries from</param>
        /// <param name="surfaceLine">a surfaceLine</param>
        public SearchAreaProvider(StabilityModel stabilityModel, SurfaceLine2 surfaceLine)
        {
            // Every value is read from LastStage, so that stage must be fully set up; the
            // parameterless constructor leaves all fields and SurfaceLine null, and callers must
            // then assign SurfaceLine and call SetSoilProfile2D before building anything.
            soilProfile = stabilityModel.LastStage.SoilProfile;
            // The property holds the same surface line object that is cleaned of NaN points on the
            // next lines, so the caller's surface line is changed too.
            SurfaceLine = surfaceLine;
            waternet = stabilityModel.LastStage.GeotechnicsData.CurrentWaternet;
            waterMesh = stabilityModel.LastStage.WaterMeshModel;
            waterDefinition = stabilityModel.LastStage.WaterDefinition;
            // Points with a NaN X or Z are removed in place so that later surface lookups
            // (GetZatX, GetXatZ, the segment search in FindXAtSurface) only see real coordinates.
            RemoveNaNFromSurfaceLinePoints(surfaceLine);
            // InwardStability is true exactly when the orientation is OutwardsOrLandInward; every
            // other orientation makes UpdateBishopGrid take the outward branch.
            InwardStability = stabilityModel.GridOrientation == GridOrientation.OutwardsOrLandInward;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether this is inward stability
        /// </summary>
        public bool InwardStability { get; set; }

        /// <summary>
        /// Gets or sets the surface line
        /// </summary>
        public SurfaceLine2 SurfaceLine { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the soil profile2D.
        /// </summary>
        /// <param name="profile">The soil profile2D.</param>
        public void SetSoilProfile2D(SoilProfile2D profile)
        {
            // Replaces the profile used by all later grid and tangent line computations;
            // CreateGrid only checks the model's own profile for surfaces and does not copy it
            // here.
            soilProfile = profile;
        }

        /// <summary>
        /// Fills the circle centre grid and the tangent line range of a Bishop model, then derives
        /// interval counts from the spans: each count is the rounded absolute span (Math.Round
        /// rounds halves to even) with a floor of 2 for the grid and 3 for tangent lines, or 0 when
        /// the span is 0.001 or less. Example: GridXLeft 10.3 and GridXRight 14.9 give span 4.6,
        /// rounded 5, so 5 intervals; a span of 1.2 rounds to 1 and is raised to 2; a tangent span
        /// of 0.4 rounds to 0 and is raised to 3.
        /// </summary>
        public void UpdateBishopGrid(SlipCircle slipCircle)
        {
            // Checked before anything is written so a null circle leaves no partial state.
            if (slipCircle == null)
            {
                throw new ArgumentNullException("slipCircle");
            }

            // Only the surface line's presence is checked here; whether the needed characteristic
            // points exist is left to Validate, which CreateGrid runs first.
            if (SurfaceLine == null)
            {
                throw new InvalidOperationException(TranslateHelper.Translate(this, "GridCanNotBeGenerated"));
            }

            // The branch follows the InwardStability property, which the constructor sets from the
            // grid orientation and UpdateUpliftGrid sets to true, so an earlier uplift run changes
            // which branch is taken here.
            if (InwardStability)
            {
                DetermineInwardBishopGrid(slipCircle);
            }
            else
            {
                DetermineOutwardBishopGrid(slipCircle);
            }
            // Should have a value of zero instead of one if Xleft = XRight
            slipCircle.SlipCircleGrid.XIntervalNumber = 0;
            // Example: left 2.0 and right 2.0005 differ by no more than 0.001, so the count stays
            // 0 and the grid is a single column.
            if (Math.Abs(slipCircle.SlipCircleGrid.GridXLeft - slipCircle.SlipCircleGrid.GridXRight) > 0.001)
            {
                slipCircle.SlipCircleGrid.XIntervalNumber = (int)Math.Max(Math.Round(Math.Abs(
                        slipCircle.SlipCircleGrid.GridXRight - slipCircle.SlipCircleGrid.GridXLeft)), 2);
            }
            // Should have a value of zero instead of one if ZTop = ZBottom
            slipCircle.SlipCircleGrid.ZIntervalNumber = 0;
            // Same rule for the vertical grid span: GridZTop 17 and GridZBottom 3 give 14
            // intervals.
            if (Math.Abs(slipCircle.SlipCircleGrid.GridZTop - slipCircle.SlipCircleGrid.GridZBottom) > 0.001)
            {
                slipCircle.SlipCircleGrid.ZIntervalNumber = (int)Math.Max(Math.Round(Math.Abs(
                        slipCircle.SlipCircleGrid.GridZTop - slipCircle.SlipCircleGrid.GridZBottom)), 2);
            }
            // Should have a value of zero instead of one if ZTop = ZBottom of tangentiallines
            slipCircle.SlipCircleTangentLine.TangentLineNumber = 0;
            // Same rule for the tangent lines but with a floor of 3: ZTop 8 and ZBottom -10 give
            // 18, while a span of 2.4 rounds to 2 and becomes 3.
            if (Math.Abs(slipCircle.SlipCircleTangentLine.TangentLineZTop - slipCircle.SlipCircleTangentLine.TangentLineZBottom) > 0.001)
            {
                slipCircle.SlipCircleTangentLine.TangentLineNumber = (int)Math.Max(Math.Round(Math.Abs(
                   slipCircle.SlipCircleTangentLine.TangentLineZTop - slipCircle.SlipCircleTangentLine.TangentLineZBottom)), 3);
            }
        }

        /// <summary>
        /// Creates zone.
        /// </summary>
        /// <param name="model">The model.</param>
        public void CreateZone(StabilityModel model)
        {
            //First of all, set all constraints to NaN
            model.SlipPlaneConstraints.XLeftMin = double.NaN;
            // Only XLeftMin and XLeftMax can get a value below; XRightMin and XRightMax stay NaN
            // after this method.
            model.SlipPlaneConstraints.XLeftMax = double.NaN;
            model.SlipPlaneConstraints.XRightMin = double.NaN;
            model.SlipPlaneConstraints.XRightMax = double.NaN;
            //When left to right, you determine the acceptance criterion at the left, the instability is as if the calculation direction is from left to right.
            model.SlipPlaneConstraints.AllowLeftToRight = true;
            // With only left-to-right allowed, the left-side constraints set below are the ones
            // that apply.
            model.SlipPlaneConstraints.AllowRightToLeft = false;

            // determine the x-coordinate of the governing sliding plane
            if (SurfaceLine.IsDefined(CharacteristicPointType.EndSurfaceLine))
            {
                // XLeftMin becomes the x of the EndSurfaceLine point; when that point is not
                // defined it stays NaN.
                model.SlipPlaneConstraints.XLeftMin = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.EndSurfaceLine).X;
            }
            // XLeftMax needs both the inside crest and the inside toe; if either is missing it
            // stays NaN.
            if (SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest) && SurfaceLine.IsDefined(CharacteristicPointType.LeftToeInside))
            {
                GeometryPoint startTopDikeSlope = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
                GeometryPoint startToeDikeSlope = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
                // Example: crest Z 6 and toe Z 1 give an average level of 3.5.
                double averageLevel = 0.5 * (startTopDikeSlope.Z + startToeDikeSlope.Z);
                if (SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideShoulderInside))
                {
                    GeometryPoint leftInsideShoulderInside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideShoulderInside);
                    // A shoulder above the average level sets XLeftMax to the shoulder x; with the
                    // 3.5 example, a shoulder at Z 4 gives its X, a shoulder at Z 3 falls through
                    // to the surface search.
                    if (averageLevel < leftInsideShoulderInside.Z)
                    {
                        model.SlipPlaneConstraints.XLeftMax = leftInsideShoulderInside.X;
                    }
                    else
                    {
                        // FindXAtSurface starts its search at the segment holding the crest x and
                        // looks for the surface point at the average level.
                        model.SlipPlaneConstraints.XLeftMax = FindXAtSurface(startTopDikeSlope.X, averageLevel);
                    }
                }
                else
                {
                    // Without a shoulder point the surface search is used directly.
                    model.SlipPlaneConstraints.XLeftMax = FindXAtSurface(startTopDikeSlope.X, averageLevel);
                }
            }
        }

        public void CreateGrid(StabilityModel model, SearchAreaConditions conditions)
        {
            // A model without soil surfaces is returned unchanged, before any field is refreshed.
            if (!model.LastStage.SoilProfile.Surfaces.Any())
            {
                return;
            }

            // Automatic search switched off also leaves the model unchanged.
            if (!conditions.AutoSearchArea)
            {
                return;
            }

            // Water data is refreshed from the model on each call so the uplift search uses the
            // current stage; soil profile and surface line are not refreshed here.
            waternet = model.LastStage.GeotechnicsData.CurrentWaternet;
            waterMesh = model.LastStage.WaterMeshModel;
            waterDefinition = model.LastStage.WaterDefinition;

            // Any Error result blocks generation; Validate only ever produces Error results, so
            // any result at all blocks it.
            bool geometryValidated = !Validate(model, conditions).Where(v => v.MessageType == ValidationResultType.Error).ToArray().Any();

            if (StabilityModelHasLayers(model) && geometryValidated)
            {
                // Model options not listed here leave the model unchanged.
                switch (model.ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.DeterministicDesignVariables:
                        // Bishop and DeterministicDesignVariables share the circle grid; the grid
                        // side follows InwardStability, not the model's orientation directly.
                        UpdateBishopGrid(model.SlipCircle);
                        break;
                    case ModelOptions.UpliftVan:
                        // The uplift grid builder also sets InwardStability to true as a side
                        // effect.
                        UpdateUpliftGrid(model.SlipPlaneUpliftVan);
                        break;
                    case ModelOptions.Spencer:
                        // Spencer builds two slip planes instead of a grid, and only when a
                        // GetTopPleistoceen level exists under the dike.
                        UpdateSpencer(model, conditions);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds the x at surface.
        /// </summary>
        /// <param name="startX">The start x.</param>
        /// <param name="level">The level.</param>
        /// <returns></returns>
        public double FindXAtSurface(double startX, double level)
        {
            // Finds the segment that holds startX: the index is one before the first point with X
            // greater than startX, and 0 when no such point exists. Example: point X values 0, 5,
            // 10, 15 with startX 7 stop at i = 2 (10 > 7), giving index 1, the segment from 5 to
            // 10.
            int index = 0;
            for (var i = 1; i < SurfaceLine.Geometry.Count; i++)
            {
                if (SurfaceLine.Geometry.CalcPoints[i].X > startX)
                {
                    index = i - 1;
                    break;
                }
            }

            // The start index, the level and double.MinValue are passed to GetXatZStartingAt,
            // which supplies the returned x.
            return SurfaceLine.Geometry.GetXatZStartingAt(index, level, double.MinValue);
        }

        [Validate]
        public ValidationResult[] Validate(StabilityModel stabilityModel, SearchAreaConditions conditions)
        {
            // Each model option and orientation pair has its own set of required characteristic
            // points and adds at most one error; pairs not listed, such as
            // DeterministicDesignVariables, add nothing.
            var validationResults = new System.Collections.Generic.List<ValidationResult>();
            if (conditions.AutoSearchArea)
            {

                // Bishop with OutwardsOrLandInward (the inward grid) needs LeftToeOutside,
                // LeftInsideCrest and LeftToeInside, the points DetermineInwardBishopGrid reads.
                if ((stabilityModel.ModelOption == ModelOptions.Bishop) && (stabilityModel.GridOrientation == GridOrientation.OutwardsOrLandInward))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest))) ||
                        (!SurfaceLine.IsDefined(CharacteristicPointType.LeftToeInside)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }
                // Bishop with InwardOrRiverSide needs LeftToeOutside, LeftInsideCrest and
                // EndSurfaceLine, the points DetermineOutwardBishopGrid reads.
                if ((stabilityModel.ModelOption == ModelOptions.Bishop) && (stabilityModel.GridOrientation == GridOrientation.InwardOrRiverSide))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest))) ||
                        (!SurfaceLine.IsDefined(CharacteristicPointType.EndSurfaceLine)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }
                // Uplift-Van with OutwardsOrLandInward also needs LoweringPolderSide, which bounds
                // the right grid and the uplift search.
                if ((stabilityModel.ModelOption == ModelOptions.UpliftVan) && (stabilityModel.GridOrientation == GridOrientation.OutwardsOrLandInward))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest) &&
                        SurfaceLine.IsDefined(CharacteristicPointType.LeftToeInside))) || (!SurfaceLine.IsDefined(CharacteristicPointType.LoweringPolderSide)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                // Uplift-Van with InwardOrRiverSide needs LeftToeOutside, LeftInsideCrest,
                // EndSurfaceLine and LeftOutSide.
                if ((stabilityModel.ModelOption == ModelOptions.UpliftVan) && (stabilityModel.GridOrientation == GridOrientation.InwardOrRiverSide))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest) &&
                        SurfaceLine.IsDefined(CharacteristicPointType.EndSurfaceLine))) || (!SurfaceLine.IsDefined(CharacteristicPointType.LeftOutSide)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticGridGeneration"));
                    }
                }

                // Spencer uses the same point sets as uplift-Van but reports under the slip planes
                // message key.
                if ((stabilityModel.ModelOption == ModelOptions.Spencer) && (stabilityModel.GridOrientation == GridOrientation.OutwardsOrLandInward))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest) &&
                        SurfaceLine.IsDefined(CharacteristicPointType.LeftToeInside))) || (!SurfaceLine.IsDefined(CharacteristicPointType.LoweringPolderSide)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticSlipPlanesGeneration"));
                    }
                }

                // Spencer with InwardOrRiverSide, again the uplift-Van point set with the slip
                // planes message key.
                if ((stabilityModel.ModelOption == ModelOptions.Spencer) && (stabilityModel.GridOrientation == GridOrientation.InwardOrRiverSide))
                {
                    if ((!(SurfaceLine.IsDefined(CharacteristicPointType.LeftToeOutside) && SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideCrest) &&
                        SurfaceLine.IsDefined(CharacteristicPointType.EndSurfaceLine))) || (!SurfaceLine.IsDefined(CharacteristicPointType.LeftOutSide)))
                    {
                        validationResults.Add(BuildErrorValidationResultForThis(
                            "NotAllRequiredCharacteristicPointsArePresentForAutomaticSlipPlanesGeneration"));
                    }
                }
            }

            // An empty array means no missing points or automatic search switched off.
            return validationResults.ToArray();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Fills the boundary heights based on the soil profile.
        /// </summary>
        /// <param name="tangentLine">The tangent line.</param>
        /// <param name="searchAreaConditions"></param>
        public void UpdateBoundaries(SlipCircleTangentLine tangentLine, SearchAreaConditions searchAreaConditions)
        {
            // update the sliding line boundaries
            // should be the same as the surface layer boundaries
            tangentLine.BoundaryHeights.Clear();
            // With no soil profile the list stays empty and SearchValuesType is left as it was.
            if (soilProfile != null)
            {
                // Automatic tangent lines force the Regular type, so the heights are always
                // rebuilt in that case; otherwise they are rebuilt only if the type was already
                // Regular.
                if (searchAreaConditions.AutoTangentLines)
                {
                    tangentLine.SearchValuesType = SearchValuesType.Regular;
                }
                // Any other search type skips the rebuild but still ends up sorted and marked
                // Regular at the end of the method.
                if (tangentLine.SearchValuesType == SearchValuesType.Regular)
                {
                    // first, determine a point of average x-coordinate
                    double x;

                    // Holds the LeftToeInside point; it serves as the right end of the dike slope
                    // for the x position and as the fallback base for the limit level.
                    GeometryPoint endSurfaceLinePoint =
                        SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
                    LayerDetector layerDetector;

                    // The x at which layers are read is the middle of the inside shoulder when one
                    // is present, else the middle of crest and toe, else the middle of the current
                    // tangent line x range. Example: crest X 20 and toe X 32 give x 26.
                    if (IsInsideShoulderPresent())
                    {
                        // there now is a point somewhere in the dike
                        GeometryPoint leftInsideShoulderInside =
                            SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                                CharacteristicPointType.LeftInsideShoulderInside);
                        GeometryPoint rightInsideShoulderInside =
                            SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                                CharacteristicPointType.RightInsideShoulderInside);
                        // IsInsideShoulderPresent has also stored both shoulder points in the
                        // fields; here they are fetched again from the surface line.
                        x = 0.5 * (rightInsideShoulderInside.X + leftInsideShoulderInside.X);
                    }
                    else
                    {
                        GeometryPoint leftInsideCrest =
                            SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
                        // Both points must exist with a real x, otherwise the average would be
                        // NaN.
                        if (leftInsideCrest != null && !double.IsNaN(leftInsideCrest.X)
                            && endSurfaceLinePoint != null && !double.IsNaN(endSurfaceLinePoint.X))
                        {
                            x = 0.5 * (leftInsideCrest.X + endSurfaceLinePoint.X);
                        }
                        else
                        {
                            // Fallback when neither shoulder nor slope points are usable.
                            x = 0.5 * (tangentLine.TangentLineXLeft + tangentLine.TangentLineXRight);
                        }
                    }

                    // then check what height the layers have in that particular point
                    layerDetector = new LayerDetector(soilProfile.Surfaces);
                    // LayerList then holds the layers crossed at x, and its start and end points
                    // give the boundary heights.
                    layerDetector.DetermineMaterials(x, false);

                    // Without the OnlyAbovePleistoceen limit every boundary is kept and none of
                    // the lowering or extra heights below is added.
                    if (!searchAreaConditions.OnlyAbovePleistoceen)
                    {
                        if (layerDetector.LayerList.Count > 0)
                        {
                            // The first entry's StartPoint Z plus every EndPoint Z; entries 5 to
                            // 2, 2 to -3 and -3 to -10 give heights 5, 2, -3 and -10.
                            tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[0].StartPoint.Z));
                            for (int i = 0; i < layerDetector.LayerList.Count; i++)
                            {
                                tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[i].EndPoint.Z));
                            }
                        }
                    }
                    else
                    {
                        // The 1D profile at the same x decides the lowest level at which
                        // boundaries are still kept.
                        SoilProfile1D soilProfile1D = soilProfile.GetSoilProfile1D(x, false);

                        #region First determine the minimal level of the aquifer layer

                        // Example for one layer: toe Z 1 and profile bottom -20 give max(-9, -20)
                        // = -9; without a toe point the bottom itself is used.
                        double limitSoilLayer;
                        // Bottom level Pleistoceen
                        if (soilProfile1D.Layers.Count == 1)
                        {
                            // In the case of Z only one layer present, there might not be a Pleistoceen
                            if (endSurfaceLinePoint != null)
                            {
                                // The lower limit is 10 m below the inside toe but never below the
                                // bottom of the geometry.
                                limitSoilLayer = Math.Max(endSurfaceLinePoint.Z - 10, soilProfile.Geometry.Bottom);
                            }
                            else
                            {
                                limitSoilLayer = soilProfile.Geometry.Bottom;
                            }
                        }
                        else
                        {
                            // the limit of the top layer is the test for aquifer or not.
                            if (soilProfile1D.BottomAquiferLayer == null || Math.Abs(
                                soilProfile1D.BottomAquiferLayer.TopLevel - soilProfile1D.TopLevel) < 1e-9)
                            {
                                // When there is no bottom aquifer, or it starts at the top of the
                                // profile, the limit is the top of the last layer.
                                limitSoilLayer = soilProfile1D.Layers[soilProfile1D.Layers.Count - 1].TopLevel;
                            }
                            else
                            {
                                // Otherwise boundaries down to the top of the bottom aquifer are
                                // kept.
                                limitSoilLayer = soilProfile1D.BottomAquiferLayer.TopLevel;
                            }
                        }

                        #endregion

                        if (layerDetector.LayerList.Count > 0)
                        {
                            // The first start point is added without checking it against the
                            // limit.
                            tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[0].StartPoint.Z));
                            for (int i = 0; i < layerDetector.LayerList.Count; i++)
                            {
                                // in the case that the top layer of the given soil profile has a top level higher than the topmost layer of the 
                                // soil profile of the stability model than severel is wrong we will make sure that enough point are added.
                                if (layerDetector.LayerList[i].EndPoint.Z + 0.001 > limitSoilLayer)
                                {
                                    // A boundary is kept when it lies above the limit or within 1
                                    // mm below it; with limit -3, EndPoint -3 stays (-2.999 > -3)
                                    // and -10 is dropped.
                                    tangentLine.BoundaryHeights.Add(new TangentLine(layerDetector.LayerList[i].EndPoint.Z));
                                }
                            }
                        }

                        // Ordering comes from TangentLine's own comparison; the steps below treat
                        // index 0 as the first and the last index as the last height.
                        tangentLine.BoundaryHeights.Sort();

                        // Lower the topmost one so it is not at the origional height:
                        if (tangentLine.BoundaryHeights.Count > 1)
                        {
                            // Example: first two heights 5 and 2 differ by more than 1, so 5
                            // becomes 4; heights 5 and 4.5 are too close, so 5 is removed and 4.5
                            // becomes the first.
                            if (Math.Abs(tangentLine.BoundaryHeights[0].Height - tangentLine.BoundaryHeights[1].Height) > 1.0)
                            {
                                tangentLine.BoundaryHeights[0].Height = tangentLine.BoundaryHeights[0].Height - 1;
                            }
                            else
                            {
                                tangentLine.BoundaryHeights.Remove(tangentLine.BoundaryHeights[0]);
                            }
                        }

                        #region  Add intermediate positions to the indicative slip plane pieces using already a maximum to the number of extra points to be added.

                        // Extra heights are collected apart and appended after the loop so the
                        // list being walked is not changed during the walk.
                        var intermediate = new System.Collections.Generic.List<TangentLine>();
                        //No distance between intermediate points smaller than 0.01 should be possible:
                        double maxSpacingBetweenBoundaries = Math.Max(0.01, searchAreaConditions.MaxSpacingBetweenBoundaries);
                        for (int i = 0; i < tangentLine.BoundaryHeights.Count - 1; i++)
                        {
                            // Gaps wider than the spacing are split into n parts and the n - 1
                            // inner heights are added. Example with the upper height first: top 4,
                            // bottom -3, spacing 2 gives 7 / 2 = 3.5, truncated 3, plus 1 is 4
                            // parts, adding -1.25, 0.5 and 2.25.
                            if (Math.Abs(tangentLine.BoundaryHeights[i].Height - tangentLine.BoundaryHeights[i + 1].Height) > maxSpacingBetweenBoundaries)
                            {
                                double top = tangentLine.BoundaryHeights[i].Height;
                                double bottom = tangentLine.BoundaryHeights[i + 1].Height;
                                // At least 2 parts, so a split gap always gets a height at its
                                // middle.
                                double n = (int)Math.Max(Math.Truncate((top - bottom) / maxSpacingBetweenBoundaries) + 1.0, 2);
                                if (Math.Abs(n * maxSpacingBetweenBoundaries - (top - bottom)) < 1e-9)
                                {
                                    // n * maxSpacingBetweenBoundaries is exactly equal to (top - bottom) so 
                                    n = Math.Max(n - 1, 2);
                                }

                                for (int j = 1; j < n; j++)
                                {
                                    // The part size uses the absolute gap, so it is positive
                                    // whichever height comes first.
                                    double delta = Math.Abs(bottom - top) / n;
                                    intermediate.Add(new TangentLine(bottom + j * delta));
                                }
                            }
                        }

                        // Lower the last one so it is not at the origional height:
                        if (tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 0.5 > soilProfile.Geometry.Bottom)
                        {
                            intermediate.Add(new TangentLine(tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 0.5));
                        }

                        // and add a point at 1 meter when this meter is not already created
                        if (tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 1 > soilProfile.Geometry.Bottom)
                        {
                            intermediate.Add(new TangentLine(tangentLine.BoundaryHeights[tangentLine.BoundaryHeights.Count - 1].Height - 1));
                        }
                        //Add the intermediate to get the final result:
                        tangentLine.BoundaryHeights.AddRange(intermediate);
                        #endregion
                    }
                }

                // The final sort and the Regular type apply whenever a soil profile is set,
                // including the cases that skipped the rebuild.
                tangentLine.BoundaryHeights.Sort();
                tangentLine.SearchValuesType = SearchValuesType.Regular;
            }
        }

        /// <summary>
        /// Builds the circle grid on the river side: x runs from the EndSurfaceLine point (held in
        /// the local named leftInsideCrest) to the outside toe, the grid bottom starts 1 m above
        /// the outside toe, and the tangent lines run from 2 m above the EndSurfaceLine point down
        /// to the GetTopPleistoceen level or a fixed depth.
        /// </summary>
        private void DetermineOutwardBishopGrid(SlipCircle slipCircle)
        {
            GeometryPoint leftToeOutside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);
            GeometryPoint leftInsideCrest = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.EndSurfaceLine);

            slipCircle.SlipCircleGrid.GridXRight = leftToeOutside.X;
            slipCircle.SlipCircleGrid.GridZBottom = leftToeOutside.Z + 1;

            // IsOutsideShoulderPresent stores the LeftOutsideShoulder point in dikeShoulderLeft;
            // it is used only when both outside points exist with left x below right x.
            if (IsOutsideShoulderPresent())
            {
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderLeft.Z;
            }

            slipCircle.SlipCircleGrid.GridXLeft = leftInsideCrest.X;

            double deltaZ;
            double tangentlineZbottom;

            // With fewer than two layers at the toe a fixed grid height of 16 m and a tangent
            // bottom 10 m below the end point are used. Otherwise, example: toe Z 2 and
            // GetTopPleistoceen -12 give grid height 14, and with end point Z 3 the tangent bottom
            // is min(-12, 3) = -12.
            if (soilProfile.GetSoilProfile1D(leftToeOutside.X, false).Layers.Count < 2)
            {
                //There is only Z
                deltaZ = 16;
                tangentlineZbottom = leftInsideCrest.Z - 10;
            }
            else
            {
                deltaZ = leftToeOutside.Z - GetTopPleistoceen(leftToeOutside.X);
                tangentlineZbottom = Math.Min(GetTopPleistoceen(leftToeOutside.X), leftInsideCrest.Z);
            }

            // Example: grid bottom 3 with height 14 gives a grid top of 17.
            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + deltaZ;

            slipCircle.SlipCircleTangentLine.TangentLineZTop = leftInsideCrest.Z + 2;
            // The tangent line bottom is never below the bottom of the soil geometry.
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Max(tangentlineZbottom, soilProfile.Geometry.Bottom);
        }

        /// <summary>
        /// Returns a level from the 1D profile at x, or NaN when it has no layers; callers use NaN
        /// to skip Spencer planes and otherwise subtract it from surface levels.
        /// </summary>
        private double GetTopPleistoceen(double x)
        {
            var soilProfile1D = soilProfile.GetSoilProfile1D(x, false);
            if (soilProfile1D.Layers.Count == 0) return double.NaN;

            // Starts at the top of the last layer in the list.
            var topLevelTopAquitard = soilProfile1D.Layers[soilProfile1D.LayerCount - 1].TopLevel;

            // Walks from the second-to-last layer toward index 0, skipping aquifer layers; at the
            // first non-aquifer layer i it returns the top of layer i + 1. Example: IsAquifer
            // false, false, true, true stops at i = 1 and returns the top of layer 2; if every
            // earlier layer is an aquifer the top of the last layer is returned.
            for (int i = soilProfile1D.LayerCount - 2; i > -1; i--)
            {
                if (soilProfile1D.Layers[i].IsAquifer) continue;
                topLevelTopAquitard = soilProfile1D.Layers[i + 1].TopLevel;
                break;
            }

            return topLevelTopAquitard;
        }

        /// <summary>
        /// Stores both inside shoulder points in the fields (null when undefined) even when the
        /// result is false; true only when both exist and the left one lies at a smaller x.
        /// </summary>
        private bool IsInsideShoulderPresent()
        {
            bool result = false;
            dikeShoulderLeft = SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideShoulderInside)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideShoulderInside)
                            : null;
            dikeShoulderRight = SurfaceLine.IsDefined(CharacteristicPointType.RightInsideShoulderInside)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.RightInsideShoulderInside)
                            : null;
            if ((dikeShoulderLeft != null) && (dikeShoulderRight != null))
            {
                result = (dikeShoulderLeft.X < dikeShoulderRight.X);
            }

            return result;
        }

        /// <summary>
        /// Stores the DitchPolderSide point in ditchTop and reports a ditch when both it and
        /// BottomDikeTransitionSideDitch exist with real x values; their order along the line is
        /// not checked.
        /// </summary>
        private bool IsDitchPresent()
        {
            bool result = false;

            ditchTop = SurfaceLine.IsDefined(CharacteristicPointType.DitchPolderSide)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide)
                            : null;
            GeometryPoint ditchToe = SurfaceLine.IsDefined(CharacteristicPointType.BottomDikeTransitionSideDitch)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDikeTransitionSideDitch)
                            : null;
            if ((ditchTop != null) && (ditchToe != null))
            {
                if (!double.IsNaN(ditchTop.X) && !double.IsNaN(ditchToe.X))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses LeftOutsideShoulder and Rightoutside and writes the same fields as the inside
        /// check, replacing whatever that check stored.
        /// </summary>
        private bool IsOutsideShoulderPresent()
        {
            bool result = false;
            dikeShoulderLeft = SurfaceLine.IsDefined(CharacteristicPointType.LeftOutsideShoulder)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftOutsideShoulder)
                            : null;

            dikeShoulderRight = SurfaceLine.IsDefined(CharacteristicPointType.Rightoutside)
                            ? SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.Rightoutside)
                            : null;
            if ((dikeShoulderLeft != null) && (dikeShoulderRight != null))
            {
                result = (dikeShoulderLeft.X < dikeShoulderRight.X);
            }

            return result;
        }

        /// <summary>
        /// Builds the circle grid on the polder side: x runs from the inside crest to the inside
        /// toe (held in the local endSurfaceLinePoint), the grid bottom starts 1 m above the crest,
        /// and the tangent lines run from 2 m above the toe downward.
        /// </summary>
        private void DetermineInwardBishopGrid(SlipCircle slipCircle)
        {
            GeometryPoint leftInsideCrest = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
            GeometryPoint endSurfaceLinePoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);

            slipCircle.SlipCircleGrid.GridXLeft = leftInsideCrest.X;
            slipCircle.SlipCircleGrid.GridZBottom = leftInsideCrest.Z + 1;

            // When an inside shoulder is present, the right shoulder point stored by the check
            // sets the grid bottom.
            if (IsInsideShoulderPresent())
            {
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderRight.Z;
            }

            double deltaZ;
            double tangentlineZbottom;
            // Same layer-count rule as the outward grid but measured at the crest x; example:
            // crest Z 6 and GetTopPleistoceen -10 give a grid height of 16.
            if (soilProfile.GetSoilProfile1D(leftInsideCrest.X, false).Layers.Count < 2)
            {
                //There is only Z
                deltaZ = 16;
                tangentlineZbottom = endSurfaceLinePoint.Z - 10;
            }
            else
                {
                    deltaZ = leftInsideCrest.Z - GetTopPleistoceen(leftInsideCrest.X);
                    tangentlineZbottom = Math.Min(GetTopPleistoceen(leftInsideCrest.X), endSurfaceLinePoint.Z);
                }

            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + deltaZ;

            slipCircle.SlipCircleGrid.GridXRight = endSurfaceLinePoint.X;

            slipCircle.SlipCircleTangentLine.TangentLineZTop = endSurfaceLinePoint.Z + 2;
            // The tangent line bottom is kept at or above the geometry bottom.
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Max(tangentlineZbottom, soilProfile.Geometry.Bottom);
        }

        /// <summary>
        /// Builds the left (circle) and right (tangent) grids for uplift-Van; the left grid spans
        /// the width of the inner dike slope and the right grid runs from the inside toe toward the
        /// ditch or toward the end of uplift in the polder.
        /// </summary>
        private void UpdateUpliftGrid(SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            // This stays set after the method returns, so a later UpdateBishopGrid on this
            // instance takes the inward branch.
            InwardStability = true;

            GeometryPoint leftPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
            GeometryPoint leftFarFromTheDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LoweringPolderSide);
            GeometryPoint rightAway = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);

            // Middle x of the inner slope, the fallback start of the left grid and the place where
            // the layer count is read.
            double x = (rightPointInNewDike.X + leftPointInNewDike.X) / 2;

            if (SurfaceLine.IsDefined(CharacteristicPointType.LeftInsideShoulderInside))
            {
                GeometryPoint leftInsideShoulderInside = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideShoulderInside);
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = leftInsideShoulderInside.X;
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = leftInsideShoulderInside.Z;
            }
            else
            //Find the x value at the middle of the dike
            {
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = x;
                // Without a shoulder point the left grid starts on the surface at the slope
                // middle.
                slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = SurfaceLine.Geometry.GetZatX(x);
            }

            // The left grid width equals the horizontal length of the inner slope, from crest to
            // toe.
            var deltaX = rightPointInNewDike.X - leftPointInNewDike.X;
            double deltaZ;

            // A single layer gives a fixed 16 m height; otherwise the height is crest Z minus
            // GetTopPleistoceen at the crest x.
            if (soilProfile.GetSoilProfile1D(x, false).Layers.Count == 1)
            {
                //There is only Z
                deltaZ = 16;
            }
            else
            {
                deltaZ = leftPointInNewDike.Z - GetTopPleistoceen(leftPointInNewDike.X);
            }

            slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom + deltaZ;
            slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight = slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft + deltaX;

            // Interval counts are half the span, rounded with a floor of 2: width 12 gives 6,
            // width 3 gives 1.5, rounded to even 2, so 2.
            slipPlaneUpliftVan.SlipPlaneLeftGrid.XIntervalNumber = (int)Math.Max(Math.Round(Math.Abs(
                    (slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight - slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft) / 2)), 2);
            slipPlaneUpliftVan.SlipPlaneLeftGrid.ZIntervalNumber = (int)Math.Max(Math.Round(Math.Abs(
                    (slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop - slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom) / 2)), 2);

            // where to start the right part of the upliftgrid
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft = rightPointInNewDike.X;
            // With a ditch the right grid ends at the DitchDikeSide point and takes its level as
            // bottom.
            if (IsDitchPresent())
            {
                // define the grid at the top edge of the ditch
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = rightAway.X;
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = rightAway.Z;
            }
            else
            {
                // Without a ditch the uplift search decides how far into the polder the right grid
                // reaches.
                double xLoweringPolderSide = SearchXcoordinateOfEndOfUpliftAtPolderSide();
                // make sure End is not equal to Begin, in that case take end at LoweringPolderSide
                if (Math.Abs(xLoweringPolderSide - leftFarFromTheDike.X) < 0.001)
                {
                    // The search returns the LoweringPolderSide x when no uplift-free run was
                    // found; then the grid ends 8 m past the toe but not beyond that point.
                    // Example: toe X 30 and LoweringPolderSide X 45 give 38.
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = Math.Min(rightPointInNewDike.X + 8, leftFarFromTheDike.X);
                }
                else
                {
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = xLoweringPolderSide;
                }
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = rightPointInNewDike.Z;
            }

            // you could think a bit more about the value of ZTop
            // but none of the coordinates occurs as characteristic points in the surfaceline
            // this value actually will do for the time being
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom + 4;

            slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber = 0;
            // Same half-span rule as the left grid, but the difference is not made absolute first,
            // so a right end left of the start rounds to a negative or zero value and is raised to
            // 2.
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft - slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight) > 0.001)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber = (int)Math.Max(Math.Round(
                    (slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight - slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft) / 2), 2);
            }

            slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 0;
            // With the fixed 4 m height this gives 2 vertical intervals for any finite bottom.
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom) > 0.001)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 2;
            }
        }

        private void RemoveNaNFromSurfaceLinePoints(SurfaceLine2 line)
        {
            if (line != null)
            {
                // The matches are copied to a list first so removing them does not change the
                // sequence still being enumerated.
                var pointsToRemove = line.Geometry.CalcPoints.Where(p => double.IsNaN(p.X) || double.IsNaN(p.Z)).ToList();
                foreach (var pointToRemove in pointsToRemove)
                {
                    line.Geometry.CalcPoints.Remove(pointToRemove);
                }
            }
        }

        private static bool StabilityModelHasLayers(StabilityModel model)
        {
            // True when the last stage's soil profile has at least one surface.
            return model.LastStage.SoilProfile.Surfaces.Any();
        }

        #region Spencer

        /// <summary>
        /// Builds the polder-side slip plane for the low variant: it enters on the inner slope,
        /// runs down at 45 degrees, and ends on the surface 5 m past the inside toe, or at the
        /// ditch when that is closer.
        /// </summary>
        private void CreateInwardSpencerInnerSlipPlaneLow(GeometryPointString innerSlipPlane)
        {
            //Construction of the inner slip surface
            innerSlipPlane.CalcPoints.Clear();
            Point2D pointEntryPoint = new Point2D();
            Point2D pointEndPoint = new Point2D();
            GeometryPoint leftPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
            GeometryPoint rightAway = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);

            //Instructions of Quarovan:
            //First point
            if (IsInsideShoulderPresent())
            {
                // The entry point lies midway between the crest and the left inside shoulder.
                dikeShoulderLeft = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideShoulderInside);
                pointEntryPoint.X = 0.5 * (leftPointInNewDike.X + dikeShoulderLeft.X);
                pointEntryPoint.Z = SurfaceLine.Geometry.GetZatX(pointEntryPoint.X);
            }
            else
            {
                // Without a shoulder the entry lies midway along the inner slope.
                pointEntryPoint.X = 0.5 * (leftPointInNewDike.X + rightPointInNewDike.X);
                pointEntryPoint.Z = SurfaceLine.Geometry.GetZatX(pointEntryPoint.X);
            }
            innerSlipPlane.CalcPoints.Add(pointEntryPoint);

            //Second point
            //ditch
            if (IsDitchPresent())
            {
                // Example: toe X 30 and DitchDikeSide X 33 give an end x of 33.
                pointEndPoint.X = Math.Min(rightPointInNewDike.X + 5, rightAway.X);
                pointEndPoint.Z = SurfaceLine.Geometry.GetZatX(pointEndPoint.X);
            }
            else
            {
                pointEndPoint.X = rightPointInNewDike.X + 5;
                pointEndPoint.Z = SurfaceLine.Geometry.GetZatX(pointEndPoint.X);
            }

            //Third point
            double deltaZ = pointEndPoint.Z - GetTopPleistoceen(pointEndPoint.X);
            bool theLastSegment = pointEntryPoint.X + pointEntryPoint.Z - (pointEndPoint.Z - deltaZ / 2) > pointEndPoint.X;
            GeometryPoint thirdPoint = new GeometryPoint();
            if (theLastSegment)
            {
                thirdPoint.X = 0.5 * (pointEntryPoint.X + pointEndPoint.X);
            }
            else
            {
                //first segment
                thirdPoint.X = pointEntryPoint.X + pointEntryPoint.Z - (pointEndPoint.Z - deltaZ / 2);
            }
            thirdPoint.Z = pointEndPoint.Z - deltaZ / 2;

            // With the example, 33 > 35 - 3 = 32, so the V-shaped branch below is taken.
            bool firstSegment = thirdPoint.X > pointEndPoint.X - deltaZ / 2;
            if (!firstSegment)
            {
                // Five equal steps from entry to the third point; the fifth point is the third
                // point itself.
                double XDifference = thirdPoint.X - pointEntryPoint.X;
                double ZDifference = pointEntryPoint.Z - thirdPoint.Z;
                for (int i = 1; i < 6; i++)
                {
                    Point2D intermediatePoint = new Point2D
                    {
                        X = pointEntryPoint.X + i * XDifference / 5,
                        Z = pointEntryPoint.Z - i * ZDifference / 5
                    };
                    innerSlipPlane.CalcPoints.Add(intermediatePoint);
                }

                //Extra point in first segment
                Point2D fourthPoint = new Point2D();
                // A zero or negative depth puts the fourth point on the end level, a third of the
                // way back toward the third point; otherwise it lies 45 degrees below and left of
                // the end point.
                if (deltaZ < 1e-9)
                {
                    fourthPoint.X = pointEndPoint.X - (pointEndPoint.X - thirdPoint.X) / 3;
                    fourthPoint.Z = pointEndPoint.Z;
                }
                else
                {
                    fourthPoint.X = pointEndPoint.X - deltaZ / 2;
                    fourthPoint.Z = pointEndPoint.Z - deltaZ / 2;
                }

                // The fifth point sits at the fourth point's level, midway in x between the third
                // point and the fourth point, and is added before it.
                Point2D fifthPoint = new Point2D
                {
                    X = 0.5 * (pointEntryPoint.X + XDifference + fourthPoint.X),
                    Z = fourthPoint.Z
                };
                innerSlipPlane.CalcPoints.Add(fifthPoint);

                //Third point
                innerSlipPlane.CalcPoints.Add(fourthPoint);
            }
            else
            {
                //Middle part is determined by the endpoint and the middle of the line between the inner slip and the surface
                GeometryPoint middlePointSister = new GeometryPoint()
                {
                    X = (pointEntryPoint.Z + pointEntryPoint.X - pointEndPoint.Z + pointEndPoint.X) / 2
                };
                // The sister point is where the 1:1 line down from the entry meets the 1:1 line
                // down from the end. Example: entry (25, 5), end (35, 0) gives x (5 + 25 - 0 + 35)
                // / 2 = 32.5 and Z -2.5.
                middlePointSister.Z = pointEndPoint.Z - (pointEndPoint.X - middlePointSister.X);

                Point2D intermediatePoint = new Point2D
                {
                    X = (pointEndPoint.X + middlePointSister.X) / 2,
                    Z = (pointEndPoint.Z + middlePointSister.Z) / 2
                };
                double XDifference = middlePointSister.X - pointEntryPoint.X;
                // Six equal steps along the 1:1 line, the last landing on the sister point, then
                // the midpoint toward the end.
                for (int i = 1; i < 7; i++)
                {
                    Point2D onTheLineSegment = new Point2D
                    {
                        X = pointEntryPoint.X + i * XDifference / 6,
                        Z = pointEntryPoint.Z - i * XDifference / 6
                    };
                    innerSlipPlane.CalcPoints.Add(onTheLineSegment);
                }
                innerSlipPlane.CalcPoints.Add(intermediatePoint);
            }
            //The last point should be added in all cases
            innerSlipPlane.CalcPoints.Add(pointEndPoint);

            // Finally any point above the surface is pulled just below it.
            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
        }

        /// <summary>
        /// Builds the polder-side slip plane for the high variant: it starts on the slope a third
        /// of the slope height above the inside toe, runs down toward the toe, and ends at the toe
        /// point; points are added from the upper end to the toe.
        /// </summary>
        private void CreateInwardSpencerInnerSlipPlaneHigh(GeometryPointString innerSlipPlane)
        {
            //Construction of the inner slip surface
            innerSlipPlane.CalcPoints.Clear();
            Point2D pointEntryPoint = new Point2D();
            Point2D pointEndPoint = new Point2D();
            GeometryPoint leftPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);
            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
            GeometryPoint dikeSlopeClimax = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);

            // Example: crest Z 6 and toe Z 0 give deltaZ12 2, so the upper point sits at Z 2.
            double deltaZ12 = (leftPointInNewDike.Z - rightPointInNewDike.Z) / 3;

            //First point
            pointEntryPoint.X = rightPointInNewDike.X;
            pointEntryPoint.Z = rightPointInNewDike.Z;

            pointEndPoint.Z = pointEntryPoint.Z + deltaZ12;
            // The x at that level comes from GetXatZ with the LeftToeOutside x passed as its
            // second argument.
            pointEndPoint.X = SurfaceLine.Geometry.GetXatZ(pointEndPoint.Z, dikeSlopeClimax.X);
            Point2D middlePoint = new Point2D
            {
                X = pointEndPoint.X + (pointEndPoint.Z - pointEntryPoint.Z)
            };
            // The middle point lies one slope height further right (a 45 degree offset) and not
            // above the toe level.
            middlePoint.Z = Math.Min(SurfaceLine.Geometry.GetZatX(middlePoint.X), pointEntryPoint.Z);

            innerSlipPlane.CalcPoints.Add(pointEndPoint);

            Point2D centerPoint = new Point2D();
            //line from pointEndPoint to middlePoint is for least 80% under the surface
            if (middlePoint.X > pointEntryPoint.X)
            {
                //determine the midpoint
                centerPoint.X = (pointEndPoint.X + pointEntryPoint.X) / 2;
                centerPoint.Z = Math.Min(SurfaceLine.Geometry.GetZatX(centerPoint.X), pointEntryPoint.Z);
            }
            else
            {
                centerPoint = middlePoint;
            }

            // Six steps toward the centre point; the absolute values make every step move right
            // and down, whatever side the centre lies on.
            for (int i = 1; i < 7; i++)
            {
                Point2D intermediatePonts = new Point2D
                {
                    X = pointEndPoint.X + i / 6.0 * Math.Abs(centerPoint.X - pointEndPoint.X),
                    Z = pointEndPoint.Z - i / 6.0 * Math.Abs(centerPoint.Z - pointEndPoint.Z)
                };

                innerSlipPlane.CalcPoints.Add(intermediatePonts);
            }

            Point2D endPoint = new Point2D
            {
                X = 0.5 * (centerPoint.X + pointEntryPoint.X)
            };
            // One more point halfway between the centre point and the toe x, kept at or below the
            // toe level, before the toe itself.
            endPoint.Z = Math.Min(SurfaceLine.Geometry.GetZatX(endPoint.X), pointEntryPoint.Z);
            innerSlipPlane.CalcPoints.Add(endPoint);

            innerSlipPlane.CalcPoints.Add(pointEntryPoint);

            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
        }

        /// <summary>
        /// Builds the river-to-polder outer slip plane for the low variant: it enters on the
        /// river-side slope, drops vertically below the outside toe (leftPointInNewDike holds
        /// LeftToeOutside here), and rises on a 1:bid line to an exit point in the polder.
        /// </summary>
        private void CreateInwardSpencerOuterSlipPlaneLow(GeometryPointString outerSlipPlane)
        {
            //Construction of the outer slip surface
            outerSlipPlane.CalcPoints.Clear();

            // This also stores the ditch top in the field, but this method reads its own local
            // ditchTop below.
            bool ditchPresent = IsDitchPresent();

            GeometryPoint leftPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);
            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
            GeometryPoint leftAway = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchDikeSide);
            GeometryPoint topDikeTransitionSurface = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TopDikeTransitionSideDitch);
            GeometryPoint bottomDikeTransitionSurface = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDikeTransitionSideDitch);
            GeometryPoint ditchTop = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
            GeometryPoint lowerPolderSide = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LoweringPolderSide);

            GeometryPoint pointEndPoint = new GeometryPoint();

            double deltaYBid = 0;
            //First point
            if (ditchPresent)
            {
                //See formula Ax on the formula-sheet
                //The declared positions of the ditch points are unrealistic to such an extend that the point rightPointInNewDike.X
                //is not adihering to the maximum value of 50 m. We find it rational to make sure that this will be fullfilled in all circumstances
                pointEndPoint.X = Math.Min(rightPointInNewDike.X + 5, leftAway.X);
                pointEndPoint.Z = SurfaceLine.Geometry.GetZatX(pointEndPoint.X);
                // Height difference between the average of DitchDikeSide and DitchPolderSide and
                // the average of the two transition points; it stays 0 without a ditch.
                deltaYBid = (leftAway.Z + ditchTop.Z) / 2 - (topDikeTransitionSurface.Z + bottomDikeTransitionSurface.Z) / 2;
            }
            else
            {
                //See formula Bx on the formula-sheet
                pointEndPoint.X = rightPointInNewDike.X + 5;
                pointEndPoint.Z = SurfaceLine.Geometry.GetZatX(pointEndPoint.X);
            }

            //Distance from the straight line to the point will be called deltaX.
            double deltaX;
            //Second point
            double distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen = pointEndPoint.Z - GetTopPleistoceen(pointEndPoint.X);
            if (distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen < 2)
            {
                //the sisterpoint
                deltaX = rightPointInNewDike.Z - 5;
            }
            else
            {
                //See formula Cx on the formula-sheet
                //Distance between bottomDikeTransitionSurface and pleistoceen should be adhered to
                deltaX = GetTopPleistoceen(pointEndPoint.X) + 1;
            }

            Point2D intermediate = new Point2D();
            double bid;
            if (distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen < 2)
            {
                // the distance between point 1 and point 2 is either 5.5 m or 2.5 meter.
                // The previous point cannot be moved to the right (i.e. higher) then 50 m
                intermediate.X = Math.Min(rightPointInNewDike.X + 32.5, lowerPolderSide.X - 0.01);
                intermediate.Z = SurfaceLine.Geometry.GetZatX(intermediate.X);
                bid = 2.5;
            }
            else
            {
                // With a ditch and a distance at most five times the ditch depth, the exit is the
                // bottom transition point with a 1:1 slope; a zero ditch depth makes the ratio
                // infinite, so the else branch is taken.
                if (ditchPresent && !(distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen / deltaYBid > 5))
                {
                    //we now deal with the situation that there is ditch.
                    //The distance between the point of ditchTop and pleistoceen is sufficient ..
                    //Here the distance between point 1 and point 2 is given by factor Cx
                    intermediate.X = bottomDikeTransitionSurface.X;
                    intermediate.Z = bottomDikeTransitionSurface.Z;
                    bid = 1;
                }
                else
                {
                    //See formula Dx on the formula-sheet
                    //The distance between point 1 and point 2 is given by factor Dx
                    intermediate.X = Math.Min(rightPointInNewDike.X + 5.5 * (distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen + 1), lowerPolderSide.X - 0.01);
                    intermediate.Z = SurfaceLine.Geometry.GetZatX(intermediate.X);
                    bid = 2.5;
                }
            }

            //Second point
            //the sisterPoint moeten we kennen om te kijken of het op de tweede regel uit kan komen
            Point2D sisterPoint = new Point2D
            {
                X = leftPointInNewDike.X,
                Z = intermediate.Z - (intermediate.X - leftPointInNewDike.X) / bid
            };

            // A sister point at or above the target level means the slip plane reaches the 1:bid
            // line before the target level.
            bool theLastSegment = sisterPoint.Z >= deltaX;

            double deltaZ12;
            if (!theLastSegment)
            {
                //Only 6 points in the last segment.
                deltaZ12 = leftPointInNewDike.Z - deltaX;
            }
            else
            {
                // see formula Z on the formula-sheet
                deltaZ12 = leftPointInNewDike.Z - sisterPoint.Z;
            }
            // The vertical part below the outside toe is cut into four equal steps.
            double deltaZ23 = deltaZ12 / 4;

            // Entry point one step below the outside toe.
            Point2D pointEntryPoint = new Point2D
            {
                X = leftPointInNewDike.X,
                Z = leftPointInNewDike.Z - deltaZ23
            };

            Point2D thirdPoint = new Point2D
            {
                X = pointEntryPoint.X,
                Z = pointEntryPoint.Z
            };

            // Walks the point up and to the left at 45 degrees in steps of deltaZ23 until it is
            // above the highest surface point, so the line is long enough to cross the river
            // slope.
            while (thirdPoint.Z <= SurfaceLine.Geometry.GetMaxZ())
            {
                thirdPoint.X = thirdPoint.X - deltaZ23;
                thirdPoint.Z = thirdPoint.Z + deltaZ23;
            }
            Line lineSlip = new Line(pointEntryPoint, thirdPoint);

            //Rest of the points
            Point2D point = DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(SurfaceLine, lineSlip);
            // The first point is where that 45 degree line meets the river-side slope between
            // LeftOutSide and LeftToeOutside.
            outerSlipPlane.CalcPoints.Add(point);

            //looks at the last segment
            if (!theLastSegment)
            {
                // Three points straight below the outside toe at one, two and three steps down.
                for (int i = 1; i < 4; i++)
                {
                    Point2D onTheLine = new Point2D()
                    {
                        X = leftPointInNewDike.X,
                        Z = leftPointInNewDike.Z - i * deltaZ23
                    };
                    outerSlipPlane.CalcPoints.Add(onTheLine);
                }
                //Sixth point determination
                Point2D sixthPoint = new Point2D
                {
                    Z = deltaX
                };
                // The sixth point lies on the 1:bid line at the target level. Example: exit
                // (49.99, 0), bid 2.5, level -5 give x 37.49.
                sixthPoint.X = intermediate.X - bid * (intermediate.Z - sixthPoint.Z);
                Point2D seventhPoint = new Point2D();
                // The flat part from the toe x to the sixth point is split in thirds; the seventh
                // and eighth points are at one and two thirds.
                double deltaZ567 = sixthPoint.X - leftPointInNewDike.X;
                double deltaX567 = deltaZ567 / 3;
                seventhPoint.X = leftPointInNewDike.X + deltaX567;
                seventhPoint.Z = sixthPoint.Z;
                // The fifth point rounds the corner between the lowest vertical point and the
                // seventh point.
                Point2D fifthPoint = new Point2D()
                {
                    X = (seventhPoint.X + leftPointInNewDike.X) / 2,
                    Z = (seventhPoint.Z + leftPointInNewDike.Z - 3 * deltaZ23) / 2
                };
                Point2D eightPoint = new Point2D
                {
                    X = seventhPoint.X + deltaX567,
                    Z = sixthPoint.Z
                };

                // Added in order along the plane: corner, two flat points, sixth point, exit.
                outerSlipPlane.CalcPoints.Add(fifthPoint);
                outerSlipPlane.CalcPoints.Add(seventhPoint);
                outerSlipPlane.CalcPoints.Add(eightPoint);
                outerSlipPlane.CalcPoints.Add(sixthPoint);
                outerSlipPlane.CalcPoints.Add(intermediate);
            }
            else
            {
                // Four steps straight down to the sister point, then four along the 1:bid line up
                // to the exit.
                for (int i = 1; i < 5; i++)
                {
                    Point2D onLineSegment = new Point2D()
                    {
                        X = leftPointInNewDike.X,
                        Z = leftPointInNewDike.Z - i * (leftPointInNewDike.Z - sisterPoint.Z) / 4
                    };
                    outerSlipPlane.CalcPoints.Add(onLineSegment);
                }
                for (int i = 1; i < 5; i++)
                {
                    Point2D onLineSegment = new Point2D()
                    {
                        X = sisterPoint.X + i * (intermediate.X - sisterPoint.X) / 4,
                        Z = sisterPoint.Z + i * (intermediate.Z - sisterPoint.Z) / 4
                    };
                    outerSlipPlane.CalcPoints.Add(onLineSegment);
                }
            }

            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
        }

        /// <summary>
        /// Builds the outer slip plane for the high variant: it starts at the outside toe, drops
        /// vertically to a level beta, runs flat and rises at 45 degrees to an exit near the ditch
        /// or about 20 m past the inside toe.
        /// </summary>
        private void CreateInwardSpencerOuterSlipPlaneHigh(GeometryPointString outerSlipPlane)
        {
            //Construction of the outer slip surface
            outerSlipPlane.CalcPoints.Clear();

            GeometryPoint point1Entrance = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);

            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside);
            GeometryPoint bottomDikeTransition = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDikeTransitionSideDitch);
            GeometryPoint topDikeTransition = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.TopDikeTransitionSideDitch);

            GeometryPoint polderSlopeClimax = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LoweringPolderSide);

            Point2D point4Ending = new Point2D();
            bool ditchPresent = IsDitchPresent();

            Point2D point1 = new Point2D(point1Entrance.X, point1Entrance.Z);

            // Height of the inside toe above GetTopPleistoceen; a zero or negative value falls
            // back to the height above the geometry bottom.
            double distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen = rightPointInNewDike.Z - GetTopPleistoceen(rightPointInNewDike.X);
            if (distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen < 1e-9)
            {
                distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen = rightPointInNewDike.Z - soilProfile.Geometry.Bottom;
            }

            double beta;
            //Point 4, crossing the soilmodel.
            if (ditchPresent)
            {
                // With a ditch, the level two thirds of that height below the toe is compared with
                // both transition points. Example: toe Z 0, height 6 give -4; transitions at -1
                // and -2 lie above it, so the exit is the bottom transition and beta is -4.
                if (rightPointInNewDike.Z - 2 * distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen / 3 > topDikeTransition.Z ||
                    rightPointInNewDike.Z - 2 * distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen / 3 > bottomDikeTransition.Z)
                {
                    point4Ending.X = topDikeTransition.X;
                    point4Ending.Z = topDikeTransition.Z;
                    beta = topDikeTransition.Z;
                }
                else
                {
                    point4Ending.X = bottomDikeTransition.X;
                    point4Ending.Z = bottomDikeTransition.Z;
                    beta = rightPointInNewDike.Z - 2 * distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen / 3;
                }
            }
            else
            {
                // Without a ditch, the exit is 20 m past the toe, kept just before
                // LoweringPolderSide, and beta is the lower of its surface level and the
                // two-thirds level.
                point4Ending.X = Math.Min(rightPointInNewDike.X + 20, polderSlopeClimax.X - 0.01);
                point4Ending.Z = SurfaceLine.Geometry.GetZatX(point4Ending.X);
                beta = Math.Min(point4Ending.Z, rightPointInNewDike.Z - 2 * distanceBetweenBottomOfThePolderSlopeAndTopPleistoceen / 3);
            }

            //Instructions Quarovan §1.1.4 #1
            double deltaZ12 = point1.Z - beta;
            double deltaZ23 = deltaZ12 / 4;

            outerSlipPlane.CalcPoints.Add(point1);

            // Z of the 45 degree line down from the exit at the outside toe x; only Z is used.
            GeometryPoint sisterPoint = new GeometryPoint()
            {
                Z = point4Ending.Z - (point4Ending.X - point1.X)
            };

            // When that line stays at or above beta, the plane goes straight down to it and then
            // along it to the exit.
            bool theLast = sisterPoint.Z >= beta;
            //The last segment of 6 points OR the first segment of 7 points.
            if (!theLast)
            {
                //First segment
                for (int i = 1; i < 4; i++)
                {
                    Point2D onTheSegment = new Point2D(){
                        X = point1.X,
                        Z = point1.Z - i * deltaZ23
                    };
                    outerSlipPlane.CalcPoints.Add(onTheSegment);
                }

                // Three more points left, riskless to add the two smallest segments and create it in one time.
                double distanceBetweenx = 0;
                // When the exit is at beta, the ninth point is a quarter of the horizontal span
                // before it; otherwise it lies where a 45 degree line from the exit reaches beta.
                // Example: exit (40, -4), beta -4, toe X 10 give 32.5.
                if (Math.Abs(point4Ending.Z - beta) < 0.001)
                {
                    distanceBetweenx = point4Ending.X - ((point4Ending.X - point1.X) / 4);
                }
                else
                {
                    distanceBetweenx = point4Ending.X - (point4Ending.Z - beta);
                }
                Point2D ninthPoint = new Point2D
                {
                    X = distanceBetweenx,
                    Z = beta
                };

                // finding the sixth point
                double deltaZ678 = ninthPoint.X - point1.X;
                // The flat part from the toe x to the ninth point is split in thirds for the sixth
                // and seventh points.
                double deltaX678 = deltaZ678 / 3;
                Point2D sixthPoint = new Point2D
                {
                    X = point1.X + deltaX678,
                    Z = beta
                };

                // The eighth point rounds the corner halfway between the last vertical point (at
                // beta plus one step) and the flat part.
                Point2D eightPoint = new Point2D
                {
                    X = point1.X + deltaX678 / 2,
                    Z = beta + deltaZ23 / 2
                };

                Point2D sevenPoint = new Point2D
                {
                    X = sixthPoint.X + deltaX678,
                    Z = beta
                };
                //Seven points is ready
                outerSlipPlane.CalcPoints.Add(eightPoint);
                outerSlipPlane.CalcPoints.Add(sixthPoint);
                outerSlipPlane.CalcPoints.Add(sevenPoint);
                outerSlipPlane.CalcPoints.Add(ninthPoint);
                outerSlipPlane.CalcPoints.Add(point4Ending);
            }
            else // Looks at the first segment.
            {
                //First segment, create manually the five points
                for (int i = 1; i < 5; i++)
                {
                    Point2D onTheSegment = new Point2D()
                    {
                        X = point1.X,
                        Z = point1.Z - i * (point1.Z - sisterPoint.Z) / 4
                    };
                    outerSlipPlane.CalcPoints.Add(onTheSegment);
                }

                // Four equal 45 degree steps from the sister point; the last one lands on the exit
                // point, since its x offset equals the exit's height above the sister point.
                double deltaZ567 = (point4Ending.Z - sisterPoint.Z) / 4;
                //Four points mid-section.
                for (int i = 1; i < 5; i++)
                {
                    Point2D onTheSegment = new Point2D()
                    {
                        X = point1.X + i * deltaZ567,
                        Z = sisterPoint.Z + i * deltaZ567
                    };
                    outerSlipPlane.CalcPoints.Add(onTheSegment);
                }
            }

            EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
        }

        /// <summary>
        /// Moves each point in place: a point more than 1 mm above the surface is set to 0.1 m
        /// below it. Example: surface 2.0 and point 2.3 give 1.9, while 2.0005 is left as it is.
        /// </summary>
        private void EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(GeometryPointString slipPlane)
        {
            foreach (var pointOfInnerSlipPlane in slipPlane.CalcPoints)
            {
                double actualSurfaceLevel = SurfaceLine.Geometry.GetZatX(pointOfInnerSlipPlane.X);
                if (pointOfInnerSlipPlane.Z - actualSurfaceLevel > 0.001)
                {
                    //Fix the point. This point does not lay on the surface, but 10 cm below.
                    pointOfInnerSlipPlane.Z = actualSurfaceLevel - 0.1;
                }
            }
        }

        /// <summary>
        /// Skips the Spencer planes when GetTopPleistoceen is NaN at the middle between the inside
        /// crest and the outside toe, which happens when the 1D profile there has no layers.
        /// </summary>
        private void UpdateSpencer(StabilityModel model, SearchAreaConditions conditions)
        {
            //do not update the spencer when the Stability is not inward with pleistoceen.
            GeometryPoint rightPointInNewDike = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);
            GeometryPoint leftInsideCrest = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftInsideCrest);

            double xMiddleOfTheDike = (leftInsideCrest.X + rightPointInNewDike.X) / 2;
            if (!double.IsNaN(GetTopPleistoceen(xMiddleOfTheDike)))
            {
                switch (conditions.SlipPlanePosition)
                {
                    case SlipPlanePosition.High:
                        CreateInwardSpencerPlanesHigh(model);
                        break;
                    case SlipPlanePosition.Low:
                        CreateInwardSpencerPlanesLow(model);
                        break;
                    default:
                        // Any slip plane position other than High or Low throws.
                        throw new NotSupportedException(conditions.SlipPlanePosition.ToString());
                }
            }
        }

        /// <summary>
        /// Plane 0 becomes the inner plane and plane 1 the outer plane; planes past index 1 are not
        /// touched.
        /// </summary>
        private void CreateInwardSpencerPlanesHigh(StabilityModel model)
        {
            CreateSlipPlanes(model);

            CreateInwardSpencerInnerSlipPlaneHigh(model.SpencerSlipPlanes[0]);
            CreateInwardSpencerOuterSlipPlaneHigh(model.SpencerSlipPlanes[1]);
        }

        private void CreateSlipPlanes(StabilityModel model)
        {
            // Adds empty planes until there are two, so indexes 0 and 1 exist; existing planes are
            // reused and cleared by the builders.
            while (model.SpencerSlipPlanes.Count < 2)
            {
                model.CreateSpencerSlipPlane(new System.Collections.Generic.List<GeometryPoint>());
            }
        }

        private void CreateInwardSpencerPlanesLow(StabilityModel model)
        {
            CreateSlipPlanes(model);

            CreateInwardSpencerInnerSlipPlaneLow(model.SpencerSlipPlanes[0]);
            CreateInwardSpencerOuterSlipPlaneLow(model.SpencerSlipPlanes[1]);
        }

        /// <summary>
        /// Collects the surface points between the LeftOutSide and LeftToeOutside x values, adds
        /// both characteristic points at the ends, sorts them, and returns the first segment
        /// intersection reported by GetIntersectPointXz, or null when no segment gives one.
        /// </summary>
        private static Point2D DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(SurfaceLine2 surfaceLine, Line obliqueLine)
        {
            var bottomDike = surfaceLine.Geometry.CalcPoints.Where(point => point.X >= surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftOutSide).X
                && point.X <= surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside).X).ToList();
            GeometryPoint leftOutSide = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftOutSide);

            bottomDike.Insert(0, new Point2D(leftOutSide.X, leftOutSide.Z));

            GeometryPoint leftToeOutside = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeOutside);

            bottomDike.Add(new Point2D(leftToeOutside.X, leftToeOutside.Z));
            bottomDike.Sort();

            for (var i = 1; i < bottomDike.Count; i++)
            {
                Line slopeLine = new Line();
                slopeLine.SetBeginAndEndPoints(new Point2D(bottomDike[i - 1].X, bottomDike[i - 1].Z), new Point2D(bottomDike[i].X, bottomDike[i].Z));
                Point2D interSectPoint = slopeLine.GetIntersectPointXz(obliqueLine);

                if (interSectPoint != null)
                {
                    return interSectPoint;
                }
            }
            return null;
        }

        private double SearchXcoordinateOfEndOfUpliftAtPolderSide()
        {
            // Scans from the inside toe toward LoweringPolderSide in 0.5 m steps.
            double xCurrentPosition = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LeftToeInside).X;
            double xCutOffPoint = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.LoweringPolderSide).X;
            bool geenOpbarsten = false;
            var soilProfileCalculation = new SoilProfileCalculation
                                             {
                                                 SoilProfile = soilProfile
                                             };

            // The phreatic line comes from the waternet or the water mesh depending on
            // waterDefinition; any other value leaves it unset.
            if (waterDefinition == WaterDefinitionOptions.Waternet)
            {
                soilProfileCalculation.PhreaticLine = waternet.PhreaticLine;
                soilProfileCalculation.UnitWeightWater = waternet.UnitWeightWater;
            }

            if (waterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                soilProfileCalculation.PhreaticLine = waterMesh.MeshPhreaticLine;
                soilProfileCalculation.UnitWeightWater = waterMesh.UnitWeightWater;
            }

            // The hydraulic pressure calculation always gets the waternet plus the water
            // definition, and takes its surface and bottom from the soil geometry.
            var hydraulicPressureCalculation = new HydraulicPressureCalculation
                                                    {
                                                        Waternet = waternet,
                                                        WaterDefinition = waterDefinition,
                                                        SurfaceLine = soilProfile.Geometry.SurfaceLine,
                                                        Bottom = soilProfile.Geometry.Bottom
                                                    };

            var upliftCalculation = new UpliftCalculation
                                        {
                                            SoilProfileCalculation = soilProfileCalculation,
                                            HydraulicPressureCalculation = hydraulicPressureCalculation
                                        };

            // first check whether uplift factor larger than zero at all
            while (!geenOpbarsten && (xCurrentPosition + 0.5 < xCutOffPoint))
            {
                xCurrentPosition = xCurrentPosition + 0.5;

                double levelOfHighestAquifer = soilProfile.GetSoilProfile1D(xCurrentPosition, false).GetTopLevelOfHighestAquifer();
                double upliftFactor = upliftCalculation.GetUpliftFactor(xCurrentPosition, levelOfHighestAquifer);

                geenOpbarsten = (upliftFactor < 0.999999);
            }

            // When the first loop never saw a factor below the limit, the cut-off x is returned,
            // which UpdateUpliftGrid recognises.
            if (!geenOpbarsten)
            {
                // geen oplift dus einde is gelijk aan begin => return
                return xCutOffPoint;
            }
            else
            {
                //search for the first next position where there is no uplift anymore
                while (geenOpbarsten && (xCurrentPosition + 0.5 < xCutOffPoint))
                {
                    xCurrentPosition = xCurrentPosition + 0.5;

                    double levelOfHighestAquifer = soilProfile.GetSoilProfile1D(xCurrentPosition, false).GetTopLevelOfHighestAquifer();
                    double upliftFactor = upliftCalculation.GetUpliftFactor(xCurrentPosition, levelOfHighestAquifer);

                    geenOpbarsten = (upliftFactor < 0.999999);
                }

                return xCurrentPosition;
            }
        }

        #endregion

        /// <summary>
        /// The message key is translated with the resources of WaternetModelInput, and the result
        /// is an Error with this provider as its source.
        /// </summary>
        private ValidationResult BuildErrorValidationResultForThis(string message)
        {
            string err = LocalizationManager.GetTranslatedText(typeof(WaternetModelInput), message);
            return new ValidationResult(ValidationResultType.Error, err, this);
        }
        #endregion
    }
}
