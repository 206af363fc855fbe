using System;

namespace Quarovan.Geotechnics.Exception
{
    /// <summary>
    /// Exception that is thrown in the case that there are more than once intersections with a line
    /// detected and it is impossible to determine a unique intersection.
    /// </summary>
    public class MultipleIntersectionsWithLineException : ArgumentException
    {
    }
}
