/*
 * Thrown when a soil geometry has neither a 1D profile nor a 2D name.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class SoilGeometryException : Exception
    {
        public SoilGeometryException(string message) : base(message)
        {
        }
    }
}
