namespace Quarovan.Standard.Logging;

/// <summary>
/// The order runs from least to most severe, which supports threshold comparisons.
/// </summary>
public enum LogMessageType
{
    /// <summary>
    ///     Only for use as a verbosity setting.
    ///     Log traces messages should never be logged themselves.
    /// </summary>
    Trace,

    /// <summary>
    ///     A level which may be of interest for debugging purposes
    /// </summary>
    Debug,

    /// <summary>
    ///     Something of importance for tracing the software.
    /// </summary>
    Info,

    /// <summary>
    ///     An issue which might be important to be notified about
    ///     by endusers or testers.
    /// </summary>
    Warning,

    /// <summary>
    ///     An issue which should be fixed for end-users.
    /// </summary>
    Error,

    /// <summary>
    ///     An issue which should never occur during acceptance.
    /// </summary>
    FatalError,

    /// <summary>
    ///     An unexpected exception.
    /// </summary>
    Exception,

    /// <summary>
    ///     The name some callers use for Info.
    /// </summary>
    Information = Info
}
