namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes the progress as text.
    /// </summary>
    internal delegate void TextualProgressDelegate(string progressText);
}
