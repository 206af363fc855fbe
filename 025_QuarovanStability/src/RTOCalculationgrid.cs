/*
 * Builds default search areas for dike slope-stability calculations from a surface line's
 * characteristic points, a 2D soil profile and a waternet. It fills the circle-centre grid and
 * tangent lines for Bishop, the left and right grids for Uplift-Van, and two predefined Spencer
 * slip planes in "high" or "low" form. CreateGrid picks the routine from the model option and the
 * search algorithm. ReplaceSlipPlanes wraps that work in a fresh instance, runs it without
 * publishing events and falls back to one empty slip plane on any exception. CreateZone sets the
 * entry x-limits separately. The presence checks write the shoulder and ditch fields that later
 * steps read, so a check must run before those fields are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Stability
{
    /// <summary>
    /// Creates and updates default calculation grids.
    /// </summary>
    public class RTOCalculationgrid
    {
        private const bool isGridSearch = false;
        /// <summary>
        /// Written by IsInsideShoulderPresent and IsOutsideShoulderPresent on every call, even when
        /// no shoulder is found, so its value reflects only the most recent check. It holds
        /// ShoulderBaseInside or ShoulderTopOutside, depending on which check ran.
        /// </summary>
        private GeometryPoint dikeShoulderLeft;
        private GeometryPoint dikeShoulderRight;
        /// <summary>
        /// Set by IsDitchPresent to the DitchPolderSide point, or to null when that point is not
        /// defined.
        /// </summary>
        private GeometryPoint ditchTop;
        /// <summary>
        /// Supplies the vertical soil columns that GetTopPleistoceen reads, and the 2D profile
        /// handed to the uplift calculator.
        /// </summary>
        private SoilProfile2D profile2D;
        private SurfaceLine2 surfaceLine;
        /// <summary>
        /// Read only by SearchXcoordinateOfEndOfUpliftAtPolderSide. CreateGrid refreshes it from
        /// the model before any grid is built.
        /// </summary>
        private Waternet waternet;

        /// <summary>
        /// Creates a default grid.
        /// </summary>
        public RTOCalculationgrid() {}

        /// <summary>
        /// Creates a new grid with the specified parameters.
        /// </summary>
        /// <param name="stabilityModel">The StabilityModel.</param>
        public RTOCalculationgrid(StabilityModel stabilityModel)
        {
            // Stores references to the model's own profile, surface line and waternet, so later
            // changes to the surface line act on the model's data.
            profile2D = stabilityModel.SoilProfile;
            surfaceLine = stabilityModel.SurfaceLine2;
            waternet = stabilityModel.GeotechnicsData.CurrentWaternet;
            // Removes points with a NaN coordinate from the model's surface line in place.
            // Interpolation and segment searches further on would otherwise meet undefined
            // coordinates.
            RemoveNaNFromSurfaceLinePoints(surfaceLine);
            // Only the Inwards orientation selects the inward grid. Every other orientation leads
            // UpdateBishopGrid to the outward grid.
            InwardStability = stabilityModel.SlipCircle.Orientation == GridOrientation.Inwards;
        }

        /// <summary>
        /// Indicates whether the grid is used for inside or outside stability calculations.
        /// </summary>
        public bool InwardStability { get; set; }


        /// <summary>
        /// Gets and sets the surface line.
        /// </summary>
        public SurfaceLine2 SurfaceLine
        {
            get { return surfaceLine; }
            set { surfaceLine = value; }
        }

        /// <summary>
        /// Sets the soil profile 2D.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void SetSoilProfile2D(SoilProfile2D profile)
        {
            profile2D = profile;
        }

        /// <summary>
        /// Does the determine outward bishop grid
        /// </summary>
        /// <param name="slipCircle">The slip circle</param>
        public void DetermineOutwardBishopGrid(SlipCircle slipCircle)
        {
            //outside
            var innerToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver);
            // Here innerToe holds the river-side crest point, toeS the river-side toe and outerToe
            // the polder-side crest. The grid lies over the river slope, between the toe on the
            // left and the crest on the right.
            var toeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            var outerToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);

            //Find xMiddle
            double xMiddle = (outerToe.X + innerToe.X)/2;
            // The grid's right edge is the river-side crest. Its bottom starts 1 m above the crest
            // level unless an outside shoulder replaces it below.
            slipCircle.SlipCircleGrid.GridXRight = innerToe.X;
            slipCircle.SlipCircleGrid.GridZBottom = innerToe.Z + 1.0;

            const double fracLastLayerThickness = 0.0;

            // This check also assigns dikeShoulderLeft, which the next line reads, so the call has
            // to come first.
            if (IsOutsideShoulderPresent())
            {
                // Takes the ShoulderTopOutside level. For example, with the crest at 5 and the
                // shoulder top at 2, the grid bottom becomes 2 instead of 6.
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderLeft.Z;
            }

            slipCircle.SlipCircleGrid.GridXLeft = toeS.X;
            // The grid height equals the depth from the river crest down to the top of the
            // pleistocene layer under the midpoint of the two crests. With the crest at 5 and that
            // top at −10, dzExcavation is 15, and a bottom of 6 gives a top of 21.
            double dzExcavation = innerToe.Z - GetTopPleistoceen(xMiddle) + fracLastLayerThickness;
            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + dzExcavation;

            // The tangent lines run from 2 m above the river toe down to the lower of the toe
            // level and the pleistocene top. If the profile has no layers there, GetTopPleistoceen
            // gives NaN, and Math.Min then also yields NaN.
            slipCircle.SlipCircleTangentLine.TangentLineZTop = toeS.Z + 2;
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Min(GetTopPleistoceen(xMiddle), toeS.Z);
        }

        /// <summary>
        /// Updates the default calculation grid.
        /// </summary>
        /// <param name="slipCircle">The SlipCircle.</param>
        public void UpdateBishopGrid(SlipCircle slipCircle)
        {
            // The grid is written straight into slipCircle's grid and tangent objects, so a
            // missing circle cannot be recovered.
            if (slipCircle == null)
            {
                throw new ArgumentNullException("slipCircle");
            }

            // Both grid routines read characteristic points from SurfaceLine, so nothing can be
            // computed without one.
            if (SurfaceLine == null)
            {
                throw new InvalidOperationException(
                    "Grid can not be generated / updated when surface line is not present.");
            }

            // InwardStability is set by the constructor or by UpdateUpliftGrid. UpdateUpliftGrid
            // forces it to true before calling this method.
            if (InwardStability)
            {
                DetermineInwardBishopGrid(slipCircle);
            }
            else
            {
                DetermineOutwardBishopGrid(slipCircle);
            }

            // Each interval count is the rounded span in metres, but never less than 2, and it is
            // 0 when the span is within 0.001. For example, GridXLeft 10 and GridXRight 22.6 give
            // round(12.6) = 13. A span of 1.2 rounds to 1 and is raised to 2. Math.Round rounds
            // halves to even here, so 2.5 becomes 2.
            slipCircle.SlipCircleGrid.XIntervalNumber = 0;
            if (Math.Abs(slipCircle.SlipCircleGrid.GridXLeft - slipCircle.SlipCircleGrid.GridXRight) > 0.001)
            {
                slipCircle.SlipCircleGrid.XIntervalNumber =
                    (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleGrid.GridXRight -
                                                       slipCircle.SlipCircleGrid.GridXLeft)), 2);
            }

            // The vertical count follows the same rule. A NaN height fails the 0.001 test and
            // leaves the count at 0.
            slipCircle.SlipCircleGrid.ZIntervalNumber = 0;
            if (Math.Abs(slipCircle.SlipCircleGrid.GridZTop - slipCircle.SlipCircleGrid.GridZBottom) > 0.001)
            {
                slipCircle.SlipCircleGrid.ZIntervalNumber =
                    (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleGrid.GridZTop -
                                                       slipCircle.SlipCircleGrid.GridZBottom)), 2);
            }

            // The tangent-line count has a minimum of 3 instead of 2. For example, a 2.4 m range
            // rounds to 2 and is raised to 3.
            slipCircle.SlipCircleTangentLine.TangentLineNumber = 0;
            if (Math.Abs(slipCircle.SlipCircleTangentLine.TangentLineZTop - slipCircle.SlipCircleTangentLine.TangentLineZBottom) > 0.001)
            {
                slipCircle.SlipCircleTangentLine.TangentLineNumber =
                    (int) Math.Max(Math.Round(Math.Abs(slipCircle.SlipCircleTangentLine.TangentLineZTop -
                                                       slipCircle.SlipCircleTangentLine.TangentLineZBottom)), 3);
            }
        }

        /// <summary>
        /// Sets the x-range where a slip plane may enter the surface. XEntryMin is the river toe.
        /// XEntryMax is where the surface crosses the level halfway between the polder-side crest
        /// and the polder toe.
        /// </summary>
        public void CreateZone(StabilityModel model)
        {
            // Initialization of axis intersection points
            model.SlipPlaneConstraints.XEntryMin = double.NaN;
            // Both limits start as NaN and stay NaN when the characteristic points they need are
            // not defined.
            model.SlipPlaneConstraints.XEntryMax = double.NaN;

            if (surfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver))
            {
                model.SlipPlaneConstraints.XEntryMin =
                    surfaceLine.CharacteristicPoints.GetGeometryPoint(
                        CharacteristicPointType.DikeToeAtRiver).X;
            }

            // XEntryMax needs both the polder-side crest and the polder toe. If either is missing,
            // it stays NaN.
            if (surfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) && surfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder))
            {
                var outerToe = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
                var outerDitchTop = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);

                // For example, a crest at 6 and a toe at 0 give zPolder 3.
                double zPolder = 0.5 * (outerToe.Z + outerDitchTop.Z);

                if (surfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseInside))
                {
                    var polderLevel = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    // polderLevel is the same DikeToeAtPolder point used for zPolder. Because
                    // zPolder is the mean of the two levels, this test holds exactly when the
                    // crest lies below the toe. In that case the toe's x is used directly.
                    if (zPolder < polderLevel.Z)
                    {
                        model.SlipPlaneConstraints.XEntryMax = polderLevel.X;
                    }
                    else
                    {
                        // Otherwise the limit is where the surface between crest and toe crosses
                        // zPolder. It is NaN if no such segment is found.
                        model.SlipPlaneConstraints.XEntryMax = FindXAtSurface(outerToe.X, outerDitchTop.X, zPolder);
                    }
                }
                else
                {
                    // Without an inside shoulder, the crossing search is the only route to
                    // XEntryMax.
                    model.SlipPlaneConstraints.XEntryMax = FindXAtSurface(outerToe.X, outerDitchTop.X, zPolder);
                }
            }
        }

        /// <summary>
        /// Updates the default calculation grid.
        /// </summary>
        public void CreateGrid(StabilityModel model)
        {
            // Without soil surfaces there is no profile to read layer tops from, so the slip
            // planes are left as they are.
            if (!model.SoilProfile.Surfaces.Any())
            {
                return;
            }

            var autoGenerateGeneticSpencer = false;
            // Only Bishop, Uplift and FellenniusSpencer can enable automatic generation. Any other
            // option leaves the flag false, and the method does nothing further.
            switch (model.ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Uplift:
                    autoGenerateGeneticSpencer = model.SlipCircle.Auto;
                    break;

                case ModelOptions.FellenniusSpencer:
                    autoGenerateGeneticSpencer = model.AutoGenerateGeneticSpencer;
                    break;
            }

            if (autoGenerateGeneticSpencer)
            {
                // The waternet is read again here because the uplift search in UpdateUpliftGrid
                // needs the model's current waternet, not the one captured at construction.
                waternet = model.GeotechnicsData.CurrentWaternet;

                if (!StabilityModelHasLayers(model))
                {
                    return;
                }
                // With these search algorithms, only FellenniusSpencer produces anything. Bishop
                // and Uplift grids are built only for the Grid algorithm below.
                if (model.SearchAlgorithm == SearchAlgorithm.Genetic ||
                    model.SearchAlgorithm == SearchAlgorithm.LevenbergMarquardt ||
                    model.SearchAlgorithm == SearchAlgorithm.GeneticAndLevenbergMarquardt)
                {
                    switch (model.ModelOption)
                    {
                        case ModelOptions.FellenniusSpencer:
                            UpdateSpencerGA(model);
                            break;
                    }
                }
                else if (model.SearchAlgorithm == SearchAlgorithm.Grid)
                {
                    // Each option writes a different target: the slip circle, the Uplift-Van
                    // planes, or the first two entries of SlipPlanes.
                    switch (model.ModelOption)
                    {
                        case ModelOptions.Bishop:
                            UpdateBishopGrid(model.SlipCircle);
                            break;
                        case ModelOptions.Uplift:
                            UpdateUpliftGrid(model.SlipPlaneUpliftVan);
                            break;
                        case ModelOptions.FellenniusSpencer:
                            UpdateSpencerGA(model);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Generates the Spencer GreenHouseSlipPlane based on the IsHighSlipPlanes property
        /// </summary>
        /// <param name="model">The StabilityModel</param>
        public void GenerateSpencerSlipPlanes(StabilityModel model)
        {
            // Unlike UpdateSpencerGA, this method does not first check that the profile has layers
            // under the crest. It builds the planes directly.
            if (model.IsHighSlipPlanes)
            {
                CreateInwardSpencerPlanesHigh(model);
            }
            else
            {
                CreateInwardSpencerPlanesLow(model);
            }
        }

        /// <summary>
        /// Create or replace the slipPlanes, if target is StabilityModel
        /// </summary>
        /// <param name="target">The object</param>
        public void ReplaceSlipPlanesObject(object target)
        {
            // Any other target type is ignored without notice.
            if (target is StabilityModel)
            {
                ReplaceSlipPlanes(target as StabilityModel);
            }
        }

        /// <summary>
        /// Replace the slipPlanes with new ones
        /// </summary>
        /// <param name="stabilityModel">The model</param>
        public void ReplaceSlipPlanes(StabilityModel stabilityModel)
        {
            //the QUADT filed library has a restriction not let any model function relay on views. 
            //therefor this code is nested in the DataEventPublisher.InvokeWithoutPublishingEvents
            //otherwise it will cause a crash when the function is run from the QUADT.
            DataEventPublisher.BeforeChange(this, "SlipPlanes");

            // Before any recalculation, the model is left with exactly one default-named slip
            // plane. This is also the state restored after a failure.
            ResetSlipPlanes(stabilityModel);

            // Without a surface line no grid is attempted, but the reset above and both change
            // notifications still take place.
            if (stabilityModel.SurfaceLine2 != null)
            {
                Action calculationgrid =
                    () =>
                    {
                        try
                        {
                            // A new instance is built from the model rather than reusing this one.
                            // Its constructor strips NaN points from the model's surface line
                            // before CreateGrid runs.
                            var rtoCalculationgrid = new RTOCalculationgrid(stabilityModel);
                            rtoCalculationgrid.CreateGrid(stabilityModel);
                            // Every slip plane, including ones created during grid generation,
                            // gets the same translated default name.
                            foreach (
                                var s in
                                    stabilityModel.SlipPlanes)
                            {
                                s.Name = LocalizationManager.GetTranslatedText(typeof (StabilityDikeLocationInfo), "SlipPlane");
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception during generation falls back to the single default
                            // slip plane.
                            ResetSlipPlanes(stabilityModel);
                            // The error is logged only when the surface line has characteristic
                            // points and the profile has surfaces. Missing input is therefore not
                            // reported as an error.
                            if (stabilityModel.SurfaceLine2.CharacteristicPoints.Any() && stabilityModel.SoilProfile.Surfaces.Any())
                            {
                                LogMessage logMessage = new LogMessage(LogMessageType.Error, this,
                                    string.Format(LocalizationManager.GetTranslatedText(typeof (StabilityDikeLocationInfo),
                                        "CannotCreateSlipPlanes")));
                                // Messages are compared by text, so repeated failures add only one
                                // entry to the log.
                                if (LogManager.Messages.All(m => m.Message != logMessage.Message))
                                {
                                    LogManager.Add(logMessage);   
                                }
                            }
                        }
                    };

                // Change events raised while the grid is built are suppressed. Listeners get only
                // the single BeforeChange/AfterChange pair around this block.
                DataEventPublisher.InvokeWithoutPublishingEvents(calculationgrid);
            }

            // AfterChange is sent whether generation succeeded, failed or was skipped.
            DataEventPublisher.AfterChange(this, "SlipPlanes");
        }

        /// <summary>
        /// Gets the top pleistoceen.
        /// </summary>
        /// <param name="x">The x-coordinate.</param>
        /// <returns>The z-coordinate of the top pleistogeen</returns>
        private double GetTopPleistoceen(double x)
        {
            // Takes the vertical soil column at x and returns the top level of the unbroken run of
            // aquifer layers at the end of the layer list.
            var profile = profile2D.GetSoilProfile1D(x);
            // An empty column gives NaN, which the callers turn into NaN grid values or an early
            // return.
            if (profile.Layers.Count == 0)
            {
                return double.NaN;
            }
            // The last layer's top is the starting value, and its own aquifer flag is never
            // checked.
            var top = profile.Layers[profile.LayerCount - 1].TopLevel;
            // The loop walks back from the second-to-last layer. At the first non-aquifer layer,
            // it returns the top of the layer after it. For [clay, sand, sand] this gives
            // Layers[1].TopLevel. If every layer is an aquifer, no break occurs and the last
            // layer's top is returned.
            for (var i = profile.LayerCount - 2; i > -1; i--)
            {
                if (!profile.Layers[i].IsAquifer)
                {
                    top = profile.Layers[i + 1].TopLevel;
                    break;
                }

            }
            return top;
        }

        /// <summary>
        /// Determines whether inside shoulder is present.
        /// </summary>
        /// <returns>Returns whether inside shoulder is present.</returns>
        private bool IsInsideShoulderPresent()
        {
            // A shoulder counts as present only if both points are defined and the base lies
            // strictly left of the top. Coinciding points do not count.
            var present = false;
            // Both fields are overwritten here, with null when a point is undefined. Any earlier
            // value from the outside check is lost.
            dikeShoulderLeft = surfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseInside)
                                   ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                                       CharacteristicPointType.ShoulderBaseInside)
                                   : null;
            dikeShoulderRight = surfaceLine.IsDefined(CharacteristicPointType.ShoulderTopInside)
                                    ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                                        CharacteristicPointType.ShoulderTopInside)
                                    : null;

            //both characteristic points have to be different
            if (dikeShoulderLeft != null && dikeShoulderRight != null)
            {
                present = (dikeShoulderLeft.X < dikeShoulderRight.X);
            }

            return present;
        }

        /// <summary>
        /// Determines whether ditch is present.
        /// </summary>
        /// <returns>Returns whether ditch is present.</returns>
        private bool IsDitchPresent()
        {
            var present = false;
            // The ditch is judged by its polder-side top and bottom only. The ditchTop field keeps
            // the top point for later use.
            ditchTop = surfaceLine.IsDefined(CharacteristicPointType.DitchPolderSide)
                           ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                               CharacteristicPointType.DitchPolderSide)
                           : null;
            var bottomDitch = surfaceLine.IsDefined(CharacteristicPointType.BottomDitchPolderSide)
                                  ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                                      CharacteristicPointType.BottomDitchPolderSide)
                                  : null;

            // Defined points with a NaN x still count as no ditch.
            if (ditchTop != null && bottomDitch != null &&
                !double.IsNaN(ditchTop.X) && !double.IsNaN(bottomDitch.X))
            {
                present = true;
            }

            return present;
        }

        /// <summary>
        /// Determines whether channel is present.
        /// </summary>
        /// <returns>Returns whether channel is present.</returns>
        private bool IsChannelPresent()
        {
            return surfaceLine.IsDefined(CharacteristicPointType.InsertRiverChannel);
        }

        /// <summary>
        /// Determines whether outside shoulder is present.
        /// </summary>
        /// <returns>Returns whether outside shoulder is present.</returns>
        private bool IsOutsideShoulderPresent()
        {
            // Mirrors the inside check, but dikeShoulderLeft gets ShoulderTopOutside and
            // dikeShoulderRight gets ShoulderBaseOutside. Again, both fields are overwritten on
            // every call.
            var present = false;
            dikeShoulderLeft = surfaceLine.IsDefined(CharacteristicPointType.ShoulderTopOutside)
                                   ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                                       CharacteristicPointType.ShoulderTopOutside)
                                   : null;
            dikeShoulderRight = surfaceLine.IsDefined(CharacteristicPointType.ShoulderBaseOutside)
                                    ? surfaceLine.CharacteristicPoints.GetGeometryPoint(
                                        CharacteristicPointType.ShoulderBaseOutside)
                                    : null;

            //both characteristic points have to be different
            if (dikeShoulderLeft != null && dikeShoulderRight != null)
            {
                present = (dikeShoulderLeft.X < dikeShoulderRight.X);
            }

            return present;
        }

        /// <summary>
        /// Mirror of the outward grid for the polder side. The grid spans from the polder-side
        /// crest to the polder toe, and its height is the crest's depth above the pleistocene top
        /// under the midpoint of both crests.
        /// </summary>
        private void DetermineInwardBishopGrid(SlipCircle slipCircle)
        {
            var innerToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtPolder);
            var outerToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeToeAtPolder);
            var toeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver);

            //Find xMiddle
            double xMiddle = (innerToe.X+toeS.X)/2;
            // Here innerToe is the polder-side crest, outerToe the polder toe and toeS the
            // river-side crest.
            slipCircle.SlipCircleGrid.GridXLeft = innerToe.X;
            slipCircle.SlipCircleGrid.GridZBottom = innerToe.Z + 1.0;

            const double fracLastLayerThickness = 0.0;
            // This call assigns dikeShoulderRight, which the next line reads, so it must come
            // first.
            if (IsInsideShoulderPresent())
            {
                // An inside shoulder moves the grid bottom to the ShoulderTopInside level instead
                // of 1 m above the crest.
                slipCircle.SlipCircleGrid.GridZBottom = dikeShoulderRight.Z;
            }

            // For example, a crest at 4 and a pleistocene top at −8 give a 12 m high grid above
            // its bottom.
            double dzExcavation = innerToe.Z - GetTopPleistoceen(xMiddle) + fracLastLayerThickness;
            slipCircle.SlipCircleGrid.GridZTop = slipCircle.SlipCircleGrid.GridZBottom + dzExcavation;
            slipCircle.SlipCircleGrid.GridXRight = outerToe.X;

            // The tangent lines run from 2 m above the polder toe down to the lower of the toe
            // level and the pleistocene top.
            slipCircle.SlipCircleTangentLine.TangentLineZTop = outerToe.Z + 2;
            slipCircle.SlipCircleTangentLine.TangentLineZBottom = Math.Min(GetTopPleistoceen(xMiddle), outerToe.Z);
        }

        private void UpdateUpliftGrid(SlipPlaneUpliftVan slipPlaneUpliftVan)
        {
            // This switches the instance to inward mode for good, so a later UpdateBishopGrid on
            // the same instance also builds the inward grid.
            InwardStability = true;
            // The left Uplift-Van grid reuses the inward Bishop grid, built on a throwaway circle
            // so the model's own slip circle is left untouched.
            var tmpBishopGrid = new SlipCircle();
            //calculate grid as if it is bishop inward stability
            UpdateBishopGrid(tmpBishopGrid);

            // set slip circle grid for left part
            slipPlaneUpliftVan.SlipPlaneLeftGrid = tmpBishopGrid.SlipCircleGrid;

            //decrease by 1.5 the levels and number of steps for the small grid
            slipPlaneUpliftVan.SlipPlaneLeftGrid.XIntervalNumber =
                (int) Math.Max(
                    Math.Round(
                        Math.Abs(
                            (slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight -
                             slipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft)/1.5)), 2);
            // Both counts from UpdateBishopGrid are replaced by the span divided by 1.5 and
            // rounded, with a minimum of 2. For example, a 12 m width gives 8 intervals and a 2 m
            // width gives round(1.33) = 1, raised to 2.
            slipPlaneUpliftVan.SlipPlaneLeftGrid.ZIntervalNumber =
                (int) Math.Max(
                    Math.Round(
                        Math.Abs(
                            (slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop -
                             slipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom)/1.5)), 2);

            // set slip circle grid for right part
            var rightSlipPlane = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeToeAtPolder);
            // This is the SurfaceLevelInside point. It is the furthest x the right grid may reach
            // when no ditch or uplift limit applies.
            var trueRiverToe = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelInside);
            // This is the DitchDikeSide point, used as the right grid's far corner when
            // IsDitchPresent finds a polder-side ditch.
            var bottomDitch = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DitchDikeSide);
            // The right grid always starts at the polder toe.
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft = rightSlipPlane.X;
            // The ditch branch takes both the far x and the bottom level from the dike-side ditch
            // top.
            if (IsDitchPresent())
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = bottomDitch.X;
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = bottomDitch.Z;
            }
            else
            {
                //limit by the uplift at polder side
                var endOfUpliftX = SearchXcoordinateOfEndOfUpliftAtPolderSide();
                // A search result equal to SurfaceLevelInside means the search found no end of
                // uplift. The grid is then capped at 8 m past the toe, but not beyond that point.
                // For example, a toe at 30 and a surface-level point at 50 give 38.
                if (Math.Abs(endOfUpliftX - trueRiverToe.X) < 0.001)
                {
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = Math.Min(rightSlipPlane.X + 8,
                                                                                trueRiverToe.X);
                }
                else
                {
                    // Otherwise the grid ends where the uplift search stopped.
                    slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = endOfUpliftX;
                }
                // Without a ditch, the right grid's bottom is the polder toe level.
                slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = rightSlipPlane.Z;
            }
            // The right grid is always 4 m high.
            slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop = slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom + 4;

            // Determine grid interval number for x-axis
            slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber = 0;
            // The x count is half the width, rounded, with a minimum of 2. For example, 9 m gives
            // round(4.5) = 4 by half-to-even rounding. There is no Abs here, so a right edge left
            // of the left edge gives a negative quotient and ends at 2.
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft - slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight) > 0.001)
            {
                slipPlaneUpliftVan.SlipPlaneRightGrid.XIntervalNumber =
                    (int)Math.Max(Math.Round((slipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight -
                                       slipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft) / 2), 2);
            }

            // Determine grid interval number for z-axis
            slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 0;
            if (Math.Abs(slipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop - slipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom) > 0.001)
            {
                // With a fixed 4 m height, the z count is 2 whenever the bottom level is a number.
                slipPlaneUpliftVan.SlipPlaneRightGrid.ZIntervalNumber = 2;
            }

            // Automatic boundaries with at most 1 m spacing are set on SlipCircleTangentLine. The
            // boundary update below is called on SlipPlaneTangentLine.
            slipPlaneUpliftVan.SlipCircleTangentLine.AutomaticAtBoundaries = true;
            slipPlaneUpliftVan.SlipCircleTangentLine.MaxSpacingBetweenBoundaries = 1.0;
            slipPlaneUpliftVan.SlipPlaneTangentLine.UpdateBoundaries();

            // The bottom is taken from the BoundaryHeights element that Max() selects and the top
            // from the one Min() selects, using the elements' own ordering.
            slipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZBottom =
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Max().Height;
            slipPlaneUpliftVan.SlipCircleTangentLine.TangentLineZTop =
                slipPlaneUpliftVan.SlipCircleTangentLine.BoundaryHeights.Min().Height;
        }

        private void RemoveNaNFromSurfaceLinePoints(SurfaceLine2 line)
        {
            if (line != null)
            {
                // The NaN points are gathered into a list first because removing them while
                // enumerating the point collection would fail.
                var notDefined =
                    line.Geometry.Points.Where(p => (double.IsNaN(p.X) || double.IsNaN(p.Z))).ToList();
                foreach (var geometryPoint in notDefined)
                {
                    line.Geometry.Points.Remove(geometryPoint);
                }
            }
        }

        /// <summary>
        /// Returns the x where the surface line crosses the given level, within [startX, endX]. It
        /// returns NaN if no segment qualifies.
        /// </summary>
        private double FindXAtSurface(double startX, double endX, double level)
        {
            var xAt = double.NaN;
            // Segments are taken from start indices 0 to Count−3, so the segment between the last
            // two points is not examined.
            for (var i = 0; i < surfaceLine.Geometry.Count - 2; i++)
            {
                // A segment qualifies only if it lies wholly inside the window: its start at or
                // right of startX and its end at or left of endX.
                if (surfaceLine.Geometry.Points[i].X >= startX && surfaceLine.Geometry.Points[i + 1].X <= endX)
                {
                    // The level must lie between the segment's two z values, ends included. The
                    // first matching segment wins.
                    if (Math.Max(surfaceLine.Geometry.Points[i].Z, surfaceLine.Geometry.Points[i + 1].Z) >= level
                        && (Math.Min(surfaceLine.Geometry.Points[i].Z, surfaceLine.Geometry.Points[i + 1].Z) <=
                            level))
                    {
                        // The crossing x is interpolated from the segment's two points at the
                        // requested level.
                        xAt = Routines2D.LinInpolY(surfaceLine.Geometry.Points[i].Z,
                                                   surfaceLine.Geometry.Points[i].X,
                                                   surfaceLine.Geometry.Points[i + 1].Z,
                                                   surfaceLine.Geometry.Points[i + 1].X, level);
                        break;
                    }
                }
            }
            return xAt;
        }

        private static bool StabilityModelHasLayers(StabilityModel model)
        {
            return model.SoilProfile.Surfaces.Any();
        }

        /// <summary>
        /// Finds the inner Spencer GreenHouseSlipPlane if IsHighSlipPlanes is false.
        /// </summary>
        /// <param name="innerSlipPlane">The inner GreenHouseSlipPlane to set.</param>
        private void CreateInwardSpencerInnerSlipPlaneLow(GeometryPointString innerSlipPlane)
        {
            // The existing points of the passed plane are cleared and rebuilt in place. The
            // caller's object receives the new points.
            innerSlipPlane.Points.Clear();

            var innerSlipPlaneFirstPoint = new GeometryPoint();
            var innerSlipPlaneLastPoint = new GeometryPoint();
            //Find Toe
            var xToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeTopAtPolder);
            //Find ToeS
            var xToeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            //Find x outerToe
            var xOuterToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DitchDikeSide);

            // The plane starts halfway between the polder-side crest and the shoulder base when
            // there is an inside shoulder, otherwise halfway between the crest and the polder toe.
            if (IsInsideShoulderPresent())
            {
                // The presence check already loaded this point; it is read again from the
                // characteristic points.
                dikeShoulderLeft = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.ShoulderBaseInside);
                innerSlipPlaneFirstPoint.X = 0.5*(xToe.X + dikeShoulderLeft.X);
            }
            else
            {
                var topPleistoceen =
                    surfaceLine.CharacteristicPoints.GetGeometryPoint(
                        CharacteristicPointType.DikeToeAtPolder);
                innerSlipPlaneFirstPoint.X = 0.5*(xToe.X + topPleistoceen.X);
            }

            // The start point is placed exactly on the surface.
            innerSlipPlaneFirstPoint.Z = surfaceLine.Geometry.GetZAtX(innerSlipPlaneFirstPoint.X);
            innerSlipPlane.Points.Add(innerSlipPlaneFirstPoint);

            // The end lies 5 m past the polder toe, but not beyond the dike-side ditch top when a
            // ditch is present. For example, a toe at 30 and a ditch top at 33 give 33.
            if (IsDitchPresent())
            {
                innerSlipPlaneLastPoint.X = Math.Min(xToeS.X + 5, xOuterToe.X);
            }
            else
            {
                innerSlipPlaneLastPoint.X = xToeS.X + 5;
            }

            innerSlipPlaneLastPoint.Z = surfaceLine.Geometry.GetZAtX(innerSlipPlaneLastPoint.X);
            // This is the soil thickness above the pleistocene top at the end point. Half of it
            // sets the depth of the plane's bottom.
            double thicknessLastLayer = (innerSlipPlaneLastPoint.Z -
                                         GetTopPleistoceen(innerSlipPlaneLastPoint.X));

            //check if circle is below ditch top
            bool lastPointIsBelowDitchTop =
                (((innerSlipPlaneFirstPoint.X + innerSlipPlaneFirstPoint.Z) -
                  (innerSlipPlaneLastPoint.Z - thicknessLastLayer/2)) > innerSlipPlaneLastPoint.X);

            //find concave point
            var middlePoint = new GeometryPoint();
            // The test checks where a 1:1 line down from the start point reaches mid-depth, last.Z
            // − t/2. If that x is beyond the end point, the bottom starts halfway between start
            // and end; otherwise it starts at that crossing. For example, start (20, 4), end (30,
            // 0) and t = 4 give mid-depth −2 and a crossing at x 20 + 4 + 2 = 26.
            if (lastPointIsBelowDitchTop)
            {
                middlePoint.X = (innerSlipPlaneFirstPoint.X + innerSlipPlaneLastPoint.X)/2;
            }
            else
            {
                middlePoint.X = innerSlipPlaneFirstPoint.X + innerSlipPlaneFirstPoint.Z -
                                (innerSlipPlaneLastPoint.Z - thicknessLastLayer/2);
            }
            // The middle point always sits at half the last layer's thickness below the end point.
            middlePoint.Z = innerSlipPlaneLastPoint.Z - thicknessLastLayer/2;

            // This selects the shape. The 1:1 slope plus a flat bottom is used when the middle
            // point stays at least t/2 before the end; otherwise the V-shape in the else branch is
            // used. In the example, 26 is not beyond 30 − 2 = 28.
            bool middlePointIsBeyondLastLayer = middlePoint.X > innerSlipPlaneLastPoint.X - thicknessLastLayer/2;

            //create smooth curve

            if (!middlePointIsBeyondLastLayer)
            {
                //add point m1 on the slope
                double dz = (innerSlipPlaneFirstPoint.Z - middlePoint.Z)/5;
                // The slope is split into five equal steps, so the fifth point lands exactly on
                // the middle point. In the example, each step is 1.2 across and 1.2 down.
                double dx = (middlePoint.X - innerSlipPlaneFirstPoint.X)/5;

                for (int n = 1; n < 6; n++)
                {
                    GeometryPoint m1 = new GeometryPoint();
                    m1.X = innerSlipPlaneFirstPoint.X + n*dx;
                    m1.Z = innerSlipPlaneFirstPoint.Z - n*dz;
                    innerSlipPlane.Points.Add(m1);
                }

                //calculate extreme bottom point of intermediate 
                var extremeMinBottomPoint = new GeometryPoint();
                // With no thickness (or a negative one), the bottom point stays at the end level,
                // two thirds of the way from middle to end. Otherwise it lies t/2 before the end
                // and t/2 below it, which is (28, −2) in the example.
                if (thicknessLastLayer < 1.0e-9)
                {
                    extremeMinBottomPoint.X = innerSlipPlaneLastPoint.X -
                                              ((innerSlipPlaneLastPoint.X - middlePoint.X)/3);
                    extremeMinBottomPoint.Z = innerSlipPlaneLastPoint.Z;
                }
                else
                {
                    extremeMinBottomPoint.X = innerSlipPlaneLastPoint.X - thicknessLastLayer/2;
                    extremeMinBottomPoint.Z = innerSlipPlaneLastPoint.Z - thicknessLastLayer/2;
                }

                //Add intermmediate point m2
                var intermediatePoint = new GeometryPoint();
                // An extra point halfway along the flat bottom. In the example, it is (27, −2).
                intermediatePoint.X = (middlePoint.X + extremeMinBottomPoint.X)/2;
                intermediatePoint.Z = extremeMinBottomPoint.Z;
                innerSlipPlane.Points.Add(intermediatePoint);

                innerSlipPlane.Points.Add(extremeMinBottomPoint);
            }
            else
            {
                //add points on the slope
                var newMiddlePoint = new GeometryPoint();
                // A 1:1 line falling from the start and a 1:1 line rising to the end meet at this
                // x. For start (20, 4) and end (24, 0), that gives x 24, z −4.
                newMiddlePoint.X = (innerSlipPlaneFirstPoint.Z + innerSlipPlaneFirstPoint.X -
                                    innerSlipPlaneLastPoint.Z + innerSlipPlaneLastPoint.X)/2;
                newMiddlePoint.Z = innerSlipPlaneLastPoint.Z - (innerSlipPlaneLastPoint.X - newMiddlePoint.X);

                var extremeMinBottomPoint = new GeometryPoint();
                // The bottom point is halfway between the V's tip and the end point.
                extremeMinBottomPoint.X = (innerSlipPlaneLastPoint.X + newMiddlePoint.X)/2;
                extremeMinBottomPoint.Z = (innerSlipPlaneLastPoint.Z + newMiddlePoint.Z)/2;
                double slopeLength = (newMiddlePoint.X - innerSlipPlaneFirstPoint.X);

                // Six equal 1:1 steps from the start. The sixth reaches the V's tip because x and
                // z change by the same amount.
                for (int n = 1; n < 7; n++)
                {
                    GeometryPoint m1 = new GeometryPoint();
                    m1.X = innerSlipPlaneFirstPoint.X + n*(slopeLength/6);
                    m1.Z = innerSlipPlaneFirstPoint.Z - n*(slopeLength/6);
                    innerSlipPlane.Points.Add(m1);
                }
                innerSlipPlane.Points.Add(extremeMinBottomPoint);
            }

            //last point of curve
            innerSlipPlane.Points.Add(innerSlipPlaneLastPoint);

            // Points that came out above the ground are pushed back under it before listeners are
            // told the point list changed.
            innerSlipPlane = EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
            //CB update the slipplane
            DataEventPublisher.DataListModified(
                innerSlipPlane.Points);
        }

        /// <summary>
        /// Finds the inner Spencer GreenHouseSlipPlane if IsHighSlipPlanes is true.
        /// </summary>
        /// <param name="innerSlipPlane">The inner GreenHouseSlipPlane to set.</param>
        private void CreateInwardSpencerInnerSlipPlaneHigh(GeometryPointString innerSlipPlane)
        {
            // The high inner plane runs from a point one third up the polder-side slope down to
            // the polder toe. Its points are added in that order: upper point first, toe last.
            innerSlipPlane.Points.Clear();

            var innerSlipPlaneFirstPoint = new GeometryPoint();
            var innerSlipPlaneLastPoint = new GeometryPoint();

            //Find Toe
            var xToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeTopAtPolder);
            //Find ToeS

            var xToeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeToeAtPolder);

            var xOuterCrest = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver);

            //find x-coordinate where slipPlane cuts surfaceline first time
            var innerToeZ = xToe.Z;
            var toeZ = xToeS.Z;

            // A third of the height from toe to crest. For example, a crest at 6 and a toe at 0
            // give dz 2.
            var dz = (innerToeZ - toeZ)/3;
            // The polder toe is the plane's final point.
            innerSlipPlaneFirstPoint.X = xToeS.X;
            innerSlipPlaneFirstPoint.Z = toeZ;
            // The upper point lies dz above the toe. Its x is where the surface reaches that
            // level, found with the river-side crest x passed as the reference.
            innerSlipPlaneLastPoint.Z = innerSlipPlaneFirstPoint.Z + (dz);
            innerSlipPlaneLastPoint.X = surfaceLine.Geometry.GetXAtZ(innerSlipPlaneLastPoint.Z, xOuterCrest.X);

            //for inside stability pick other point second point
            var outerSlipPlanePoint = new GeometryPoint();
            // A point one 1:1 step of dz to the right of the upper point. Its level is the surface
            // or the toe level, whichever is lower.
            outerSlipPlanePoint.X = innerSlipPlaneLastPoint.X + (innerSlipPlaneLastPoint.Z - innerSlipPlaneFirstPoint.Z);
            outerSlipPlanePoint.Z = Math.Min(surfaceLine.Geometry.GetZAtX(outerSlipPlanePoint.X), innerSlipPlaneFirstPoint.Z);

            //add second point of innerSlipPlane to property
            innerSlipPlane.Points.Add(innerSlipPlaneLastPoint);

            var innerSlipPlaneMiddlePoint = new GeometryPoint();
            // If that point lies past the toe, the middle point is taken halfway between the upper
            // point and the toe. Otherwise the stepped point itself becomes the middle.
            if (outerSlipPlanePoint.X > innerSlipPlaneFirstPoint.X)
            {
                // Currently the given point lies in the slope.              
                innerSlipPlaneMiddlePoint.X = (innerSlipPlaneLastPoint.X + innerSlipPlaneFirstPoint.X) / 2;
                innerSlipPlaneMiddlePoint.Z = Math.Min(surfaceLine.Geometry.GetZAtX(innerSlipPlaneMiddlePoint.X), innerSlipPlaneFirstPoint.Z);
            }
            else
            {
                // Currently the given point lies outside the slope.(top of the ditch)             
                innerSlipPlaneMiddlePoint = outerSlipPlanePoint;
            }

            // Six points from the upper point toward the middle. Absolute differences are used, so
            // x always grows and z always falls, and the sixth point matches the middle's offsets.
            for (int i = 1; i < 7; i++)
            {
                var intermediatePoint = new GeometryPoint();
                intermediatePoint.X = innerSlipPlaneLastPoint.X +
                                      (((double)i / 6) * Math.Abs(innerSlipPlaneMiddlePoint.X - innerSlipPlaneLastPoint.X));
                intermediatePoint.Z = innerSlipPlaneLastPoint.Z -
                                      (((double)i / 6) * Math.Abs(innerSlipPlaneMiddlePoint.Z - innerSlipPlaneLastPoint.Z));
                innerSlipPlane.Points.Add(intermediatePoint);
            }

            var endPoint = new GeometryPoint();
            // One more point halfway between the middle and the toe, no higher than the toe level.
            endPoint.X = (innerSlipPlaneMiddlePoint.X + innerSlipPlaneFirstPoint.X) / 2;
            endPoint.Z = Math.Min(surfaceLine.Geometry.GetZAtX(endPoint.X), innerSlipPlaneFirstPoint.Z);

            //add middle point of innerSlipPlane to property
            innerSlipPlane.Points.Add(endPoint);

            //add first point of innerSlipPlane to property
            innerSlipPlane.Points.Add(innerSlipPlaneFirstPoint);

            innerSlipPlane = EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(innerSlipPlane);
            //CB update the slipplane
            DataEventPublisher.DataListModified(
                innerSlipPlane.Points);
        }

        /// <summary>
        /// Finds the outer Spencer GreenHouseSlipPlane if IsHighSlipPlanes is false.
        /// </summary>
        /// <param name="outerSlipPlane">The outer GreenHouseSlipPlane to set.</param>
        private void CreateInwardSpencerOuterSlipPlaneLow(GeometryPointString outerSlipPlane)
        {
            // The low outer plane starts on the river slope, drops vertically under the river-side
            // crest and runs out toward the polder. Here toeS is the river-side crest and xToe is
            // the polder toe.
            outerSlipPlane.Points.Clear();

            // The result is kept in a local because it decides both the reach of last2Point and
            // whether hb stays 0.
            bool ditchPresent = IsDitchPresent();

            var toeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver);
            var xToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeToeAtPolder);
            var xOuterToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder);
            var xX =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DitchDikeSide);
            var xY =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.BottomDitchDikeSide);
            var xZ =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.BottomDitchPolderSide);
            var dtP1 =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DitchPolderSide);
            var trueToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelInside);

            // The reference point lies 5 m past the polder toe, but not beyond the dike-side ditch
            // top when there is a ditch.
            var last2Point = new GeometryPoint();

            double hb = 0.0;

            if (ditchPresent)
            {
                last2Point.X = Math.Min(xToe.X + 5, xX.X);
                last2Point.Z = surfaceLine.Geometry.GetZAtX(last2Point.X);
                // hb is the ditch depth, the mean of the two top levels minus the mean of the two
                // bottom levels. Without a ditch it stays 0.
                hb = (xX.Z + dtP1.Z)/2 - (xY.Z + xZ.Z)/2;
            }
            else
            {
                last2Point.X = xToe.X + 5;
                last2Point.Z = surfaceLine.Geometry.GetZAtX(last2Point.X);
            }

            // The thickness above the pleistocene top at the reference point. Below 2 m it
            // switches every choice that follows to the thin-layer case.
            double thicknessLastLayer = (last2Point.Z - GetTopPleistoceen(last2Point.X));

            double bt;
            // bt is the lowest level the plane may reach: 5 m below the polder toe for a thin
            // layer, otherwise 1 m below the pleistocene top.
            if (thicknessLastLayer < 2)
            {
                bt = xToe.Z - 5;
            }
            else
            {
                bt = GetTopPleistoceen(last2Point.X) - 1;
            }

            var last3Point = new GeometryPoint();

            // The far end of the plane, always kept at least 0.01 before SurfaceLevelInside. A
            // thin layer reaches 32.5 m past the toe.
            if (thicknessLastLayer < 2)
            {
                last3Point.X = Math.Min(xToe.X + 32.5, trueToe.X - 0.01);
                last3Point.Z = surfaceLine.Geometry.GetZAtX(last3Point.X);
            }
            else if (!ditchPresent || (ditchPresent && ((thicknessLastLayer/hb) > 5)))
            {
                // With a thicker layer and no ditch, or a ditch shallow against the layer, the
                // reach is 5.5 × (t + 1). For example, t = 3 gives 22 m. Without a ditch hb is 0
                // and t/hb is +∞, so the second test is not needed in that case.
                last3Point.X = Math.Min(xToe.X + 5.5*(thicknessLastLayer + 1), trueToe.X - 0.01);
                last3Point.Z = surfaceLine.Geometry.GetZAtX(last3Point.X);
            }
            else
            {
                // Otherwise the plane ends at the polder-side ditch bottom.
                last3Point.X = xZ.X;
                last3Point.Z = xZ.Z;
            }

            double dx;

            // dx is the horizontal run per metre of rise on the plane's outward part, steeper (1)
            // only for a thick layer in a relatively deep ditch. Without a ditch, t/hb is +∞ and
            // dx stays 2.5.
            if (thicknessLastLayer < 2)
            {
                dx = 2.5;
            }
            else if ((thicknessLastLayer/hb) < 5)
            {
                dx = 1;
            }
            else
            {
                dx = 2.5;
            }

            var polderToe = new GeometryPoint();
            polderToe.X = toeS.X;
            // Projects the far end back to the river crest x at slope 1/dx. For example,
            // last3Point (60, 0) with the crest x at 20 and dx 2.5 gives z −16.
            polderToe.Z = last3Point.Z - ((last3Point.X - toeS.X)/dx);

            double liftedThicknessLastLayer;
            // The vertical part is cut off at bt when the projection falls below it. With the
            // crest at 6 and bt −5, the drop is 11, so dz becomes 2.75.
            if (polderToe.Z < bt)
            {
                liftedThicknessLastLayer = toeS.Z - bt;
            }
            else
            {
                liftedThicknessLastLayer = toeS.Z - polderToe.Z;
            }

            double dz = liftedThicknessLastLayer/4;
            var tk3 = new GeometryPoint();
            tk3.X = toeS.X;
            tk3.Z = toeS.Z - dz;

            // Starting a quarter drop below the crest, the point steps up and to the left at 1:1
            // until it is higher than the highest surface point. This gives a line long enough to
            // cross the river slope.
            var riverLevel = new GeometryPoint();
            riverLevel.X = tk3.X;
            riverLevel.Z = tk3.Z;

            // Each step moves dz left and dz up, so the loop ends only once dz is positive.
            while (riverLevel.Z <= surfaceLine.Geometry.GetMaxZ())
            {
                riverLevel.X = riverLevel.X - dz;
                riverLevel.Z = riverLevel.Z + dz;
            }

            //make the line for the river
            var lineRiver = new Line(tk3, riverLevel);

            //apply the riverline to the dikefront and get the intersestion between those lines
            var startForPolygon =
                DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(surfaceLine, lineRiver);

            //set the startpoint for the polygon, this is needed for the startconstraint(#81)
            outerSlipPlane.Points.Add(startForPolygon);

            // Deep projection: three vertical points, then a curved bend to the level bt, then
            // along the 1/dx slope to the far end.
            if (polderToe.Z < bt)
            {
                // Points 1 to 3 of the four-part drop below the crest. Point 4 is replaced by the
                // bend below.
                for (int i = 1; i < 4; i++)
                {
                    GeometryPoint tk2 = new GeometryPoint();
                    tk2.X = toeS.X;
                    tk2.Z = toeS.Z - (i*dz);
                    outerSlipPlane.Points.Add(tk2);
                }

                var dxz = new GeometryPoint();
                dxz.Z = bt;
                // The point at level bt on the same 1/dx line through the far end.
                dxz.X = last3Point.X - (dx*(last3Point.Z - dxz.Z));
                var PolTest = new GeometryPoint();
                var dxTemp = dxz.X - toeS.X;
                var dxN = dxTemp/3;
                // PolTest and PolTest2 split the flat part at bt into thirds from the crest x.
                // PolTest1 rounds the corner halfway between the third vertical point and PolTest.
                PolTest.X = toeS.X + (dxN);
                PolTest.Z = dxz.Z;
                var PolTest1 = new GeometryPoint();
                PolTest1.X = (PolTest.X + toeS.X)/2;
                PolTest1.Z = (PolTest.Z + toeS.Z - 3*dz)/2;
                var PolTest2 = new GeometryPoint();
                PolTest2.X = PolTest.X + dxN;
                PolTest2.Z = dxz.Z;

                outerSlipPlane.Points.Add(PolTest1);
                outerSlipPlane.Points.Add(PolTest);
                outerSlipPlane.Points.Add(PolTest2);
                outerSlipPlane.Points.Add(dxz);
                outerSlipPlane.Points.Add(last3Point);
            }
            else
            {
                // Shallow projection: four vertical steps ending exactly at polderToe, then four
                // equal steps along the straight line to the far end.
                for (int i = 1; i < 5; i++)
                {
                    var temporary = new GeometryPoint();
                    temporary.X = toeS.X;
                    temporary.Z = toeS.Z - (i*(toeS.Z - polderToe.Z)/4);
                    outerSlipPlane.Points.Add(temporary);
                }

                for (int i = 1; i < 5; i++)
                {
                    var End = new GeometryPoint();
                    End.X = polderToe.X + (i*(last3Point.X - polderToe.X)/4);
                    End.Z = polderToe.Z + (i*(last3Point.Z - polderToe.Z)/4);
                    outerSlipPlane.Points.Add(End);
                }
            }
            // The start point from the river-slope intersection is kept in the list, and any point
            // above the ground is pushed under it as well.
            outerSlipPlane = EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
            //tp update the slipplane
            DataEventPublisher.DataListModified(
                outerSlipPlane.Points);
        }

        /// <summary>
        /// Finds the outer Spencer GreenHouseSlipPlane if IsHighSlipPlanes is true.
        /// </summary>
        /// <param name="outerSlipPlane">The outer GreenHouseSlipPlane to set.</param>
        private void CreateInwardSpencerOuterSlipPlaneHigh(GeometryPointString outerSlipPlane)
        {
            // The high outer plane drops under the river-side crest (outerCorner) and runs to a
            // point near the polder side. Its depth is set by hb.
            outerSlipPlane.Points.Clear();

            // Roles here: xOuterToe is the river-side crest, toeS the polder toe, xToe the
            // polder-side ditch bottom, dtP1 the dike-side ditch bottom, and xZ the
            // SurfaceLevelInside point.
            var xOuterToe =
                SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                    CharacteristicPointType.DikeTopAtRiver);
            var toeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeToeAtPolder);
            var xToe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.BottomDitchPolderSide);
            var dtP1 = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.BottomDitchDikeSide);
            var xZ = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelInside);
            var last2Point = new GeometryPoint();
            bool ditchPresent = IsDitchPresent();
            var outerCorner = xOuterToe;
            // The thickness above the pleistocene top at the polder toe. A zero or negative result
            // falls back to the depth down to the profile's bottom. A NaN result does not pass the
            // test and stays NaN.
            double thicknessLastLayer = toeS.Z - GetTopPleistoceen(toeS.X);
            if (thicknessLastLayer < 1.0e-9)
            {
                thicknessLastLayer = toeS.Z - profile2D.Geometry.Bottom;
            }
            double hb;
            if (ditchPresent)
            {
                // With a ditch, the depth limit is two thirds of that thickness below the toe. If
                // that level is above either ditch bottom, the plane ends at the dike-side ditch
                // bottom and hb takes that bottom's level. Otherwise it ends at the polder-side
                // bottom at the computed depth.
                if ((toeS.Z - (2.0 * thicknessLastLayer) / 3) > dtP1.Z
                    || (toeS.Z - (2.0 * thicknessLastLayer) / 3) > xToe.Z)
                {
                    last2Point = dtP1;
                    hb = dtP1.Z;
                }
                else
                {
                    last2Point = xToe;
                    hb = toeS.Z - (2.0 * thicknessLastLayer) / 3;
                }
            }
            else
            {
                // Without a ditch, the plane ends 20 m past the toe, but not within 0.01 of
                // SurfaceLevelInside. hb is the lower of the surface there and the two-thirds
                // depth.
                last2Point.X = Math.Min(toeS.X + 20,
                                            xZ.X - 0.01);
                last2Point.Z = surfaceLine.Geometry.GetZAtX(last2Point.X);
                hb = Math.Min(last2Point.Z, toeS.Z - (2 * thicknessLastLayer) / 3);
            }
            var last3Point = new GeometryPoint();
            double thicknessLayerTimesQuarter = (outerCorner.Z - hb);
            // The drop from the crest to hb, cut into four vertical steps. For example, a crest at
            // 6 and hb −3 give dz 2.25.
            double dz = thicknessLayerTimesQuarter / 4;
            last3Point.X = outerCorner.X;
            last3Point.Z = outerCorner.Z - (4 * dz);
            // The plane starts at the crest point itself.
            outerSlipPlane.Points.Add(outerCorner);
            var uzX = new GeometryPoint();
            // The level at the crest x of a 1:1 line falling back from the end point. For example,
            // end (40, 0) and crest x 20 give −20.
            uzX.Z = last2Point.Z - (last2Point.X - outerCorner.X);
            bool pointIsAboveHb = uzX.Z >= hb;
            // If that line passes below hb, the plane drops vertically and then follows hb with a
            // rounded corner. Otherwise it drops to the 1:1 line and follows it up to the end
            // point.
            if (!pointIsAboveHb)
            {
                for (int i = 1; i < 4; i++)
                {
                    var outerSlipPlanePoint = new GeometryPoint();
                    outerSlipPlanePoint.X = outerCorner.X;
                    outerSlipPlanePoint.Z = outerCorner.Z - (i*dz);
                    outerSlipPlane.Points.Add(outerSlipPlanePoint);
                }
                var extremeLineMinPoint = new GeometryPoint();

                // The flat part ends one 1:1 step before the end point. When the end already lies
                // at hb, it ends a quarter of the way back from the end toward the crest x
                // instead. In the example, it ends at (37, −3).
                if (Math.Abs(last2Point.Z - hb) < 0.001)
                {
                    extremeLineMinPoint.X = last2Point.X - ((last2Point.X - outerCorner.X)/4);
                }
                else
                {
                    extremeLineMinPoint.X = last2Point.X - (last2Point.Z - hb);
                }

                extremeLineMinPoint.Z = hb;

                var intermediateMiddlePoint = new GeometryPoint();
                // The flat part is split in thirds from the crest x. With 17 m, the points are at
                // about 25.67 and 31.33, and the corner point at about 22.83 sits dz/2 above hb.
                var dxTemp = extremeLineMinPoint.X - outerCorner.X;
                var dxNew = dxTemp/3;
                intermediateMiddlePoint.X = outerCorner.X + dxNew;
                intermediateMiddlePoint.Z = hb;

                var intermediatePoint = new GeometryPoint();
                intermediatePoint.X = (intermediateMiddlePoint.X + outerCorner.X)/2;
                intermediatePoint.Z = hb + (dz/2);

                var intermediateSecondaryPoint = new GeometryPoint();
                intermediateSecondaryPoint.X = intermediateMiddlePoint.X + dxNew;
                intermediateSecondaryPoint.Z = hb;

                outerSlipPlane.Points.Add(intermediatePoint);
                outerSlipPlane.Points.Add(intermediateMiddlePoint);
                outerSlipPlane.Points.Add(intermediateSecondaryPoint);
                outerSlipPlane.Points.Add(extremeLineMinPoint);
                outerSlipPlane.Points.Add(last2Point);
            }
            else
            {
                // Four vertical steps reach uzX.Z exactly.
                for (int i = 1; i < 5; i++)
                {
                    var angledPoint = new GeometryPoint();
                    angledPoint.X = outerCorner.X;
                    angledPoint.Z = outerCorner.Z - (i * (outerCorner.Z - uzX.Z)/4);
                    outerSlipPlane.Points.Add(angledPoint);
                }
                // Because uzX lies on a 1:1 line from the end point, ddx is also a quarter of the
                // horizontal distance. The fourth point therefore coincides with the end point.
                double ddx = (last2Point.Z - uzX.Z)/4;
                for (int i = 1; i < 5; i++)
                {
                    var end = new GeometryPoint();
                    end.X = outerCorner.X + (i*ddx);
                    end.Z = uzX.Z + (i*ddx);
                    outerSlipPlane.Points.Add(end);
                }
            }
            outerSlipPlane = EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(outerSlipPlane);
            //CB update the slipplane
            DataEventPublisher.DataListModified(
                outerSlipPlane.Points);
        }

        /// <summary>
        /// Moves any point lying more than 0.001 above the surface to 0.1 below it. For example,
        /// surface 2.0 and point 2.5 give 1.9. Points above the surface by no more than 0.001 are
        /// left alone. The plane is changed in place and the same object is returned.
        /// </summary>
        private GeometryPointString EnsureThatPointsOfTheSlipPlaneAreNotAboveSurfaceLine(
            GeometryPointString slipPlane)
        {
            foreach (GeometryPoint point in slipPlane.Points)
            {
                var topPoint = surfaceLine.Geometry.GetZAtX(point.X);
                if ((point.Z - topPoint > 0.001))
                {
                    point.Z = topPoint - 0.1;
                }
            }
            return slipPlane;
        }

        private void UpdateSpencerGA(StabilityModel model)
        {
            // Both points are read from the same characteristic type, so midx is the river-side
            // crest x.
            var limit = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver);
            var toeS = SurfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver);
            double midx = (toeS.X + limit.X)/2;

            // No soil layers under that x means no pleistocene top to build from, so the existing
            // slip planes are left as they are.
            if (double.IsNaN(GetTopPleistoceen(midx)))
            {
                return;
            }

            if (model.IsHighSlipPlanes)
            {
                CreateInwardSpencerPlanesHigh(model);
            }
            else
            {
                CreateInwardSpencerPlanesLow(model);
            }
        }

        private void CreateInwardSpencerPlanesHigh(StabilityModel model)
        {
            // The two-entry minimum must be in place first, because the builders write to indices
            // 0 (inner plane) and 1 (outer plane).
            CreateSlipPlanes(model);
            CreateInwardSpencerInnerSlipPlaneHigh(model.SlipPlanes[0]);
            CreateInwardSpencerOuterSlipPlaneHigh(model.SlipPlanes[1]);
        }

        private void CreateSlipPlanes(StabilityModel model)
        {
            // Adds empty slip planes until there are two. Existing planes, including any beyond
            // the second, are kept.
            while (model.SlipPlanes.Count < 2)
            {
                model.CreateSlipPlane(new List<GeometryPoint>(), true);
            }
        }

        private void CreateInwardSpencerPlanesLow(StabilityModel model)
        {
            CreateSlipPlanes(model);
            CreateInwardSpencerInnerSlipPlaneLow(model.SlipPlanes[0]);
            CreateInwardSpencerOuterSlipPlaneLow(model.SlipPlanes[1]);
        }

        private static GeometryPoint DetermineIntersectionBetweenDikeSlopeAtRiverAndAnObliqueLine(
            SurfaceLine2 surfaceLine, Line obliqueLine)
        {
            // Collects surface points from SurfaceLevelOutside to the river-side crest, ends
            // included, then adds both characteristic points. A point that is already in the list
            // appears twice.
            var pointsBetween = surfaceLine.Geometry.Points.Where(point =>
                point.X >= surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelOutside).X && point.X <= surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver).X).ToList();
            pointsBetween.Insert(0, surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelOutside));
            pointsBetween.Add(surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.DikeTopAtRiver));

            // The points are ordered with GeometryPoint's own comparison before consecutive pairs
            // are used as slope segments.
            pointsBetween.Sort();

            for (int i = 1; i < pointsBetween.Count; i++)
            {
                //So we have a line segment of the front of the dike....
                var dikeSlopeSegment = new Line();
                // Each segment is rebuilt in the XZ plane with Y at 0, so only x and z take part
                // in the intersection.
                dikeSlopeSegment.SetBeginAndEndPoints(
                    new GeometryPoint(pointsBetween[i - 1].X, 0, pointsBetween[i - 1].Z),
                    new GeometryPoint(pointsBetween[i].X, 0, pointsBetween[i].Z));

                //Does our line cut this dikeSlopeSegment?
                var intersection = dikeSlopeSegment.GetIntersectPointXZ(obliqueLine);

                // The first segment the oblique line cuts gives the result, as a fresh XZ point.
                if (intersection != null)
                {
                    //return the point.
                    return GeometryPoint.CreateNewXZPoint(intersection.X, intersection.Z);
                }
            }

            // Null when no segment is cut. The caller still adds this value as the plane's first
            // point.
            return null;
        }
        
        private void ResetSlipPlanes(StabilityModel stabilityModel)
        {
            // All existing planes, including ones the user set, are replaced by one plane with the
            // translated default name.
            stabilityModel.SlipPlanes.Clear();
            stabilityModel.SlipPlanes.Add(new SlipPlane { Name = LocalizationManager.GetTranslatedText(typeof(StabilityDikeLocationInfo), "SlipPlane") });
        }

        /// <summary>
        /// Determines the end of the uplift at the polder side
        /// </summary>
        /// <returns>The x-coordinate of the end of the uplift at the polder side</returns>
        private double SearchXcoordinateOfEndOfUpliftAtPolderSide()
        {
            // The search walks from the polder toe toward SurfaceLevelInside in 0.5 m steps, using
            // the uplift potential at the top of the highest aquifer. A value below 1.0 counts as
            // no uplift.
            var toeLandSide = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;

            var trueRiverToe = surfaceLine.CharacteristicPoints.GetGeometryPoint(
                CharacteristicPointType.SurfaceLevelInside).X;

            bool noUpliftAtX = false;
            var tmpUpliftCalculator = new UpliftCalculator();
            tmpUpliftCalculator.SoilProfile2D = profile2D;
            tmpUpliftCalculator.Waternet = waternet;

            // First phase: step until a point without uplift is found. A NaN potential fails the
            // test and counts as uplift.
            while ((!noUpliftAtX) && (toeLandSide + 0.5 < trueRiverToe))
            {
                toeLandSide += 0.5;
                var uplift = tmpUpliftCalculator.DetermineUpliftPotentialAtXAtTopOfHighestAquiferFromA2DProfile(toeLandSide);
                noUpliftAtX = (uplift < 1.0);
            }

            // If the whole stretch shows uplift, the SurfaceLevelInside x is returned.
            // UpdateUpliftGrid treats that value as "no end found".
            if (!noUpliftAtX)
            {
                return trueRiverToe;
            }

            // Second phase: keep stepping while there is no uplift. It stops at the first x where
            // uplift returns, or before the next step would reach the limit. For example, with the
            // toe at 30, no uplift first at 31.5 and uplift again at 33, the result is 33.
            while ((noUpliftAtX) && (toeLandSide + 0.5 < trueRiverToe))
            {
                toeLandSide += 0.5;
                var uplift = tmpUpliftCalculator.DetermineUpliftPotentialAtXAtTopOfHighestAquiferFromA2DProfile(toeLandSide);
                noUpliftAtX = (uplift < 1.0);
            }

            return toeLandSide;
        }
    }
}
