using System;

namespace Quarovan.Dam.Data;

/// <summary>
/// ScenarioException describes errors
/// that result from wrong scenario in DAM
/// </summary>
[Serializable]
public class ScenarioException : Exception
{
    /// <summary>
    /// Only a message can be given; no inner exception is wrapped.
    /// </summary>
    public ScenarioException(string message)
        : base(message)
    {
    }
}
