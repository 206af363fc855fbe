using System;
using System.Collections.Generic;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Base class for piping calculations.
    /// </summary>
    public class PipingBaseCalculator
    {
        /// <summary>
        /// The factur of safety
        /// </summary>
        private double foSp = 0d;

        /// <summary>
        /// hc height
        /// </summary>
        private double hc;

        /// <summary>
        /// hcp height
        /// </summary>
        private double hcp;

        /// <summary>
        /// Height in critical pipping zone
        /// </summary>
        private double zp;

        /// <summary>
        /// The reduced fall height
        /// </summary>
        private double reducedFall;

        /// <summary>
        /// Rc variable
        /// </summary>
        private double rc = 0.30;

        /// <summary>
        /// Flat to enable/disable the creation of intermediate debug files
        /// </summary>
        private bool isDebugOutputEnabled;

        /// <summary>
        /// The current language to be used in the ChildCalculator.
        /// </summary>
        LanguageType language = LanguageType.Dutch;

        /// <summary>
        /// Gets or sets the model factor piping
        /// </summary>
        public double ModelFactorPiping { get; set; }

        /// <summary>
        /// Gets or sets the river level.
        /// </summary>
        public double HRiver { get; set; }

        /// <summary>
        /// Gets or sets the hExit.
        /// </summary>
        public double HExit { get; set; }

        /// <summary>
        /// Gets or sets the Rc.
        /// </summary>
        public double Rc
        {
            get
            {
                return rc;
            }

            set
            {
                rc = value;
            }
        }

        /// <summary>
        /// Gets or sets the Dtotal.
        /// </summary>
        public double DTotal { get; set; }

        /// <summary>
        /// Gets or sets the seepage length.
        /// </summary>
        public double SeepageLength { get; set; }

        /// <summary>
        /// Gets or sets the BottomLevelAquitardAboveExitPointZ.
        /// The z coordinate of the bottom of an aquitard is that is 
        /// located above the exit point and must be evaluated.
        /// If no aquitards are above the exitpoint then set variable
        /// to NAN.
        /// </summary>
        public double BottomLevelAquitardAboveExitPointZ { get; set; }

        /// <summary>
        /// Gets Zp
        /// </summary>
        public double Zp
        {
            get
            {
                return zp;
            }

            set
            {
                // Do nothing, the value is calculated based on other settings.
            }
        }

        /// <summary>
        /// Gets foSp
        /// </summary>
        public double FoSp
        {
            get
            {
                return foSp;
            }

            set
            {
                // Do nothing, the value is calculated based on other settings.
            }
        }

        /// <summary>
        /// Gets hcp
        /// </summary>
        public double Hcp
        {
            get
            {
                return hcp;
            }

            set
            {
                // Do nothing, the value is calculated based on other settings.
            }
        }

        /// <summary>
        /// Gets hc
        /// </summary>
        public double Hc
        {
            get
            {
                return hc;
            }

            set
            {
                // Do nothing, the value is calculated based on other settings.
            }
        }

        /// <summary>
        /// Gets the ReducedFall
        /// </summary>
        public double ReducedFall
        {
            get
            {
                return reducedFall;
            }

            set
            {
                // Do nothing, the value is calculated based on other settings.
            }
        }

        private string RiverHexitRcDTotalError
        {
            get
            {
                return TranslateHelper.Translate(this, "HRiver_HExit_Rc_DTotal_Zero");
            }
        }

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
        /// Executes the calculation
        /// </summary>
        public void Calculate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            // The dumper is created before the try so that the dumps before and after the
            // calculation share one id and get consecutive file indices.
            var dumper = new XmlDumper();

            try
            {
                // The input state is dumped first and the result state in the finally block, so a
                // failing calculation still leaves both files.
                DumpThis(dumper);

                // Order matters: zp and the factor of safety read the hc and reducedFall fields
                // set here, so these two must come first.
                hc = GetHc();
                reducedFall = GetReducedFall();
                // Example: ModelFactorPiping 1.0, hc 4.0 and reducedFall 2.5 give zp = 1.5; a
                // negative zp means the reduced fall exceeds the critical height.
                zp = ModelFactorPiping * hc - reducedFall;
                DetermineFactorOfSafety();

                // Provides hcp as a possible critical height to provide information about the critical height,
                // not being zp but the waterlevel at the exit point being too large.
                hcp = ModelFactorPiping * hc + HExit + Rc * DTotal;
            }
            finally
            {
                // This runs even when GetHc throws, which happens when a subclass does not
                // override it.
                DumpThis(dumper);

                // Set the language back to the language of the previous thread.
                LocalizationManager.CurrentLanguage = languageOfCurrentThread;
            }
        }

        /// <summary>
        /// Validate the current input variables.
        /// </summary>
        /// <returns>An list with error messages, empty when no error found.</returns>
        public List<string> Validate()
        {
            // Store currently used language.
            LanguageType languageOfCurrentThread = LocalizationManager.CurrentLanguage;

            // Set the status of the current thread to the language of this instance:
            LocalizationManager.CurrentLanguage = Language;

            var list = new List<string>();
            var dumper = new XmlDumper();

            try
            {
                DumpThis(dumper);
                list.AddRange(PerformValidate());
            }
            finally
            {
                DumpThis(dumper);

                // Set the language back to the language of the previous thread.
                LocalizationManager.CurrentLanguage = languageOfCurrentThread;
            }

            return list;
        }

        /// <summary>
        /// Dump Object
        /// </summary>
        /// <param name="dumper">The dumper.</param>
        protected void DumpThis(XmlDumper dumper)
        {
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
        public PipingBaseCalculator FillFromDebugFile(String content)
        {
            var deserializer = new XmlDeserializer();
            if (!String.IsNullOrEmpty(content))
            {
                var instance = (PipingBaseCalculator)deserializer.XmlDeserializeFromString(content);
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
            return "FoS = " + foSp;
        }

        /// <summary>
        /// Performs the validate.
        /// </summary>
        /// <returns>List of string with error messages, Empty if no error is found</returns>
        protected virtual List<string> PerformValidate()
        {
            var list = new List<string>();

            // A reduced fall of zero would leave the factor of safety without a finite value, so
            // it is reported as one combined error on HRiver, HExit, Rc and DTotal.
            if (Math.Abs(GetReducedFall()) < Double.Epsilon)
            {
                list.Add(RiverHexitRcDTotalError);
            }

            if (double.IsNaN(SeepageLength))
            {
                LogParameterIsNaN(list, "SeepageLength");
            }

            if (double.IsNaN(HRiver))
            {
                LogParameterIsNaN(list, "HRiver");
            }

            if (double.IsNaN(Rc))
            {
                LogParameterIsNaN(list, "Rc");
            }

            // A NaN Rc fails this comparison, so a NaN value only gives the NaN message and never
            // also this one.
            if (Rc < 0.0)
            {
                list.Add(TranslateHelper.Translate(this, "RcLessThan0"));
            }

            if (double.IsNaN(DTotal))
            {
                LogParameterIsNaN(list, "DTotal");
            }

            if (double.IsNaN(ModelFactorPiping))
            {
                LogParameterIsNaN(list, "ModelFactorPiping");
            }

            if (double.IsNaN(HExit))
            {
                LogParameterIsNaN(list, "HExit");
            }

            return list;
        }

        /// <summary>
        /// Determines whether piping is possible
        /// </summary>
        /// <returns>
        /// True if piping is possible; otherwise false
        /// </returns>
        private bool IsPipingPossible()
        {
            // The length here has to be zero.
            // The length here is determined in the GUI.
            const double ZeroTolerance = 1e-8;
            // A DTotal of zero marks that the aquitard level must decide whether piping can occur.
            bool determineAquitardAboveExitPoint =
                Math.Abs(DTotal) < ZeroTolerance;
            bool ifThereIsNoDataItMustBeLowerThanExitPoint =
                !double.IsNaN(BottomLevelAquitardAboveExitPointZ);
            // When the bottom level is NaN this comparison is false, but that value is never used
            // because of the NaN check below.
            bool lowerThanExitPoint = BottomLevelAquitardAboveExitPointZ <= HExit;

            // With DTotal not zero the aquitard level is ignored and piping is always treated as
            // possible.
            if (determineAquitardAboveExitPoint)
            {
                if (ifThereIsNoDataItMustBeLowerThanExitPoint)
                {
                    return lowerThanExitPoint;
                }

                // There is no upper limit interpollation in a soil profile
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs the parameter is NaN.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="paramName">Name of the parameter.</param>
        protected void LogParameterIsNaN(IList<string> list, string paramName)
        {
            string nanParameterError = string.Format(TranslateHelper.Translate(this, "NaNParameterError"), paramName);
            list.Add(nanParameterError);
        }

        /// <summary>
        /// Determines the factor of safety.
        /// </summary>
        private void DetermineFactorOfSafety()
        {
            // Reset first so that a result from an earlier run never survives when the critical
            // height is zero.
            foSp = 0.0;
            if (!IsPipingPossible())
            {
                // Infinity means piping cannot occur here, which is not the same as a zero factor.
                foSp = double.PositiveInfinity;
                return;
            }

            double hcHeigthModelFactor = ModelFactorPiping * hc;

            // Don't try to calculate when the critical height has been set to 0 
            const double ZeroTolerance = 1e-8;
            if (Math.Abs(hcHeigthModelFactor) > ZeroTolerance)
            {
                // When the reduced fall is zero or negative the divisor becomes 0, so the result
                // is positive or negative infinity rather than a negative factor. Example: 4.0 /
                // 2.5 = 1.6.
                foSp = (hcHeigthModelFactor) / Math.Max(0, reducedFall);
            }
        }

        /// <summary>
        /// Gets the Hc based on the parameters which have been set.
        /// </summary>
        /// <returns></returns>
        protected virtual double GetHc()
        {
            throw new Exception(TranslateHelper.Translate(this, "GetHcNotOverridenInDerivedClass"));
        }

        /// <summary>
        /// Gets the reduced fall
        /// </summary>
        /// <returns></returns>
        private double GetReducedFall()
        {
            // Example: HRiver 5.0, HExit 1.0, Rc 0.3 and DTotal 2.0 give 5.0 - 1.0 - 0.6 = 3.4.
            return (HRiver - HExit - Rc * DTotal);
        }
    }
}
