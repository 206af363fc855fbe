namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which passes debug information.
    /// </summary>
    internal delegate void SendDebugInfodelegate(string id, object debugInfo);
}
