using System;

namespace Quarovan.Geotechnics.Exception
{
    /// <summary>
    /// The exception that is thrown if too few points are found for intersection determination.
    /// </summary>
    public class PointLocationIncorrectException : ArgumentException
    {
    }
}
