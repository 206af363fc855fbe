namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Enumeration defining the form in which to adjust a control when its value does not conform
    /// to a particular validation rule.
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// No adjustment
        /// </summary>
        None, 
        /// <summary>
        /// Background color adjustement in case of an error
        /// </summary>
        Background, 
        /// <summary>
        /// Foreground color adjustment in case of an error
        /// </summary>
        Foreground
    }

}
