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
        Assign,
        /// <summary>Visibility that also follows the member's value: hidden while it is null or false</summary>
        Visible,
        /// <summary>Read-only while the member's value is null or false</summary>
        ReadOnly,
        // The names below are the ones some property controls use; they bind as the value or
        // label they stand for.
        /// <summary>A value shown in a combo box (as Value)</summary>
        ComboBox = Value,
        /// <summary>The standard value binding (as Value)</summary>
        Standard = Value,
        /// <summary>A check box holding a yes/no value (as Value)</summary>
        Checked = Value,
        /// <summary>A check edit holding a yes/no value (as Value)</summary>
        CheckEditToBool = Value,
        /// <summary>A check box with the member's label as its caption (as LabelAndValue)</summary>
        NegatingCheckbox = LabelAndValue,
        /// <summary>A check box that switches the member on and off, with its label (as LabelAndValue)</summary>
        Enabled = LabelAndValue,
        /// <summary>The member's label as text (as Label)</summary>
        Text = Label,
        // Names DamPlugin and its controls use: Edit edits the value, CategoryTag shows a filter
        // item of a bar editor as its value.
        Edit = Value,
        CategoryTag = Value
    }
}
