/*
 * Gathers the input for one construction stage, including the soil profile, the water model,
 * loads, reinforcements, pre-consolidation stresses and a degree-of-consolidation matrix, and
 * builds the stress and stress-moment models from them. The water model's Geometry is kept
 * pointing at the profile's geometry whenever SoilProfile or GeometryData is assigned. The
 * consolidation matrix is rebuilt lazily on read while a dirty flag is set, and stored
 * consolidation values are mapped onto the stage's current loads and layers. GetStressModel runs
 * Update first, so the loads carry the frozen surface line before they are copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    public class ConstructionStage
    {
        /// <summary>
        /// Starts true, so the first read of ConsolidationMatrix rebuilds it. Assigning a non-null
        /// SoilProfile sets it again, and only UpdateConsolidationMatrix clears it. The
        /// ConsolidationMatrix setter leaves it alone, so an assigned matrix is still rebuilt on
        /// the next read while the flag is set.
        /// </summary>
        private bool consolidationMatrixDirty = true;

        // Use the consolidation matrix saved in the file, we may want to bring this down as it introduces
        // a duplicate way to determine layer connectivity
        private DegreeofConsolidationMatrix consolidationMatrix = new DegreeofConsolidationMatrix();

        private SoilProfile2D soilProfile = new SoilProfile2D();
        private GeotechnicsModel waterData = new GeotechnicsModel();

        /// <summary>
        /// Field initializers run before this body, so GeometryData already returns the default
        /// profile's geometry, and the water model starts out sharing that same geometry object.
        /// </summary>
        public ConstructionStage()
        {
            // waterData.Geometry is set to this.GeometryData
            waterData.Geometry = GeometryData;
        }

        [Validate]
        public SoilProfile2D SoilProfile
        {
            get
            {
                return soilProfile;
            }
            // A null value is stored, but the water model's geometry and the dirty flag are then
            // left as they were, and GeometryData returns null from then on.
            set
            {
                soilProfile = value;

                if (soilProfile != null)
                {
                    // update the geometry so that waterlines can be used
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
                return (SoilProfile == null) ? null : SoilProfile.Geometry;
            }

            // Ignored while SoilProfile is null; otherwise the profile and the water model get the
            // same geometry object.
            set
            {
                if (SoilProfile != null)
                {
                    // we may need to revalidate/update (for instance: assign the correct soil layers to the soil surfaces)
                    SoilProfile.Geometry = value;

                    waterData.Geometry = value;
                }
            }
        }

        public GeotechnicsModel GeotechnicsData
        {
            get { return waterData; }
            // The previous model is disposed before it is replaced. Its Geometry is not set here,
            // so it only follows the profile after a later SoilProfile or GeometryData assignment.
            set
            {
                if (waterData != null)
                {
                    waterData.Dispose();
                }
                waterData = value;
            }
        }

        public List<ForbiddenLine> ForbiddenLines { get; } = new List<ForbiddenLine>();

        [Validate]
        [XmlOrder(10)]
        public List<PreConsolidationStress> PreconsolidationStresses { get; } = new List<PreConsolidationStress>();

        public List<FixedSoilStress> SoilStresses { get; } = new List<FixedSoilStress>();

        public List<LineLoad> LineLoads { get; } = new List<LineLoad>();

        public List<UniformLoad> UniformLoads { get; } = new List<UniformLoad>();

        public List<TreeOnSlope> TreeOnSlopes { get; } = new List<TreeOnSlope>();

        public YieldStressField YieldStressField { get; set; } = new YieldStressField();

        public Earthquake Earthquake { get; set; } = new Earthquake();

        public List<Geotextile> Geotextiles { get; } = new List<Geotextile>();

        public List<Nail> Nails { get; } = new List<Nail>();

        public List<MultiplicationFactorOnCPhiForUplift> MultiplicationFactorsCPhiForUpliftList { get; } = new List<MultiplicationFactorOnCPhiForUplift>();

        /// <summary>
        /// Used for XML serialization. It reads the field directly, so serializing does not trigger
        /// a rebuild of the matrix.
        /// </summary>
        [XmlElement("ConsolidationValues")]
        public IList<ConsolidationValue> XmlConsolidationValues
        {
            get
            {
                return consolidationMatrix.ConsolidationValues;
            }
        }

        [XmlIgnore]
        public DegreeofConsolidationMatrix ConsolidationMatrix
        {
            get
            {
                // Rebuilding on read means loads or layers added since the last rebuild only
                // appear as consolidators once the dirty flag has been set again.
                if (consolidationMatrixDirty)
                {
                    UpdateConsolidationMatrix();
                }
                return consolidationMatrix;
            }
            set
            {
                consolidationMatrix = value;
            }
        }

        /// <summary>
        /// Returns true at the first layer whose soil uses a stress-increase table, either above or
        /// below the phreatic level. Soils that are already checked are skipped, and an empty
        /// profile gives false. SoilProfile must not be null.
        /// </summary>
        public bool IsCuCalculatedUsed()
        {
            bool cuCalculationUsed = false;
            var soilsWithCalculation = new List<Soil>();
            foreach (SoilLayer2D layer in SoilProfile.Surfaces)
            {
                if (soilsWithCalculation.Contains(layer.Soil))
                {
                    continue;
                }

                if (layer.Soil.ShearStrengthAbovePhreaticLevelModel == ShearStrengthModel.StressIncreaseTable
                    || layer.Soil.ShearStrengthBelowPhreaticLevelModel == ShearStrengthModel.StressIncreaseTable)
                {
                    cuCalculationUsed = true;
                    break;
                }
                soilsWithCalculation.Add(layer.Soil);
            }
            return cuCalculationUsed;
        }

        /// <summary>
        /// The lists are copied with AddRange, so later edits to this stage's lists do not change
        /// the model's lists, but the load objects themselves are shared. Reading
        /// ConsolidationMatrix here may trigger a rebuild.
        /// </summary>
        public StressModel GetStressModel()
        {
            Update();
            var stressModel = new StressModel
            {
                SoilProfile = SoilProfile,
                Waternet = GeotechnicsData.CurrentWaternet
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
            return stressModel;
        }

        /// <summary>
        /// Unlike GetStressModel, this does not call Update, so the loads keep whatever surface
        /// line they were last given. It adds geotextiles and nails but no consolidation or stress
        /// points.
        /// </summary>
        public StressMomentsModel GetStressMomentsModel()
        {
            var stressMomentsModel = new StressMomentsModel
            {
                UnitWeightWater = GeotechnicsData.CurrentWaternet.UnitWeightWater,
                SurfaceLine = SoilProfile.Geometry.SurfaceLine,
                PhreaticLine = GeotechnicsData.CurrentWaternet.PhreaticLine
            };

            stressMomentsModel.LineLoads.AddRange(LineLoads);
            stressMomentsModel.UniformLoads.AddRange(UniformLoads);
            stressMomentsModel.TreeOnSlopes.AddRange(TreeOnSlopes);
            stressMomentsModel.Earthquake = Earthquake;
            stressMomentsModel.Geotextiles.AddRange(Geotextiles);
            stressMomentsModel.Nails.AddRange(Nails);

            return stressMomentsModel;
        }

        /// <summary>
        /// Freezes the surface line before handing it to the loads, so every load refers to the
        /// same frozen line. Null tree entries are skipped, but a null uniform or line load would
        /// throw.
        /// </summary>
        public void Update()
        {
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
        /// Consolidators are the earthquake, then the uniform loads, then the soil layers, and
        /// every layer is also consolidated. With 2 uniform loads and 3 layers this gives 6
        /// consolidators and 3 consolidated items.
        /// </summary>
        private void UpdateConsolidationMatrix()
        {
            // Cleared first because SetConsolidation is later reached through the
            // ConsolidationMatrix property; with the flag still set, that getter would re-enter
            // this method.
            consolidationMatrixDirty = false;
            consolidationMatrix.Consolidators.Clear();
            consolidationMatrix.Consolidated.Clear();
            consolidationMatrix.ConsolidationValues.Clear();

            consolidationMatrix.Consolidators.Add(Earthquake);
            consolidationMatrix.Consolidators.AddRange(UniformLoads);
            consolidationMatrix.Consolidators.AddRange(SoilProfile.Surfaces);

            foreach (SoilLayer2D soil in SoilProfile.Surfaces)
            {
                // SoilLayer and SoilLayer2D may need to be combined, until then one SoilLayer2D represents
                // the xml layer reference as well as the polygon based data.
                consolidationMatrix.Consolidated.Add(soil);
            }

            UpdateConsolidatorsAndConsolidated();
        }

        /// <summary>
        /// For each stored value, a uniform load that is no longer in this stage drops the entry,
        /// and a layer that is missing from the profile is mapped onto a current layer. Other
        /// consolidator types, such as the earthquake, pass through unchanged. An entry is applied
        /// only when both sides resolve.
        /// </summary>
        private void UpdateConsolidatorsAndConsolidated()
        {
            foreach (ConsolidationValue consolidationValue in consolidationMatrix.ConsolidationValues)
            {
                object consolidator = consolidationValue.Consolidator;
                object consolidated = consolidationValue.Consolidated;

                if (consolidator is UniformLoad)
                {
                    var ul = (UniformLoad) consolidator;
                    if (!UniformLoads.Contains(ul))
                    {
                        consolidator = null;
                    }
                }

                if (consolidator is SoilLayer2D)
                {
                    var sl = (SoilLayer2D) consolidator;
                    if (!SoilProfile.Surfaces.Contains(sl))
                    {
                        consolidator = FindSoilLayer(sl);
                    }
                }

                if (consolidated is SoilLayer2D)
                {
                    var sl = (SoilLayer2D) consolidated;
                    if (!SoilProfile.Surfaces.Contains(sl))
                    {
                        consolidated = FindSoilLayer(sl);
                    }
                }

                if (consolidator != null && consolidated != null)
                {
                    ConsolidationMatrix.SetConsolidation(consolidator, consolidated, consolidationValue.Value);
                }
            }
        }

        /// <summary>
        /// Matches by the same GeometrySurface reference first. Otherwise it takes the first layer
        /// whose bounding box equals the original's within 1e-05 on all four sides, as judged by
        /// Routines2D.AreEqual. It returns null when the original has no bounds or nothing matches.
        /// </summary>
        private SoilLayer2D FindSoilLayer(SoilLayer2D originalLayer)
        {
            // first try the standard way of comparing memory references
            foreach (SoilLayer2D soilLayer in SoilProfile.Surfaces)
            {
                if (soilLayer.GeometrySurface == originalLayer.GeometrySurface)
                {
                    return soilLayer;
                }
            }

            GeometryBounds checkedSurfaceBounds = originalLayer.GeometrySurface.GetGeometryBounds();
            if (checkedSurfaceBounds == null)
            {
                return null;
            }

            // fall back to comparing bounding boxes
            foreach (SoilLayer2D soilLayer in SoilProfile.Surfaces)
            {
                GeometryBounds bounds = soilLayer.GeometrySurface.GetGeometryBounds();
                if (bounds == null)
                {
                    continue;
                }

                if (Routines2D.AreEqual(bounds.Left, checkedSurfaceBounds.Left, 1e-05) &&
                    Routines2D.AreEqual(bounds.Right, checkedSurfaceBounds.Right, 1e-05) &&
                    Routines2D.AreEqual(bounds.Top, checkedSurfaceBounds.Top, 1e-05) &&
                    Routines2D.AreEqual(bounds.Bottom, checkedSurfaceBounds.Bottom, 1e-05))
                {
                    return soilLayer;
                }
            }

            return null;
        }
    }
}
