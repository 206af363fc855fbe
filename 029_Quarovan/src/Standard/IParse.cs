namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which can be parsed from text.
    /// </summary>
    public interface IParse
    {
        /// <summary>
        /// Returns false when the text cannot be parsed.
        /// </summary>
        bool TryParse(string text);
    }
}
