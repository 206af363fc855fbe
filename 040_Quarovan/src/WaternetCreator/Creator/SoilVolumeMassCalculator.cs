/*
 * Computes the weight per unit area of soil, plus any ponded water, above an evaluation level in a
 * one-dimensional soil profile. Calculate sums GetWeight over the layers whose top lies above
 * TopOfLayerToBeEvaluated. GetWeight clips each layer through GetLayerHeight and splits it at the
 * phreatic level into dry and saturated parts. Water standing above the surface adds its own
 * column.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    public class SoilVolumeMassCalculator
    {
        public SoilVolumeMassCalculator()
        {
            VolumicWeightOfWater = 9.81;
        }

        public double VolumicWeightOfWater { get; set; }
        public double PhreaticLevel { get; set; }
        public double SurfaceLevel { get; set; }
        public double TopOfLayerToBeEvaluated { get; set; }
        public SoilProfile1D SoilProfile { get; set; }

        public double Calculate()
        {
            double volumeMassSoil = SoilProfile.Layers.Where(layer => layer.TopLevel > TopOfLayerToBeEvaluated)
                .Sum(layer => GetWeight(layer));
            // Water above the surface adds its thickness times VolumicWeightOfWater: a phreatic
            // level of 1.0 over a surface of 0.5 adds 0.5 × 9.81 = 4.905.
            if (PhreaticLevel > SurfaceLevel)
            {
                double thicknessWater = PhreaticLevel - SurfaceLevel;
                volumeMassSoil += thicknessWater * VolumicWeightOfWater;
            }

            return volumeMassSoil;
        }

        private double GetWeight(SoilLayer1D layer)
        {
            Soil? soil = layer.Soil;
            // A layer without soil stops the whole Calculate call with a WaternetCreatorException.
            if (soil == null)
            {
                throw new WaternetCreatorException("soil is not present");
            }

            double layerHeight = GetLayerHeight(layer, out double topLevel, out double bottomLevel);
            double factorWaterAboveBottomLevel = 0d,
                   factorWaterAbove = 0d;

            // A layer at or below the phreatic level, within AlmostEquals tolerance, uses only the
            // BelowPhreaticLevel weight. A layer at or above it uses only AbovePhreaticLevel.
            if (topLevel < PhreaticLevel || topLevel.AlmostEquals(PhreaticLevel))
            {
                factorWaterAbove = 1d;
            }
            else if (bottomLevel > PhreaticLevel || bottomLevel.AlmostEquals(PhreaticLevel))
            {
                factorWaterAboveBottomLevel = 1d;
            }
            else
            {
                // For a layer that straddles the phreatic level, x is the part above it: top 0,
                // bottom -4 and phreatic -1 give 0.25 dry and 0.75 saturated.
                double x = topLevel - PhreaticLevel;
                factorWaterAboveBottomLevel = x.AlmostZero() ? 0d : x / layerHeight;
                factorWaterAbove = 1d - factorWaterAboveBottomLevel;
            }

            return soil.AbovePhreaticLevel * factorWaterAboveBottomLevel * layerHeight +
                   soil.BelowPhreaticLevel * factorWaterAbove * layerHeight;
        }

        /// <summary>
        /// Gets the case layer height where height is limited by the bottom of layer and the top of the selected layer.
        /// </summary>
        /// <param name="layer">The layer of interest.</param>
        /// <param name="topLevel">The top level.</param>
        /// <param name="bottomLevel">The bottom level.</param>
        /// <returns>System.Double.</returns>
        private double GetLayerHeight(SoilLayer1D layer, out double topLevel, out double bottomLevel)
        {
           
            double layerHeight = SoilProfile.GetLayerHeight(layer);

            // The top of the layer is above the surface level.
            if (layer.TopLevel > SurfaceLevel)
            {
                topLevel = SurfaceLevel;
                // The part above the surface is dropped, never going below zero: top 2, height 5
                // and surface 1 leave a height of 4 with its top at 1.
                layerHeight = Math.Max(layerHeight - (layer.TopLevel - SurfaceLevel), 0d);
            }
            else
            {
                topLevel = layer.TopLevel;
            }

            // In the same example the bottom of -3 is raised to an evaluation level of -2, so the
            // returned thickness is 3.
            bottomLevel = topLevel - layerHeight;

            // Limit the height below the top of the layer.
            bottomLevel = bottomLevel > TopOfLayerToBeEvaluated ? bottomLevel : TopOfLayerToBeEvaluated;

            // determine the layer thickness
            return topLevel - bottomLevel;
        }
    }
}
