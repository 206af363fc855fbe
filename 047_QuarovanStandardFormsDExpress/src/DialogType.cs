namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Enumeration that can be used to specify that a property editor is a select or dialog editor.
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// Selection type editor
        /// </summary>
        Select, 
        /// <summary>
        /// Dialog type editor
        /// </summary>
        Dialog,
        Title
    };
}
