using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which can be connected to another object.
    /// </summary>
    [Obsolete("Will be moved to Quarovan.Standard.Forms or removed")]
    public interface IConnectable
    {
        /// <summary>
        /// Returns whether a connection to the target object was made.
        /// </summary>
        bool TryToConnectToObject(object targetObject);
    }
}
