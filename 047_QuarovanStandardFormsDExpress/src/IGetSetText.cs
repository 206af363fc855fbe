namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Interface definition for changing the text of a control, which is a complex type.
    /// </summary>
    public interface IGetSetText
    {
        /// <summary>
        /// Indicate whether the text setting interface can set the text on the object.
        /// </summary>
        /// <param name="source">The object to be changed, for example that could be a scatter series.</param>
        /// <returns>True if it can set the text, false otherwise.</returns>
        bool CanGetSetText(object source);
        /// <summary>
        /// Get the text for the object.
        /// </summary>
        /// <param name="source">The object from which the text should be obtained.</param>
        /// <returns>The text associated with the source.</returns>
        string GetText(object source);

        /// <summary>
        /// Set the text within the source.
        /// </summary>
        /// <param name="source">The object to be changed.</param>
        /// <param name="text">The new text.</param>
        void SetText(object source, string text);
    }
}
