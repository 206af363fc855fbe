using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which notifies changes.
    /// </summary>
    internal interface IChangeNotification
    {
        /// <summary>
        /// Raised after the object has changed.
        /// </summary>
        event EventHandler Changed;
    }
}
