namespace Quarovan.Standard
{
	/// <summary>
    /// Delegate which passes the log message.
	/// </summary>
	/// <param name="logMessage">log message</param>
	delegate void SendMessageDelegate (Logging.LogMessage logMessage);
}
