namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes the progress of an import.
    /// </summary>
    internal delegate void ImporterProgressDelegate(string part, double progress);
}
