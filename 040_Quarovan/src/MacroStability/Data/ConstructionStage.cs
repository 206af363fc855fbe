/*
 * Gathers one construction stage: its soil profile and geometry, water data, loads, reinforcements
 * and consolidation settings. GetStressModel builds a StressModel from these once and caches it
 * until ClearStressModel is called. GetStressMomentsModel builds a new model on every call. The
 * consolidation matrix is rebuilt lazily when a new soil profile has been assigned, and its old
 * values are carried over. AdjustBottomForProfile lowers the geometry bottom and adds filler
 * surfaces below the layers that touch the original bottom, and it does this only once per
 * geometry.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;
using Quarovan.WaternetCreator.Creator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geo.Common.WaterMesh;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// The construction stages
    /// </summary>
    public class ConstructionStage
    {
        /// <summary>
        /// The amount the profile bottom is lowered in AdjustBottomForProfile; for example, a
        /// bottom at -20 becomes -120.
        /// </summary>
        private const double deepProfileBottomLevelOffset = 100.0;
        /// <summary>
        /// Cached result of GetStressModel. It stays null until first use and is reset only by
        /// ClearStressModel.
        /// </summary>
        private StressModel stressModel;
        public List<ForbiddenLine> ForbiddenLines { get; } = new List<ForbiddenLine>();
        public YieldStressField YieldStressField { get; set; } = new YieldStressField();
        /// <summary>
        /// Starts true, so the first read of ConsolidationMatrix rebuilds it. It is set again only
        /// when a non-null soil profile is assigned, so changes to loads or the earthquake alone do
        /// not trigger a rebuild.
        /// </summary>
        private bool consolidationMatrixDirty = true;
        private DegreeOfConsolidationMatrix consolidationMatrix = new DegreeOfConsolidationMatrix();
        private SoilProfile2D soilProfile = new SoilProfile2D();
        /// <summary>
        /// Its Geometry is kept pointing at the soil profile's geometry by the constructor and by
        /// the SoilProfile and GeometryData setters.
        /// </summary>
        private GeotechnicsModel waterData = new GeotechnicsModel();

        public List<LineLoad> LineLoads { get; } = new List<LineLoad>();
        public List<UniformLoad> UniformLoads { get; } = new List<UniformLoad>();
        public List<TreeOnSlope> TreeOnSlopes { get; } = new List<TreeOnSlope>();
        public Earthquake Earthquake { get; set; } = new Earthquake();
        public List<Geotextile> Geotextiles { get; } = new List<Geotextile>();
        public List<Nail> Nails { get; } = new List<Nail>();
        public List<MultiplicationFactorOnCPhiForUplift> MultiplicationFactorsCPhiForUpliftList { get; } = new List<MultiplicationFactorOnCPhiForUplift>();

        [Validate]
        [XmlOrder(10)]
        public List<PreConsolidationStress> PreconsolidationStresses { get; } = new List<PreConsolidationStress>();

        public List<FixedSoilStress> SoilStresses { get; } = new List<FixedSoilStress>();

        /// <summary>
        /// Field initializers run before this body, so soilProfile already exists and waterData
        /// shares its geometry from the start.
        /// </summary>
        public ConstructionStage()
        {
            waterData.Geometry = GeometryData;
        }

        [Validate]
        public SoilProfile2D SoilProfile
        {
            get
            {
                return soilProfile;
            }
            set
            {
                // Assigning null stores null but leaves waterData's geometry and the dirty flag
                // unchanged. GeometryData then returns null.
                soilProfile = value;
                if (soilProfile != null)
                {
                    waterData.Geometry = soilProfile.Geometry;
                    consolidationMatrixDirty = true;
                }
            }
        }

        [XmlIgnore]
        public GeometryData GeometryData
        {
            get
            {
                return SoilProfile == null ? null : SoilProfile.Geometry;
            }
            // Writes the same geometry to both the profile and the water data. Nothing happens
            // when there is no profile.
            set
            {
                if (SoilProfile != null)
                {
                    SoilProfile.Geometry = value;
                    waterData.Geometry = value;
                }
            }
        }

        public WaterDefinitionOptions WaterDefinition { get; set; }

        public WaterMeshModel WaterMeshModel { get; set; }

        public GeotechnicsModel GeotechnicsData
        {
            get
            {
                return waterData;
            }
            // Disposes the previous model before replacing it. The incoming model's Geometry is
            // not set here.
            set
            {
                if (waterData != null)
                {
                    waterData.Dispose();
                }
                waterData = value;
            }
        }

        [XmlElement("ConsolidationValues")]
        public IEnumerable<ConsolidationValue> XmlConsolidationValues
        {
            // Reads the field directly rather than the ConsolidationMatrix property, so
            // serializing does not trigger a rebuild.
            get
            {
                return consolidationMatrix.ConsolidationValues;
            }
            // Property XmlConsolidationValues is read-only for performance reasons!
            // This avoids creating the ConsolidationMatrix upon deserialization.
        }

        [XmlIgnore]
        public DegreeOfConsolidationMatrix ConsolidationMatrix
        {
            // Rebuilds the matrix from the current loads and layers when the dirty flag is set.
            get
            {
                if (consolidationMatrixDirty)
                {
                    UpdateConsolidationMatrix();
                }
                return consolidationMatrix;
            }
            // Does not clear the dirty flag. A pending rebuild still runs on the next read, and it
            // then works on the assigned matrix.
            set
            {
                consolidationMatrix = value;
            }
        }

        /// <summary>
        /// Clears the current stress model, ensuring that it'll be recalculated when
        /// the next call to GetStressModel() is made.
        /// </summary>
        public void ClearStressModel()
        {
            stressModel = null;
        }

        /// <summary>
        /// Returns the StressModel corresponding with this construction stage
        /// </summary>
        /// <returns>The SoilStress.Data.StressModel</returns>
        public StressModel GetStressModel()
        {
            // Runs on every call, including cached ones, so the surface line is frozen and rebound
            // to the loads each time.
            Update();

            if (stressModel == null)
            {
                // Built only when nothing is cached. Items added to this stage's lists after this
                // point reach the model only after ClearStressModel. Reading ConsolidationMatrix
                // here may rebuild it.
                stressModel = new StressModel
                {
                    SoilProfile = SoilProfile,
                    Waternet = GeotechnicsData.CurrentWaternet,
                    WaterMeshModel = WaterMeshModel,
                    WaterDefinition = WaterDefinition
                };
                stressModel.LineLoads.AddRange(LineLoads);
                stressModel.UniformLoads.AddRange(UniformLoads);
                stressModel.TreeOnSlopes.AddRange(TreeOnSlopes);
                stressModel.Earthquake = Earthquake;
                stressModel.ConsolidationMatrix = ConsolidationMatrix;
                stressModel.YieldStressField = YieldStressField;
                stressModel.StressPoints.AddRange(PreconsolidationStresses);
                stressModel.SoilStresses.AddRange(SoilStresses);
                stressModel.UpliftFactors.AddRange(MultiplicationFactorsCPhiForUpliftList);
            }
            return stressModel;
        }

        /// <summary>
        /// Gets the stress model along moments calculation.
        /// </summary>
        /// <returns>The StressMomentsModel.</returns>
        public StressMomentsModel GetStressMomentsModel()
        {
            // When WaterDefinition is neither WaterNet nor WaterMesh, the unit weight stays 0 and
            // there is no phreatic line.
            var unitWeightWater = 0.0;
            HeadLine phreaticLine = null;
            if (WaterDefinition == WaterDefinitionOptions.WaterNet)
            {
                unitWeightWater = GeotechnicsData.CurrentWaternet.UnitWeightWater;
                phreaticLine = GeotechnicsData.CurrentWaternet.PhreaticLine;
            }
            if (WaterDefinition == WaterDefinitionOptions.WaterMesh)
            {
                unitWeightWater = WaterMeshModel.UnitWeightWater;
                phreaticLine = WaterMeshModel.MeshPhreaticLine;
            }

            // Unlike GetStressModel, this is never cached and does not call Update. It also
            // carries geotextiles and nails.
            var stressMomentsModel = new StressMomentsModel
            {
                UnitWeightWater = unitWeightWater,
                SurfaceLine = SoilProfile.Geometry.SurfaceLine,
                PhreaticLine = phreaticLine,
                WaterDefinition = WaterDefinition
            };
            stressMomentsModel.LineLoads.AddRange(LineLoads);
            stressMomentsModel.UniformLoads.AddRange(UniformLoads);
            stressMomentsModel.TreeOnSlopes.AddRange(TreeOnSlopes);
            stressMomentsModel.Earthquake = Earthquake;
            stressMomentsModel.Geotextiles.AddRange(Geotextiles);
            stressMomentsModel.Nails.AddRange(Nails);
            return stressMomentsModel;
        }

        public void AdjustBottomForProfile()
        {
            // The IsBottomAdjusted flag stops a second run from lowering the bottom again.
            // OriginalBottom keeps the level from before the change.
            if (!SoilProfile.Geometry.IsBottomAdjusted)
            {
                SoilProfile.Geometry.OriginalBottom = SoilProfile.Geometry.Bottom;
                AddSurfacesAtBottomOfExistingSurfacesToEnsureProperFilledSlidingCurves();
                SoilProfile.Geometry.IsBottomAdjusted = true;
            }
        }
        public void Update()
        {
            // The surface line is frozen before it is handed to the loads. Null trees are skipped,
            // but uniform and line loads are not checked for null.
            SoilProfile.Geometry.SurfaceLine.Freeze();
            foreach (UniformLoad uniformLoad in UniformLoads)
            {
                uniformLoad.SurfaceLine = SoilProfile.Geometry.SurfaceLine;
            }
            foreach (LineLoad lineLoad in LineLoads)
            {
                lineLoad.SurfaceLine = SoilProfile.Geometry.SurfaceLine;
            }
            foreach (TreeOnSlope treeOnSlope in TreeOnSlopes)
            {
                if (treeOnSlope != null)
                {
                    treeOnSlope.SurfaceLine = SoilProfile.Geometry.SurfaceLine;
                }
            }
        }
        /// <summary>
        /// Collects the bottom points of every surface that touches the profile bottom and filters
        /// them. It then lowers the bottom and, when there are at least two points, adds a filler
        /// surface under each segment between neighbouring points.
        /// </summary>
        private void AddSurfacesAtBottomOfExistingSurfacesToEnsureProperFilledSlidingCurves()
        {
            double originalBottom = SoilProfile.Geometry.Bottom;

            List<GeometrySurface> originalSurfaces = new List<GeometrySurface>();
            // Copies the surface list first, because surfaces are added to the geometry later in
            // this process.
            originalSurfaces.AddRange(SoilProfile.Geometry.Surfaces);

            var allBottomPoints = new GeometryPointString();
            foreach (GeometrySurface geometrySurface in originalSurfaces)
            {
                var bottomline = geometrySurface.DetermineBottomGeometrySurface();
                if (IsAtLeastOnePointOnTheActualProfileBottom(bottomline, originalBottom))
                {
                    foreach (var bottomPoint in bottomline.CalcPoints)
                    {
                        // First throws if no geometry point has this location. Using the
                        // geometry's own point instances lets the later curve lookups match
                        // existing curves.
                        var equalPoint = SoilProfile.Geometry.Points.First(p => p.LocationEquals(bottomPoint));
                        if (!allBottomPoints.CalcPoints.Contains(equalPoint))
                        {
                            allBottomPoints.CalcPoints.Add(equalPoint);
                        }
                    }
                    // Called after each matching surface, so points gathered so far are filtered
                    // again each time.
                    RemoveAllNotRealBottomPoints(allBottomPoints);
                }
            }

            // With a current bottom of -30, the new bottom is -130.
            double newProfileBottom = SoilProfile.Geometry.Bottom - deepProfileBottomLevelOffset;
            if (allBottomPoints.Count > 1)
            {
                AddNewSurfacesAtBottomOfOriginalBottomSurfaces(allBottomPoints, newProfileBottom);
            }
            // The bottom is lowered even when fewer than two points remain and no surfaces are
            // added.
            SoilProfile.Geometry.Bottom = newProfileBottom;
        }

        private void RemoveAllNotRealBottomPoints(GeometryPointString allBottomPointsAlongOriginalSurfaces)
        {
            // Iterates backwards so that RemoveAt does not shift points not yet visited. A point
            // is kept only if it is no more than 1e-6 above the bottom of the 1D profile at its X.
            // For example, a point at Z -10 where that bottom is -15 is removed.
            for (int index = allBottomPointsAlongOriginalSurfaces.Count - 1; index >= 0; index--)
            {
                var originalLayerBottomLevel = SoilProfile.GetSoilProfile1D(allBottomPointsAlongOriginalSurfaces[index].X, false).BottomLevel;
                if (allBottomPointsAlongOriginalSurfaces[index].Z > originalLayerBottomLevel + 0.000001)
                {
                    allBottomPointsAlongOriginalSurfaces.CalcPoints.RemoveAt(index);
                }
            }
        }

        private bool IsAtLeastOnePointOnTheActualProfileBottom(GeometryPointString bottomLine, double originalProfileBottom)
        {
            bool isAtLeastOnePointOnTheActualProfileBottom = false;
            // Stops at the first point within 0.001 of the profile bottom.
            for (int index = 0; !isAtLeastOnePointOnTheActualProfileBottom && index < bottomLine.Count; index++)
            {
                if (Math.Abs(bottomLine[index].Z - originalProfileBottom) < 0.001)
                {
                    isAtLeastOnePointOnTheActualProfileBottom = true;
                }
            }
            return isAtLeastOnePointOnTheActualProfileBottom;
        }

        private void AddNewSurfacesAtBottomOfOriginalBottomSurfaces(GeometryPointString allBottomPoints, double newProfileBottom)
        {
            // After sorting by X, N points give N-1 segments, and only the first segment is
            // flagged isFirstSurface.
            allBottomPoints.SortPointsByXAscending();
            for (int index = 0; index < allBottomPoints.Count - 1; index++)
            {
                var curvePoints = new GeometryPointString();
                curvePoints.CalcPoints.Add(allBottomPoints[index]);
                curvePoints.CalcPoints.Add(allBottomPoints[index + 1]);
                AddSurfaceAtBottomForCurve(index == 0, curvePoints, newProfileBottom);
            }
        }

        private void AddSurfaceAtBottomForCurve(bool isFirstSurface, GeometryPointString curvePoints, double newProfileBottom)
        {
            // The segment midpoint is raised by 0.001 so the layer lookup lands in the layer just
            // above the segment, not on its boundary. For example, (0,-20) and (10,-20) give
            // (5,-19.999).
            var middleXOfCurve = new Point2D((curvePoints.CalcPoints[0].X + curvePoints.CalcPoints[1].X) * 0.5, (curvePoints.CalcPoints[0].Z + curvePoints.CalcPoints[1].Z) * 0.5 + 0.001);
            var soilLayer = SoilProfile.GetSoilLayer(middleXOfCurve);
            // When no layer is found, this segment gets no points, curves, loop or surface.
            if (soilLayer != null)
            {
                var extraBottomPoints = FillExtraBottomPoints(curvePoints, newProfileBottom);
                var curvesList = FillExtraCurves(isFirstSurface, curvePoints, extraBottomPoints);

                var loop = new GeometryLoop();
                for (int index = 0; index < curvesList.Count; index++)
                {
                    loop.CurveList.Add(curvesList[index]);
                }
                soilProfile.Geometry.Loops.Add(loop);

                var newGeoSurface = new GeometrySurface
                {
                    OuterLoop = loop
                };
                SoilProfile.Geometry.Surfaces.Add(newGeoSurface);

                // The new layer copies the soil, aquifer flag, interpolation model and NewInStage
                // of the layer above it.
                var newSoilLayer = new SoilLayer2D
                {
                    GeometrySurface = newGeoSurface,
                    Soil = soilLayer.Soil,
                    IsAquifer = soilLayer.IsAquifer,
                    WaterpressureInterpolationModel = soilLayer.WaterpressureInterpolationModel,
                    NewInStage = soilLayer.NewInStage
                };
                SoilProfile.Surfaces.Add(newSoilLayer);
            }
        }

        private GeometryPointString FillExtraBottomPoints(GeometryPointString curvePoints, double newProfileBottom)
        {
            var extraBottomPoints = new GeometryPointString();
            foreach (var point in curvePoints.CalcPoints)
            {
                var newPoint = new Point2D(point.X, newProfileBottom);
                // Reuses a point that already exists at this location, so neighbouring filler
                // surfaces share their lower corner points.
                var existingPoint = SoilProfile.Geometry.Points.FirstOrDefault(p => p.LocationEquals(newPoint));
                if (existingPoint == null)
                {
                    SoilProfile.Geometry.Points.Add(newPoint);
                    extraBottomPoints.CalcPoints.Add(newPoint);
                }
                else
                {
                    extraBottomPoints.CalcPoints.Add(existingPoint);
                }
            }
            return extraBottomPoints;
        }

        /// <summary>
        /// Builds a closed loop in this order: the existing top segment from right to left, the
        /// left vertical going down, the new bottom curves from left to right, and the right
        /// vertical going up. For points p0 and p1 this is p1→p0, p0→b0, b0→b1, b1→p1.
        /// </summary>
        private List<GeometryCurve> FillExtraCurves(bool isFirstSurface, GeometryPointString curvePoints, GeometryPointString extraBottomPoints)
        {
            var curves = new List<GeometryCurve>();
            for (int curveIndex = curvePoints.Count - 2; curveIndex >= 0; curveIndex--)
            {
                var newCurve = new GeometryCurve(curvePoints.CalcPoints[curveIndex + 1], curvePoints.CalcPoints[curveIndex]);
                var existingCurve = FindCurveInGeometry(SoilProfile.Geometry, newCurve);
                if (existingCurve == null)
                {
                    // Thrown when the two neighbouring bottom points are not joined by a single
                    // existing curve in the geometry.
                    throw new Exception(string.Format(TranslateHelper.Translate(this, "MissingExistingCurveError"),
                        curvePoints.CalcPoints[curveIndex + 1].X, curvePoints.CalcPoints[curveIndex + 1].Z,
                        curvePoints.CalcPoints[curveIndex].X, curvePoints.CalcPoints[curveIndex].Z));
                }
                curves.Add(existingCurve);
            }

            var newLeftCurve = new GeometryCurve(curvePoints.CalcPoints[0], extraBottomPoints.CalcPoints[0]);
            var existingLeftCurve = FindCurveInGeometry(SoilProfile.Geometry, newLeftCurve);
            // Only the first surface adds its left vertical to the geometry. Each later surface
            // finds the previous surface's right vertical at the same X and uses it instead.
            if (isFirstSurface)
            {
                SoilProfile.Geometry.Curves.Add(newLeftCurve);
            }
            if (existingLeftCurve == null)
            {
                curves.Add(newLeftCurve);
            }
            else
            {
                curves.Add(existingLeftCurve);
            }

            // With two corner points this creates one bottom curve, which is always new and is
            // added to the geometry.
            for (int index = 0; index < extraBottomPoints.Count-1; index++)
            {
                var newBottomCurve = new GeometryCurve(extraBottomPoints.CalcPoints[index], extraBottomPoints.CalcPoints[index + 1]);
                SoilProfile.Geometry.Curves.Add(newBottomCurve);
                curves.Add(newBottomCurve);
            }

            // The right vertical is always created new and added to the geometry, so the next
            // segment can reuse it as its left side.
            var newRightCurve = new GeometryCurve(extraBottomPoints.CalcPoints[extraBottomPoints.CalcPoints.Count - 1], curvePoints.CalcPoints[curvePoints.CalcPoints.Count - 1]);
            SoilProfile.Geometry.Curves.Add(newRightCurve);
            curves.Add(newRightCurve);
            return curves;
        }

        private GeometryCurve FindCurveInGeometry(GeometryData geometry, GeometryCurve curve)
        {
            GeometryCurve foundCurve = null;
            // A linear scan that returns the first matching curve, or null if none matches.
            for (int geoCurveIndex = 0; foundCurve == null && geoCurveIndex < geometry.Curves.Count; geoCurveIndex++)
            {
                if (AreCurvesEqual(geometry.Curves[geoCurveIndex], curve))
                {
                    foundCurve = geometry.Curves[geoCurveIndex];
                }
            }
            return foundCurve;
        }

        private bool AreCurvesEqual(GeometryCurve curveA, GeometryCurve curveB)
        {
            // Treats curves as undirected: endpoints are compared with == in both orders.
            bool pointsAreEqual = ((curveA.HeadPoint == curveB.HeadPoint) && (curveA.EndPoint == curveB.EndPoint));
            if (!pointsAreEqual)
            {
                pointsAreEqual = ((curveA.HeadPoint == curveB.EndPoint) && (curveA.EndPoint == curveB.HeadPoint));
            }
            return pointsAreEqual;
        }

        private void UpdateConsolidationMatrix()
        {
            // The flag is cleared first, so the ConsolidationMatrix read inside
            // UpdateConsolidatorsAndConsolidated does not start this rebuild again.
            consolidationMatrixDirty = false;
            // Takes a copy of the old values before the clearing below removes them.
            var oldConsolidationValues = consolidationMatrix.ConsolidationValues.ToArray();

            consolidationMatrix.Consolidators.Clear();
            consolidationMatrix.Consolidated.Clear();
            consolidationMatrix.ClearConsolidations();

            // Consolidators are the earthquake, the uniform loads and every soil layer. Only the
            // soil layers are consolidated.
            consolidationMatrix.Consolidators.Add(Earthquake);
            consolidationMatrix.Consolidators.AddRange(UniformLoads);
            consolidationMatrix.Consolidators.AddRange(SoilProfile.Surfaces);

            foreach (var soilLayer in SoilProfile.Surfaces)
            {
                consolidationMatrix.Consolidated.Add(soilLayer);
            }
            UpdateConsolidatorsAndConsolidated(oldConsolidationValues);
        }

        /// <summary>
        /// Try to update all ConsolidationValues where the consolidator or the
        /// consolidated are still ok. Ok meaning: remaining in the list after
        /// clearing the matrix. Or, from the recreated surfaces, finding an exact
        /// match in terms of extreme points.
        /// Values whose consolidator or consolidated can no longer be found are dropped.
        /// </summary>
        /// <param name="oldConsolidationValues">The old consolidation values.</param>
        private void UpdateConsolidatorsAndConsolidated(ConsolidationValue[] oldConsolidationValues)
        {
            foreach (var oldValue in oldConsolidationValues)
            {
                var consolidator = oldValue.Consolidator;
                var consolidated = oldValue.Consolidated;
                // An old value whose uniform load has been removed from this stage is dropped. The
                // earthquake consolidator is passed on without any check.
                var tmpLoad = consolidator as UniformLoad;
                if (tmpLoad != null && !UniformLoads.Contains(tmpLoad))
                {
                    consolidator = null;
                }
                var tmpLayer = consolidator as SoilLayer2D;
                // A layer that is no longer in the profile is mapped to its replacement by
                // FindSoilLayer. If no replacement is found, the value is dropped.
                if (tmpLayer != null && !SoilProfile.Surfaces.Contains(tmpLayer))
                {
                    consolidator = FindSoilLayer(tmpLayer);
                }
                tmpLayer = consolidated as SoilLayer2D;
                if (tmpLayer != null && !SoilProfile.Surfaces.Contains(tmpLayer))
                {
                    consolidated = FindSoilLayer(tmpLayer);
                }
                if (consolidator != null && consolidated != null)
                    ConsolidationMatrix.SetConsolidation(consolidator, consolidated, oldValue.Value);
            }
        }

        /// <summary>
        /// Finds the soil layer corresponding to the original in the surrounding profile of the
        /// current instance.
        /// </summary>
        /// <param name="originalLayer">The original layer.</param>
        private SoilLayer2D FindSoilLayer(SoilLayer2D originalLayer)
        {
            foreach (SoilLayer2D layer in SoilProfile.Surfaces)
            {
                // Matches first on the same geometry surface. Failing that, it matches the first
                // layer whose bounds agree with the original on all four sides within 1e-05.
                if (layer.GeometrySurface == originalLayer.GeometrySurface)
                    return layer;
            }
            GeometryBounds original = originalLayer.GeometrySurface.GetGeometryBounds();
            // If the original surface has no bounds, no match is attempted.
            if (original == null) return null;
            foreach (SoilLayer2D layer in SoilProfile.Surfaces)
            {
                GeometryBounds currentBounds = layer.GeometrySurface.GetGeometryBounds();
                if (currentBounds != null)
                {
                    if (Routines2D.AreEqual(currentBounds.Left, original.Left, 1e-05)
                        && Routines2D.AreEqual(currentBounds.Right, original.Right, 1e-05)
                        && Routines2D.AreEqual(currentBounds.Top, original.Top, 1e-05)
                        && Routines2D.AreEqual(currentBounds.Bottom, original.Bottom, 1e-05))
                    { // assume not a coincidence
                        return layer;
                    }
                }
            }
            return null;
        }
    }
}
