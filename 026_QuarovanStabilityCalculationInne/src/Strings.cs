namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Strings.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Constant value for Dutch language.
        /// </summary>
        public const int CLDutch = 0;

        /// <summary>
        /// Constant value for English language.
        /// </summary>
        public const int CLEnglish = 1;

        /// <summary>
        /// Constant value for German language.
        /// </summary>
        public const int CLGerman = 2;

        /// <summary>
        /// Constant value for French language.
        /// </summary>
        public const int CLFrench = 3;

        /// <summary>
        /// Constant value for amount available languages. 
        /// </summary>
        public const int CLAvailableLanguage = 4;

        /// <summary>
        /// Constant value for amount languages.
        /// </summary>
        public const int CLanguageCount = 5;

        /// <summary>
        /// The language index.
        /// </summary>
        public static int GLI = 0;

        /// <summary>
        /// The language output
        /// </summary>
        public static int GLO = 0;

        /// <summary>
        /// The c covariances not specified
        /// </summary>
        public static string[] sCovariancesNotSpecified = {
            "Geen Standaard Deviaties ingevoerd", "There are no Standard Deviations specified",
            "There are no Standard Deviations specified", "There are no Standard Deviations specified",
            "There are no Standard Deviations specified"
        };

        /// <summary>
        /// The c instant variables not specified
        /// </summary>
        public static string[] sInstantVariablesNotSpecified = {
            "Geen Instant Variables ingevoerd", "There are no Instant Variables specified",
            "There are no Instant Variables specified", "There are no Instant Variables specified",
            "There are no Instant Variables specified"
        };

        /// <summary>
        /// The string close on dialog
        /// </summary>
        public static string[] sProgressDialogClose = { "Sluiten", "Close", "Close", "Fermer", "Close" };

        /// <summary>
        /// The abort button on dialog
        /// </summary>
        public static string[] sProgressDialogCancel = { "Annuleren", "Cancel", "Cancel", "Annuler", "Cancel" };

        /// <summary>
        /// The abort button on dialog
        /// </summary>
        public static string[] sProgressDialogAbort = { "Afbreken", "Abort", "Abort", "Interrompre", "Abort" };

        /// <summary>
        /// The string all distributions deterministic
        /// </summary>
        public static string[] sAllDistDeterministic = new[]
        { "Alle verdelingen zijn deterministich", "All distributions are deterministic", "All distributions are deterministic", "All distributions are deterministic", "All distributions are deterministic" };

        /// <summary>
        /// The string matrix too small
        /// </summary>
        public static string[] sMAtrixtoosmall = new[]
        { "Onjuiste dimensie van een matrix",  "Wrong dimension of a matrix",  "Wrong dimension of a matrix",  "Wrong dimension of a matrix",  "Wrong dimension of a matrix"};

        /// <summary>
        /// The string covariantie matrix is singular
        /// </summary>
        public static string[] sCovMAtrixUndefined = new[]
        {"Covariantie matrix is singulier" , "Singular covariance Matrix" , "Singular covariance Matrix" , "La matrice de covariance est singulière" , "Singular covariance Matrix"};

        /// <summary>
        /// The string no convergence reached
        /// </summary>
        public static string[] sNoConvergenceReached = new[]
        {"Geen convergentie bereikt" , "No Convergence reached" , "No Convergence reached" , "pas de convergence" , "No Convergence reached"};

        /// <summary>
        /// The string all partial derivatives are zero
        /// </summary>
        public static string[] sAllPartZero = new[]
        { "Alle partiele afgeleiden zijn nul", "All partial derivatives are zero", "All partial derivatives are zero", "All partial derivatives are zero", "All partial derivatives are zero"};

        /// <summary>
        /// The string unknown distribution
        /// </summary>
        public static string[] sUnKownDistribution = new[]
        { "Onbekende verdeling", "Unknown distribution", "Unknown distribution", "Unknown distribution", "Unknown distribution" };

        /// <summary>
        /// The string negative standard deviation
        /// </summary>
        public static string[] sNegStdev = new[]
        { "Negatieve standaardafwijking", "negative standard deviation", "negative standard deviation", "negative standard deviation", "negative standard deviation" };

        /// <summary>
        /// The string inadmissible parameter value found
        /// </summary>
        public static string[] sNotAllowedParameter = new[]
                                                          {
                                                              "Ongeoorloofde waarde voor parameter gevonden",
                                                              "Inadmissible parameter value found",
                                                              "Inadmissible parameter value found",
                                                              "Inadmissible parameter value found",
                                                              "Inadmissible parameter value found"
                                                          };

        /// <summary>
        /// The string expected mean outside definition range
        /// </summary>
        public static string[] sMeanOutsideDef = new[]
        { "Verwachtingswaarde buiten definitie bereik ", "Expected Mean outside definition range", "Expected Mean outside definition range", "Expected Mean outside definition range", "Expected Mean outside definition range"};

        /// <summary>
        /// The string form error
        /// </summary>
        public static string[] sUnKownFormError = new[]
        { "Een fout in FORM " , "FORM Error" , "FORM Error" , "FORM Error" , "FORM Error"};
    }
}
