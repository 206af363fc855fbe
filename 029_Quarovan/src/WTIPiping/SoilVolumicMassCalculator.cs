using System;
using System.Collections.Generic;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Effective vertical stress on top of the layer under evaluation. The soil between
    /// SurfaceLevel and TopOfLayerToBeEvaluated weighs with its unit weight above or below the
    /// phreatic level (or its dry unit weight above it, when IsUseOvenDryUnitWeight), water
    /// standing above the surface adds its weight, and the water pressure of the phreatic level
    /// at the top of the layer is taken off.
    /// </summary>
    public class SoilVolumicMassCalculator
    {
        /// <summary>
        /// Allowed shortfall of the cover thickness against the minimum, for rounding only.
        /// </summary>
        private const double ThicknessTolerance = 1e-6;

        private LanguageType language = LanguageType.Dutch;

        public SoilVolumicMassCalculator()
        {
            VolumicWeightOfWater = 9.81;
        }

        /// <summary>
        /// Gets or sets the language to be used in messages
        /// </summary>
        public LanguageType Language
        {
            get { return language; }
            set { language = value; }
        }

        public PipingProfile SoilProfile { get; set; }
        public double VolumicWeightOfWater { get; set; }
        public double PhreaticLevel { get; set; }
        public double SurfaceLevel { get; set; }
        public double TopOfLayerToBeEvaluated { get; set; }

        /// <summary>
        /// The cover between the surface and the evaluated layer must be at least this thick.
        /// </summary>
        public double MinimumThicknessCoverLayer { get; set; }

        public bool IsUseOvenDryUnitWeight { get; set; }

        /// <summary>
        /// Calculates the effective stress on top of the evaluated layer [kN/m²]. Throws a
        /// <see cref="SoilVolumicMassCalculatorException"/> without a soil profile, or when the
        /// cover is thinner than MinimumThicknessCoverLayer.
        /// </summary>
        public double CalculateEffectiveStress()
        {
            LanguageType previousLanguage = LocalizationManager.CurrentLanguage;
            LocalizationManager.CurrentLanguage = Language;
            try
            {
                if (SoilProfile == null)
                {
                    throw new SoilVolumicMassCalculatorException(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
                }

                if (IsCoverLayerTooThin())
                {
                    throw new SoilVolumicMassCalculatorException(TranslateHelper.Translate(this, "CoverLayerThinnerThanMinimum"));
                }

                double totalStress = 0.0;
                foreach (PipingLayer layer in SoilProfile.Layers)
                {
                    // Only the part of the layer between the evaluated top and the surface counts.
                    double top = Math.Min(layer.TopLevel, SurfaceLevel);
                    double bottom = Math.Max(layer.TopLevel - SoilProfile.GetLayerHeight(layer), TopOfLayerToBeEvaluated);
                    if (top <= bottom)
                    {
                        continue;
                    }

                    // Example: top 1, bottom -3, phreatic 0 give 1 m above and 3 m below it.
                    double thicknessAbove = Math.Max(0.0, top - Math.Max(bottom, PhreaticLevel));
                    double thicknessBelow = top - bottom - thicknessAbove;
                    double weightAbove = IsUseOvenDryUnitWeight ? layer.DryUnitWeight : layer.AbovePhreaticLevel;
                    totalStress += thicknessAbove * weightAbove + thicknessBelow * layer.BelowPhreaticLevel;
                }

                if (PhreaticLevel > SurfaceLevel)
                {
                    totalStress += (PhreaticLevel - SurfaceLevel) * VolumicWeightOfWater;
                }

                double waterPressure = Math.Max(0.0, PhreaticLevel - TopOfLayerToBeEvaluated) * VolumicWeightOfWater;
                return totalStress - waterPressure;
            }
            finally
            {
                LocalizationManager.CurrentLanguage = previousLanguage;
            }
        }

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <returns>A list of error messages, empty when no error is found.</returns>
        public List<string> Validate()
        {
            LanguageType previousLanguage = LocalizationManager.CurrentLanguage;
            LocalizationManager.CurrentLanguage = Language;
            var list = new List<string>();
            try
            {
                LogWhenNaN(list, VolumicWeightOfWater, "VolumicWeightOfWater");
                LogWhenNaN(list, PhreaticLevel, "PhreaticLevel");
                LogWhenNaN(list, SurfaceLevel, "SurfaceLevel");
                LogWhenNaN(list, TopOfLayerToBeEvaluated, "TopOfLayerToBeEvaluated");
                LogWhenNaN(list, MinimumThicknessCoverLayer, "MinimumThicknessCoverLayer");

                if (SoilProfile == null)
                {
                    list.Add(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
                    return list;
                }

                try
                {
                    SoilProfile.Validate();
                }
                catch (PipingProfileException e)
                {
                    list.Add(e.Message);
                }

                if (IsCoverLayerTooThin())
                {
                    list.Add(TranslateHelper.Translate(this, "CoverLayerThinnerThanMinimum"));
                }
            }
            finally
            {
                LocalizationManager.CurrentLanguage = previousLanguage;
            }

            return list;
        }

        private bool IsCoverLayerTooThin()
        {
            return SurfaceLevel - TopOfLayerToBeEvaluated < MinimumThicknessCoverLayer - ThicknessTolerance;
        }

        private void LogWhenNaN(IList<string> list, double value, string paramName)
        {
            if (double.IsNaN(value))
            {
                list.Add(string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName));
            }
        }
    }
}
