/*
 * Exception raised when the projection table lacks an entry for a MapProjection value.
 */
using System;

namespace Quarovan.Standard.Maps
{
    public class MapProjectionManagerException : Exception
    {
        public MapProjectionManagerException(string message)
            : base(message)
        {
        }
    }
}
