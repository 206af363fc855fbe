/*
 * Log severity levels from Trace up to FatalError, with values 0 to 5.
 */
namespace Quarovan.Standard.Logging
{
    internal enum LogMessageType
    {
        Trace,

        Debug,

        Info,

        Warning,

        Error,

        FatalError
    }
}
