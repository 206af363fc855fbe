using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Defines different clay qualities.
    /// </summary>
    public enum ClayQualityType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Little
        /// </summary>
        Little,

        /// <summary>
        /// Good
        /// </summary>
        GOOD,

        /// <summary>
        /// Matig
        /// </summary>
        MODERATE,

        /// <summary>
        /// C1
        /// </summary>
        C1,

        /// <summary>
        /// C2
        /// </summary>
        C2,

        /// <summary>
        /// C3
        /// </summary>
        C3,

        /// <summary>
        /// S
        /// </summary>
        S,

        /// <summary>
        /// UnKnown
        /// </summary>
        UnKnown,
        
        /// <summary>
        /// LittleErosionResistant
        /// </summary>
        LITTLE_EROSION_RESISTANT 
    }

    /// <summary>
    /// Defines different clay and core positions.
    /// </summary>
    public enum ClayPosition
    {
        /// <summary>
        /// Clay between sand core and revetment
        /// </summary>
        CLAY_BETWEEN_SAND_CORE_AND_REVETMENT,

        /// <summary>
        /// Sand between clay core and revetment
        /// </summary>
        SAND_BETWEEN_CLAY_CORE_AND_REVETMENT
    }

    /// <summary>
    /// Defines a ControllerJudgementType
    /// </summary>
    public enum ControllerJudgementType
    {
        /// <summary>
        /// Not specified
        /// </summary>
        None,

        /// <summary>
        /// Good
        /// </summary>
        Good,

        /// <summary>
        /// Problematic
        /// </summary>
        Problematic,

        /// <summary>
        /// Bad
        /// </summary>
        Bad,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
    }
}
