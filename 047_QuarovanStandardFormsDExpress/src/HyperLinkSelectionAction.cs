namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Enumeration for possible actions to be performed when a hyperlink is clicked.
    /// </summary>
    public enum HyperLinkSelectionAction
    {
        /// <summary>
        /// Selection of a forest tree
        /// </summary>
        Selection, 
        /// <summary>
        /// Subselection of a forest tree
        /// </summary>
        SubSelection, 
        /// <summary>
        /// No action
        /// </summary>
        None
    }

    
}
