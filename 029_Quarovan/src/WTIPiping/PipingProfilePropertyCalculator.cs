using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Calculator which calculates the piping profile properties for a
    /// profile containing 2 consecutive clay layers.
    /// </summary>
    public class PipingProfilePropertyCalculator
    {
        /// <summary>
        /// The current language to be used in the ChildCalculator.
        /// </summary>
        LanguageType language = LanguageType.Dutch;

        /// <summary>
        /// Initializes a new instance of the <see cref="PipingProfilePropertyCalculator"/> class.
        /// </summary>
        public PipingProfilePropertyCalculator()
        {
            // NaN means no aquitard was found above the exit point; the base calculator reads a
            // NaN bottom level the same way.
            HasAquiferBelowExitPoint = false;
            BottomLevelAquitardAboveExitPoint = double.NaN;
        }

        /// <summary>
        /// Gets or sets The piping profile under investigation.
        /// </summary>
        public PipingProfile SoilProfile { get; set; }

        /// <summary>
        /// Gets or sets the surface line to get the ground level at the exit point.
        /// </summary>
        public PipingSurfaceLine SurfaceLine { get; set; }

        /// <summary>
        /// Gets or sets the exit point x coordinate.
        /// </summary>
        public double ExitPointX { get; set; }

        /// <summary>
        /// Gets a value indicating whether there is an aquifer below exit point.
        /// </summary>
        public bool HasAquiferBelowExitPoint { get; private set; }

        /// <summary>
        /// Gets the z coordinate of the bottom of an aquitard is that is 
        /// located above the exit point and must be evaluated.
        /// If no aquitards are above the exit point then z value is NAN.
        /// </summary>
        public double BottomLevelAquitardAboveExitPoint { get; private set; }

        /// <summary>
        /// Gets or sets the language to be used in messages
        /// </summary>
        public LanguageType Language
        {
            get
            {
                return language;
            }

            set
            {
                language = value;
            }
        }

        /// <summary>
        /// Calculates this instance.
        /// </summary>
        public void Calculate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            // Calculate does not validate its inputs; Validate must pass first, or a null profile
            // or surface line throws here. Calculate has no finally block, so after an exception
            // the thread keeps this instance's language.
            var exitZ = SurfaceLine.GetZatX(ExitPointX);
            DetermineAquitardAboveExitPoint(exitZ);
            DetermineAquiferBelowExitPoint(exitZ);

            // Set the language back to the language of the previous thread.
            LocalizationManager.CurrentLanguage = languageOfCurrentThread;
        }

        /// <summary>
        /// Validates the piping profile properties calculator
        /// </summary>
        /// <returns>List with error messages, empty if no error found</returns>
        public virtual List<string> Validate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            var errorList = new List<string>();

            try
            {
                // Each check returns at once because later checks dereference the objects tested
                // before them.
                if (SoilProfile == null)
                {
                    errorList.Add(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
                    return errorList;
                }

                if (SurfaceLine == null)
                {
                    errorList.Add(TranslateHelper.Translate(this, "SurfaceLineNotDefined"));
                    return errorList;
                }

                if (SurfaceLine.Points.Count < 2)
                {
                    errorList.Add(TranslateHelper.Translate(this, "SurfaceLineAtLeastTwoPoints"));
                    return errorList;
                }

                try
                {
                    SoilProfile.Validate();
                }
                catch (PipingProfileException ex)
                {
                    errorList.Add(ex.Message);
                    return errorList;
                }

                try
                {
                    SurfaceLine.Validate();
                }
                catch (PipingSurfaceLineException ex)
                {
                    errorList.Add(ex.Message);
                    return errorList;
                }

                // Every surface line point must lie within the soil profile. Otherwise the
                // separating level used for the aquitard could lie above the profile top.
                if (SurfaceLine.Points.Max(p => p.Z) > SoilProfile.TopLevel)
                {
                    errorList.Add(TranslateHelper.Translate(this, "SurfaceLineAboveProfile"));
                    return errorList;
                }

                // The bounds use the first and last points, which assumes the points are ordered
                // by X. A NaN X is rejected explicitly because it would pass both comparisons.
                if (double.IsNaN(ExitPointX) || ExitPointX < SurfaceLine.Points.First().X || ExitPointX > SurfaceLine.Points.Last().X)
                {
                    errorList.Add(TranslateHelper.Translate(this, "ExitPointXNotOnSurfaceLine"));
                    return errorList;
                }
            }
            finally
            {
                // Set the language back to the language of the previous thread.
                LocalizationManager.CurrentLanguage = languageOfCurrentThread;
            }

            return errorList;
        }

        private void DetermineAquiferBelowExitPoint(double exitPointZ)
        {
            // This skips layers that begin at or above the exit level and non-aquifers. Any
            // remaining layer is an aquifer whose top lies below the exit point.
            HasAquiferBelowExitPoint =
                SoilProfile.Layers
                    .SkipWhile(l => l.TopLevel >= exitPointZ || !l.IsAquifer)
                    .Any();
        }

        private void DetermineAquitardAboveExitPoint(double exitPointZ)
        {
            // Only levels below the highest surface point are accepted as an aquitard bottom.
            var separatingLevel = SurfaceLine.Points.Max(p => p.Z);
            BottomLevelAquitardAboveExitPoint = double.NaN;

            // The layers are walked in reverse. Layers with a top below the exit level are
            // skipped, plus one more layer, and then non-aquifers are skipped. The first aquifer
            // found after that is used.
            var layerBelowEvaluatedLayer = SoilProfile.Layers
                .AsEnumerable().Reverse()
                .SkipWhile(l => l.TopLevel < exitPointZ)
                .Skip(1)
                .SkipWhile(l => !l.IsAquifer)
                .FirstOrDefault();

            if (layerBelowEvaluatedLayer != null)
            {
                // Top level minus the layer height gives the bottom of that layer, which is stored
                // as the aquitard bottom. Example: top 2.0 and height 1.5 give z = 0.5.
                var z = layerBelowEvaluatedLayer.TopLevel
                        - SoilProfile.GetLayerHeight(layerBelowEvaluatedLayer);
                // If no layer qualifies, or z is not below the separating level, the value stays
                // NaN.
                if (z < separatingLevel)
                {
                    BottomLevelAquitardAboveExitPoint = z;
                }
            }
        }
    }
}
