using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The type of layer construction of the upper transition
    /// below the column and / or block revetment.
    /// </summary>
    public enum UpperTransitionConstructionType
    {
        /// <summary>
        /// None
        /// </summary>
        NoConstructionType = 0,

        /// <summary>
        /// Stone Construction
        /// </summary>
        a0,

        /// <summary>
        /// Sand Construction
        /// </summary>
        a1,

        /// <summary>
        /// Geotextile on 1 layer
        /// </summary>
        a2,

        /// <summary>
        /// Stone Construction
        /// </summary>
        b0,

        /// <summary>
        /// Sand Construction
        /// </summary>
        b1,

        /// <summary>
        /// Geotextile on 1 layer
        /// </summary>
        b2,

        /// <summary>
        /// Stone Construction
        /// </summary>
        c0,

        /// <summary>
        /// Sand Construction
        /// </summary>
        c1
    }
}
