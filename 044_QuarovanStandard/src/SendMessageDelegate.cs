/*
 * Delegate that passes one LogMessage and returns nothing.
 */
using Quarovan.Standard.Logging;

namespace Quarovan.Standard;

public delegate void SendMessageDelegate(LogMessage logMessage);
