using System;

namespace Quarovan.Standard
{
    /// <summary>
    /// Attribute used to denote properties that should ignore validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    class ValidationIgnore : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationIgnore"/> class.
        /// </summary>
        public ValidationIgnore()
        {
        }
    }
}
