/*
 * Sets up the yield-stress lookup for one stress model. It takes the soil-profile and
 * pore-pressure calculations passed in, or builds its own from the model's geometry, water and
 * load data. It then wires both into a yield-stress field calculation and updates that field from
 * the model once, during construction. Calls to GetYieldStress are then answered by that field
 * calculation. They return zero wherever no soil properties are found at the point.
 */
using System;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Execute the calculation for yieldstress.
    /// </summary>
    public class YieldStressCalculation
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through SoilProfileCalculation.
        /// </summary>
        private SoilProfileCalculation soilProfileCalculation = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="YieldStressCalculation" /> class.
        /// </summary>
        /// <param name="stressModel">The stress model.</param>
        /// <param name="aSoilProfileCalculation">The calculation for the soilprofile.</param>
        /// <param name="aPorePressureCalculation">The calculation for the pore pressures.</param>
        public YieldStressCalculation(StressModel stressModel, SoilProfileCalculation aSoilProfileCalculation = null, PorePressureCalculation aPorePressureCalculation = null)
        {
            // This must run before the pore-pressure step, because the loads and pore-pressure
            // calculations built there read soilProfileCalculation; swapping the two calls would
            // hand them a null profile calculation.
            DetermineSoilProfileCalculation(stressModel, aSoilProfileCalculation);

            DeterminePorePressureCalculation(stressModel, aPorePressureCalculation);

            // The field calculation shares the same soil-profile and pore-pressure instances
            // resolved above, so passed-in calculations are used here as well.
            YieldStressFieldCalculation = new YieldStressFieldCalculation()
            {
                SoilProfileCalculation = soilProfileCalculation,
                PorePressureCalculation = PorePressureCalculation,
                YieldStressField = stressModel.YieldStressField
            };

            // The field is filled from the model's soil profile, soil stresses and stress points
            // here. Every instance is therefore ready for queries as soon as it is constructed.
            YieldStressFieldCalculation.UpdateYieldStressField(stressModel.SoilProfile, stressModel.SoilStresses,
                stressModel.StressPoints);
        }
        
        /// <summary>
        /// Gets the soil profile calculation.
        /// </summary>
        public SoilProfileCalculation SoilProfileCalculation
        {
            get { return soilProfileCalculation; }
        }

        /// <summary>
        /// Gets the pore pressure calculation.
        /// </summary>
        public PorePressureCalculation PorePressureCalculation { get; private set; }

        /// <summary>
        /// Gets the yield stress field calculation.
        /// </summary>
        public YieldStressFieldCalculation YieldStressFieldCalculation { get; }

        /// <summary>
        /// Gets the yield stress.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="limitType">Type of the limit to which calculations should be done with additional minimum or maximum values or an uligh number of iterations.</param>
        /// <returns>The yield stress for a given location</returns>
        public double GetYieldStress(double x, double z, LimitType limitType = LimitType.None)
        {
            // Returns 0.0 instead of querying the field when no soil properties are found at (x,
            // z) for the given limit type.
            if (SoilStressHelperFunctions.DetermineSoilProperties(x, z, limitType, soilProfileCalculation) != null)
            {
                return YieldStressFieldCalculation.GetYieldStress(x, z, limitType);
            }
            return 0.0;
        }

        private void DeterminePorePressureCalculation(StressModel stressModel, PorePressureCalculation aPorePressureCalculation)
        { 
            // StressCalculation passes only the model for every stage except the last, so those
            // stages reach this branch and get their own stage-specific loads, hydraulic and
            // pore-pressure calculations.
            if (aPorePressureCalculation == null)
            {
                LoadsCalculation loadsCalculation = new LoadsCalculation()
                {
                    SoilProfileCalculation = soilProfileCalculation,
                    SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine
                };

                // Loads are copied from this stage's model, so each stage's pore pressures reflect
                // only its own loads.
                loadsCalculation.LineLoads.AddRange(stressModel.LineLoads);
                loadsCalculation.UniformLoads.AddRange(stressModel.UniformLoads);
                loadsCalculation.TreeOnSlopes.AddRange(stressModel.TreeOnSlopes);
                loadsCalculation.Earthquake = stressModel.Earthquake;

                // This hydraulic calculation is private to this instance and is reached only
                // through the pore-pressure calculation built below.
                var hydraulicPressureCalculation = new HydraulicPressureCalculation()
                {
                    Waternet = stressModel.Waternet,
                    WaterDefinition = stressModel.WaterDefinition,
                    SurfaceLine = stressModel.SoilProfile.Geometry.SurfaceLine,
                    Bottom = stressModel.SoilProfile.Geometry.Bottom
                };

                PorePressureCalculation = new PorePressureCalculation()
                {
                    WaterDefinition = stressModel.WaterDefinition,
                    WaterMesh = stressModel.WaterMeshModel,          
                    SoilProfileCalculation = soilProfileCalculation,
                    LoadsCalculation = loadsCalculation,
                    HydraulicPressureCalculation = hydraulicPressureCalculation,
                    ConsolidationMatrix = stressModel.ConsolidationMatrix
                };
            }
            else
            {
                // The caller's instance is shared rather than rebuilt, so any state it holds is
                // common to both users.
                PorePressureCalculation = aPorePressureCalculation;
            }
        }

        private void DetermineSoilProfileCalculation(StressModel stressModel, SoilProfileCalculation aSoilProfileCalculation)
        {
            double unitWeightWater = 0;
            HeadLine phreaticLine = null;

            // If the water definition matches neither option, or its data is null, the phreatic
            // line stays null and the unit weight of water stays 0. If both conditions held, the
            // water-mesh values would win because they are assigned later.
            if (stressModel.WaterDefinition == WaterDefinitionOptions.WaterNet && stressModel.Waternet != null)
            {
                phreaticLine = stressModel.Waternet.PhreaticLine;
                unitWeightWater = stressModel.Waternet.UnitWeightWater;
            }
            if (stressModel.WaterDefinition == WaterDefinitionOptions.WaterMesh && stressModel.WaterMeshModel != null)
            {
                phreaticLine = stressModel.WaterMeshModel.MeshPhreaticLine;
                unitWeightWater = stressModel.WaterMeshModel.UnitWeightWater;
            }

            // The water values above are used only when a new soil-profile calculation is built
            // here.
            if (aSoilProfileCalculation == null)
            {
                soilProfileCalculation =  new SoilProfileCalculation()
                    {
                        SoilProfile = stressModel.SoilProfile,
                        PhreaticLine = phreaticLine,
                        UnitWeightWater = unitWeightWater,
                        WaterDefinition = stressModel.WaterDefinition
                    };
            }
            else
            {
                soilProfileCalculation = aSoilProfileCalculation;
            }
        }
    }
}
