using System;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// The exception that is thrown when a soil database holds no material of the asked name.
    /// </summary>
    public class MaterialNotFoundException : Exception
    {
        public MaterialNotFoundException(string message) : base(message)
        {
        }
    }
}
