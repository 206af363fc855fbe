using System;

namespace Quarovan.Dam.Data;

/// <summary>
/// This exception indicates that a certain file that is needed for import cannot be found.
/// </summary>
[Serializable]
public class RequiredImportFileNotExistException : Exception
{
    public RequiredImportFileNotExistException(string message) : base(message)
    {
    }

    /// <summary>
    /// Keeps the underlying error as InnerException, so the original cause of the missing file
    /// stays available.
    /// </summary>
    public RequiredImportFileNotExistException(string message, Exception inner) : base(message, inner)
    {
    }
}
