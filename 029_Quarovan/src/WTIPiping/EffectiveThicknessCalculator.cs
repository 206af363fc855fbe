using System;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    #region EffectiveThicknessCalculatorException
    /// <summary>
    /// Exception thrown when the <see cref="EffectiveThicknessCalculator"/> class has resulted in a exception.
    /// </summary>
    public class EffectiveThicknessCalculatorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EffectiveThicknessCalculatorException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public EffectiveThicknessCalculatorException(string message)
            : base(message)
        {
        }
    }
    #endregion

    /// <summary>
    /// Class holding all methods to calcute effective thickness and effective stress.
    /// </summary>
    public class EffectiveThicknessCalculator
    {
        /// <summary>
        /// Flat to enable/disable the creation of intermediate debug files
        /// </summary>
        bool isDebugOutputEnabled;

        #region Default Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EffectiveThicknessCalculator"/> class.
        /// </summary>
        public EffectiveThicknessCalculator()
        {
            // This default is in kN/m3. Stresses scale with it, so other inputs must use the same
            // units.
            VolumicWeightOfWater = 9.81;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The current language to be used in the EffectiveThicknessCalculator.
        /// </summary>
        LanguageType language = LanguageType.Dutch;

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
        /// Gets or sets the volumic weight of water.
        /// </summary>
        public double VolumicWeightOfWater { get; set; }

        /// <summary>
        /// Gets or sets the soil profile.
        /// </summary>
        public PipingProfile SoilProfile { get; set; }

        /// <summary>
        /// Gets or sets the surface line.
        /// </summary>
        public PipingSurfaceLine SurfaceLine { get; set; }

        /// <summary>
        /// Gets or sets the X-coordinates of exit point.
        /// </summary>
        public double ExitPointXCoordinate { get; set; }

        /// <summary>
        /// The phreatic level.
        /// </summary>
        public double PhreaticLevel { get; set; }

        /// <summary>
        /// The effective stress.
        /// </summary>
        private double bottomAquiferLayerEffectiveStress = Double.NaN;
        
        /// <summary>
        /// The effective height.
        /// </summary>
        private double bottomAquiferLayerEffectiveHeight = double.NaN;

        /// <summary>
        /// The effective stress.
        /// </summary>
        private double inbetweenAquiferLayerEffectiveStress = Double.NaN;

        /// <summary>
        /// The effective height.
        /// </summary>
        private double inbetweenAquiferLayerEffectiveHeight = double.NaN;

        /// <summary>
        /// Gets the effective stress.
        /// </summary>
        public double EffectiveStress
        {
            get
            {
                // When a top aquifer exists, the in-between result is returned even though the
                // bottom result is also computed. Reading this before Calculate gives NaN, and
                // reading it with no soil profile throws.
                return SoilProfile.TopAquiferLayer != null ? inbetweenAquiferLayerEffectiveStress : bottomAquiferLayerEffectiveStress;
            }
        }

        /// <summary>
        /// Gets the effective height.
        /// </summary>
        public double EffectiveHeight
        {
            get
            {
                return SoilProfile.TopAquiferLayer != null ? inbetweenAquiferLayerEffectiveHeight : bottomAquiferLayerEffectiveHeight;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Calculates Effective Thickness and Stress.
        /// </summary>
        public void Calculate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            var xmlDumper = new XmlDumper();
            try
            {
                DumpThis(xmlDumper);

                ThrowWhenSoilProfileIsNull();

                ThrowWhenSurfaceLineIsNull();

                // These are reset so that a profile without a top aquifer never reports the values
                // from an earlier run.
                inbetweenAquiferLayerEffectiveStress = Double.NaN;
                
                inbetweenAquiferLayerEffectiveHeight = Double.NaN;

                if (SoilProfile.TopAquiferLayer != null)
                {
                    CalculateEffectiveHeightAndStress(SoilProfile.TopAquiferLayer.TopLevel, out inbetweenAquiferLayerEffectiveHeight, out inbetweenAquiferLayerEffectiveStress);
                }

                // BottomAquiferLayer is not checked for null here. Validate reports a profile with
                // no aquifer, but Calculate still requires a bottom aquifer.
                CalculateEffectiveHeightAndStress(SoilProfile.BottomAquiferLayer.TopLevel, out bottomAquiferLayerEffectiveHeight, out bottomAquiferLayerEffectiveStress);
            }
            finally
            {
                DumpThis(xmlDumper);

                // Set the language back to the language of the previous thread.
                LocalizationManager.CurrentLanguage = languageOfCurrentThread;
            }
        }

        /// <summary>
        /// Validates all intermediate results of this the calculator.
        /// </summary>
        /// <returns>Errors encountered during validation</returns>
        public virtual List<string> Validate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            var list = new List<string>();
            var xmlDumper = new XmlDumper();

            try
            {
                DumpThis(xmlDumper);

                if (double.IsNaN(VolumicWeightOfWater))
                {
                    LogParameterIsNaN(list, "VolumicWeightOfWater");
                }

                if (double.IsNaN(PhreaticLevel))
                {
                    LogParameterIsNaN(list, "PhreaticLevel");
                }

                if (double.IsNaN(ExitPointXCoordinate))
                {
                    LogParameterIsNaN(list, "ExitPointXCoordinate");
                }

                if (SoilProfile == null)
                {
                    list.Add(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
                    return list;
                }

                if (SurfaceLine == null)
                {
                    list.Add(TranslateHelper.Translate(this, "SurfaceLineNotDefined"));
                    return list;
                }

                if (SurfaceLine.Points.Count < 2)
                {
                    list.Add(TranslateHelper.Translate(this, "SurfaceLineAtLeastTwoPoints"));
                    return list;
                }

                // Unlike the null checks, failures from the surface line and the profile are
                // collected rather than returned early, so both messages can appear together.
                try
                {
                    SurfaceLine.Validate();
                }
                catch (Exception validationException)
                {
                    list.Add(validationException.Message);
                }

                try
                {
                    SoilProfile.Validate();
                }
                catch (Exception validationException)
                {
                    list.Add(validationException.Message);
                }

                double? topAquifer = null;

                if (SoilProfile.BottomAquiferLayer != null)
                {
                    topAquifer = SoilProfile.BottomAquiferLayer.TopLevel;
                }
                
                // The top aquifer takes precedence over the bottom one. Only an error when both
                // are missing matters here; the level itself is not used further.
                if (SoilProfile.TopAquiferLayer != null)
                {
                    topAquifer = SoilProfile.TopAquiferLayer.TopLevel;
                }

                if (!topAquifer.HasValue)
                {
                    list.Add(TranslateHelper.Translate(this, "SoilProfileHasNoAquifer"));
                }
            }
            finally
            {
                DumpThis(xmlDumper);

                // Set the language back to the language of the previous thread.
                LocalizationManager.CurrentLanguage = languageOfCurrentThread;
            }

            return list;
        }

        /// <summary>
        /// Gets the width of the ditch.
        /// </summary>
        public double GetEffectiveWidthDitch()
        {
            // With unequal bank heights, the lower bank's level is drawn horizontally across to
            // the higher bank's slope. The width is measured from that intersection to the lower
            // bank.
            if (SurfaceLine.DitchPolderSide.Z > SurfaceLine.DitchDikeSide.Z)
            {
                Point2D sllXz = new Point2D(SurfaceLine.DitchPolderSide.X, SurfaceLine.DitchPolderSide.Z);
                Point2D bslXz = new Point2D(SurfaceLine.BottomDitchPolderSide.X, SurfaceLine.BottomDitchPolderSide.Z);
                Point2D dslXz = new Point2D(SurfaceLine.DitchDikeSide.X, SurfaceLine.DitchDikeSide.Z);
                Point2D dxz1Xz = new Point2D(SurfaceLine.DitchPolderSide.X, SurfaceLine.DitchDikeSide.Z);
                Point2D pOutXz = null;

                // The intersection result is not checked, so parallel or non-meeting lines leave
                // pOutXz null and the next line throws.
                Routines2D.DetermineIf2DLinesIntersectStrickly(sllXz, bslXz, dslXz, dxz1Xz, ref pOutXz);

                return pOutXz.X - SurfaceLine.DitchDikeSide.X;
            }

            if (SurfaceLine.DitchPolderSide.Z < SurfaceLine.DitchDikeSide.Z)
            {
                Point2D sllXz = new Point2D(SurfaceLine.DitchDikeSide.X, SurfaceLine.DitchDikeSide.Z);
                Point2D bslXz = new Point2D(SurfaceLine.BottomDitchDikeSide.X, SurfaceLine.BottomDitchDikeSide.Z);
                Point2D dslXz = new Point2D(SurfaceLine.DitchPolderSide.X, SurfaceLine.DitchPolderSide.Z);
                Point2D dxz1Xz = new Point2D(SurfaceLine.DitchDikeSide.X, SurfaceLine.DitchPolderSide.Z);
                Point2D pOutXz = null;

                Routines2D.DetermineIf2DLinesIntersectStrickly(sllXz, bslXz, dslXz, dxz1Xz, ref pOutXz);

                return SurfaceLine.DitchPolderSide.X - pOutXz.X;
            }

            // With equal bank heights the width is simply the horizontal distance between the
            // banks.
            return SurfaceLine.DitchPolderSide.X - SurfaceLine.DitchDikeSide.X;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Logs the parameter is NaN.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="paramName">Name of the parameter.</param>
        private void LogParameterIsNaN(IList<string> list, string paramName)
        {
            string nanParameterError = String.Format(
                TranslateHelper.Translate(this, "NaNParameterError"), paramName);
            list.Add(nanParameterError);
        }

        /// <summary>
        /// Calculates the effective thickness of a layer based on the given height of the layer
        /// and the exit point X coordinate which has been defined.
        /// </summary>
        /// <param name="topLevel">The top level of the layer. </param>
        /// <param name="effectiveHeight"> </param>
        /// <param name="effectiveStress"> </param>
        /// <returns>The effective thickness of the given top layer.</returns>
        private void CalculateEffectiveHeightAndStress(double topLevel, out double effectiveHeight, out double effectiveStress)
        {
            var point = new PipingPoint(ExitPointXCoordinate, 0.0, 0.0, PipingCharacteristicPointType.None);
            double surfaceLevel = SurfaceLine.GetZatX(ExitPointXCoordinate);

            // Inside the ditch the cover thickness comes from the ditch geometry instead of the
            // ground level at the exit point.
            if (IsPointPartOfDitch(point))
            {
                effectiveHeight = DetermineThicknessCoverLayerAtDitch(topLevel);
            }
            else
            {
                // Example: surface 1.0 and aquifer top -3.0 give an effective height of 4.0.
                effectiveHeight = surfaceLevel - topLevel;
            }

            var soilVolumicMassCalculator = new SoilVolumicMassCalculator
            {
                MinimumThicknessCoverLayer = effectiveHeight,
                PhreaticLevel = PhreaticLevel,
                SurfaceLevel = topLevel + effectiveHeight,
                TopOfLayerToBeEvaluated = topLevel,
                SoilProfile = SoilProfile,
                VolumicWeightOfWater = VolumicWeightOfWater
            };

            effectiveStress = soilVolumicMassCalculator.CalculateEffectiveStress();
        }

        /// <summary>
        /// Determines whether a given point is located at the ditch by checking if
        /// the point+/- shrink factor is defined on the ground surface line for the x coordinate.
        /// </summary>
        /// <param name="point">The x coordinate to check for ditch dike side and ditch polder side</param>
        /// <returns>True when x coordinate is part of ditch, otherwise false.</returns>
        private bool IsPointPartOfDitch(PipingPoint point)
        {
            // Both ends are inclusive, so an exit point exactly on a ditch bank counts as part of
            // the ditch.
            if (SurfaceLine.HasDitch() && SurfaceLine.DitchDikeSide.X <= point.X && SurfaceLine.DitchPolderSide.X >= point.X)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the thickness of the cover layer at ditch.
        /// </summary>
        /// <param name="topAquifer">The top level of the aquifer.</param>
        /// <returns>
        /// The minimum of the cover layer inside at the ditch.
        /// </returns>
        private double DetermineThicknessCoverLayerAtDitch(double topAquifer)
        {
            // Height inside ditch unless adjusted by anything else.
            var effectiveThickness = 0.0;

            if (SurfaceLine.HasDitch())
            {
                // The ditch centre is taken as the midpoint of the two bottom points, not of the
                // top banks.
                var ditchBottomCenterX = (SurfaceLine.BottomDitchDikeSide.X + SurfaceLine.BottomDitchPolderSide.X) / 2;

                // Effective width > original width => heave at the two corners of the ditch
                var originalWidthWetArea = Math.Min(SurfaceLine.DitchDikeSide.Z, SurfaceLine.DitchPolderSide.Z) - topAquifer;
                var effectiveWidthDitch = GetEffectiveWidthDitch();

                // Width bottom ditch <= width middle ditch => sheave from all sides.
                var widthBottomDitch = SurfaceLine.BottomDitchPolderSide.X - SurfaceLine.BottomDitchDikeSide.X;
                var heightMiddle = SurfaceLine.GetZatX(ditchBottomCenterX) - topAquifer;

                // The first matching case wins. A wide effective width uses the height under the
                // lower bank; a wide bottom uses the height at the centre.
                if (effectiveWidthDitch > originalWidthWetArea)
                {
                    effectiveThickness = originalWidthWetArea;
                }
                else if (widthBottomDitch > heightMiddle)
                {
                    effectiveThickness = heightMiddle;
                }
                else
                {
                    effectiveThickness = DetermineMinimumThicknessInBetween(topAquifer, ditchBottomCenterX);
                }
            }

            return effectiveThickness;
        }

        /// <summary>
        /// Determines minimum thickness of the cover layer in between unless
        /// a higher value is present in the soil profile at a defined x coordinate in between dike and polder side
        /// </summary>
        /// <param name="topAquifer">The top aquifer.</param>
        /// <param name="ditchBottomCenterX">X-Coordinate in the center of the ditch</param>
        /// <returns></returns>
        private double DetermineMinimumThicknessInBetween(double topAquifer, double ditchBottomCenterX)
        {
            //1: check with vertical line through the x coordinate in the ditch, if the surface line is highers/lower in between the dike and polder side
            var pditchBottomXz = new PipingPoint(ditchBottomCenterX, 0.0, topAquifer, PipingCharacteristicPointType.None);
            // These two far points lie 1000 to either side of the ditch centre and 2000 above the
            // aquifer top. The lines from them to the centre-bottom point cut through the ditch
            // slopes.
            var pditchBottomBeforeXz = new PipingPoint(ditchBottomCenterX - 1000, 0.0, topAquifer + 2000.0, PipingCharacteristicPointType.None);
            var pditchBottomAfterXz = new PipingPoint(ditchBottomCenterX + 1000, 0.0, topAquifer + 2000.0, PipingCharacteristicPointType.None);

            IList<PipingPoint> pIntersectionInBetweenSlXz = SurfaceLine.IntersectionPointsXzWithLineXz(pditchBottomBeforeXz, pditchBottomXz);
            // MaxValue as the start makes any intersection replace it. With no intersections the
            // start point remains and its X of 0 drives the bank test below.
            var pZMin = new PipingPoint(0, 0, double.MaxValue, PipingCharacteristicPointType.None);
            foreach (var pIntersection in pIntersectionInBetweenSlXz)
            {
                // Using <= means that when levels are equal, the later intersection in the list is
                // kept.
                if (pIntersection.Z <= pZMin.Z)
                {
                    pZMin = pIntersection;
                }
            }

            // A lowest intersection outside the bank falls back to the bank's own level.
            var intersectionBefore = pZMin.X < SurfaceLine.DitchDikeSide.X
                                         ? SurfaceLine.DitchDikeSide.Z
                                         : pZMin.Z;

            IList<PipingPoint> pIntersectionAfterSlXz = SurfaceLine.IntersectionPointsXzWithLineXz(pditchBottomAfterXz, pditchBottomXz);
            pZMin = new PipingPoint(0, 0, double.MaxValue, PipingCharacteristicPointType.None);

            foreach (PipingPoint pIntersection in pIntersectionAfterSlXz)
            {
                if (pIntersection.Z <= pZMin.Z)
                {
                    pZMin = pIntersection;
                }
            }

            var intersectionAfter = pZMin.X > SurfaceLine.DitchPolderSide.X
                                         ? SurfaceLine.DitchPolderSide.Z
                                         : pZMin.Z;

            var min = Math.Min(intersectionBefore, intersectionAfter);
            min -= topAquifer;
            // The result is clamped at zero, so a surface lying below the aquifer top never gives
            // a negative thickness.
            min = Math.Max(min, 0.0);
            return min;
        }

        /// <summary>
        /// Throws if soil profile is null.
        /// </summary>
        private void ThrowWhenSoilProfileIsNull()
        {
            if (SoilProfile == null)
            {
                throw new EffectiveThicknessCalculatorException(TranslateHelper.Translate(this, "SoilprofileNotDefined"));
            }
        }

        /// <summary>
        /// Throws if SurfaceLine is null.
        /// </summary>
        private void ThrowWhenSurfaceLineIsNull()
        {
            if (SurfaceLine == null)
            {
                throw new EffectiveThicknessCalculatorException(TranslateHelper.Translate(this, "SurfaceLineNotDefined"));
            }
        }
        #endregion

        #region Debug functionality
        /// <summary>
        /// Dump Object
        /// </summary>
        /// <param name="dumper">The dumper.</param>
        protected void DumpThis(XmlDumper dumper)
        {
            // Dumps are written only after EnableDebugOutput has been called, and there is no way
            // to switch them off again.
            if (isDebugOutputEnabled)
            {
                dumper.DumpObject(this);
            }
        }

        /// <summary>
        /// Enables the debug output.
        /// </summary>
        public void EnableDebugOutput()
        {
            isDebugOutputEnabled = true;
        }

        /// <summary>
        /// Fills from debug file.
        /// </summary>
        /// <param name="content">The content contained in the debug file.</param>
        /// <returns></returns>
        public EffectiveThicknessCalculator FillFromDebugFile(String content)
        {
            var deserializer = new XmlDeserializer();
            // An empty or null content returns null without attempting to deserialize.
            if (!String.IsNullOrEmpty(content))
            {
                var instance = (EffectiveThicknessCalculator)deserializer.XmlDeserializeFromString(content);
                return instance;
            }

            return null;
        }

        /// <summary>
        /// Gets the main result
        /// </summary>
        /// <returns>The main result</returns>
        public string GetMainResult()
        {
            return "Eff height = " + EffectiveHeight;
        }
        #endregion
    }
}
