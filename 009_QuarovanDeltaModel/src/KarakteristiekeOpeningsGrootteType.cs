using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Defines a Typical Hole Size Types
    /// </summary>
    public enum KarakteristiekeOpeningsGrootteType
    {
        /// <summary>
        /// Static
        /// </summary>
        Static,

        /// <summary>
        /// Dynamic
        /// </summary>
        Dynamic,

        /// <summary>
        /// Not Applicable
        /// </summary>
        NotApplicable,
        
        /// <summary>
        /// None
        /// </summary>
        Undefined
       
    }
}
