namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Enumeration for types of bindings that can be done
    /// </summary>
    public enum BindingType
    {
        /// <summary>
        /// Binding of a value from the data source
        /// </summary>
        Value,
        /// <summary>
        /// Binding of a label from the data source
        /// </summary>
        Label,
        /// <summary>
        /// Binding of an unit from the data source
        /// </summary>
        Unit,
        /// <summary>
        /// Binding of a label and a unit from the data source
        /// </summary>
        LabelAndUnit,
        /// <summary>
        /// Binding of a label and a value from the data source
        /// </summary>
        LabelAndValue,
        /// <summary>
        /// Binding for visibility
        /// </summary>
        Visibility,
        /// <summary>
        /// Direct assignment of a value from the data source
        /// </summary>
        Assign
    }
}
