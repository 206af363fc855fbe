namespace Quarovan.Stability
{
    /// <summary>
    /// Selects which group of soil properties an input form shows; All is the default form with
    /// every property. Implicit values, so keep this order.
    /// </summary>
    public enum SoilPropertiesFilterType
    {
        /// <summary>
        /// All AKA DefaultFilterForm
        /// </summary>
        All,

        /// <summary>
        /// Show only c-phi-model
        /// </summary>
        CPhiModel,

        /// <summary>
        /// Show only su-measured
        /// </summary>
        SuMeasured,

        /// <summary>
        /// Show only su-calculated
        /// </summary>
        SuCalculated,

        /// <summary>
        /// Show only su-gradient
        /// </summary>
        SuGradient,

        /// <summary>
        /// Show only shear-strength-parameters
        /// </summary>
        ShearStrengthParameters,

        /// <summary>
        /// Show only shear-strength-input
        /// </summary>
        ShearStrengthInput,

        /// <summary>
        /// Show only shear-strength-model
        /// </summary>
        ShearStrengthModel
    }
}
