using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Marks whether data comes from inside or outside the tool; the explicit 0 and 1 values keep
    /// stored numbers stable if members are reordered.
    /// </summary>
    public enum SourceLocationType
    {
        Internal = 0,
        External = 1,
    }

    /// <summary>
    /// Indicates whether distribution or uncertainty deviation is relative or absolute.
    /// </summary>
    public enum StochastDeviationType
    {
        /// <summary>
        /// Deviation is absolute.
        /// </summary>
        Absolute = 0,

        /// <summary>
        /// Deviation is relative.
        /// </summary>
        Relative = 1
    }

    /// <summary>
    /// Probabilistic methods
    /// </summary>
    public enum ProbabilisticMethod
    {
        /// <summary>
        /// Explicit numeric values are kept fixed so stored or exchanged method codes keep meaning
        /// the same method; new methods need new numbers.
        /// </summary>
        [LabelAttribute("FORM")]
        FORM = 0,

        /// <summary>
        /// Label text is the display name, so renaming a member does not change what users see.
        /// </summary>
        [LabelAttribute("Monte Carlo")]
        MonteCarlo = 1,

        [LabelAttribute("Directional sampling")]
        DirectionalSampling = 2,

        [LabelAttribute("Numerical integration")]
        NumericalIntegration = 3,

        [LabelAttribute("Importance sampling")]
        ImportanceSampling = 4,

        /// <summary>
        /// FOSM takes 5 after ImportanceSampling; reusing a lower number would change the meaning
        /// of existing values.
        /// </summary>
        [LabelAttribute("FOSM")]
        FOSM = 5,
    }

    /// <summary>
    /// Output type
    /// </summary>
    public enum ProbabilisticOutputType
    {
        /// <summary>
        /// Model
        /// </summary>
        Model = 0,

        /// <summary>
        /// Design point
        /// </summary>
        DesignPoint = 1,

        /// <summary>
        /// Band width
        /// </summary>
        BandWidth = 2,

        /// <summary>
        /// Values are given for all parameters.
        /// </summary>
        All = 3,

        /// <summary>
        /// Values are given for the varying parameters only.
        /// </summary>
        Varying = 4
    }

    /// <summary>
    /// Qualitative value
    /// </summary>
    public enum QualitativeValue
    {
        /// <summary>
        /// Low
        /// </summary>
        Low,

        /// <summary>
        /// Medium
        /// </summary>
        Medium,

        /// <summary>
        /// High
        /// </summary>
        High
    }

    /// <summary>
    /// Method for starting the DoSearch and DoSampling methods.
    /// </summary>
    public enum StartMethodType
    {
        /// <summary>
        /// All parameters start from zero.
        /// </summary>
        [LabelAttribute("Zero")]
        StartZero = 1,

        /// <summary>
        /// <para>All parameters start from one.</para>
        /// <para>Note: If one of the parameters has a lower bound of zero do not use this property.</para>
        /// </summary>
        [LabelAttribute("One")]
        StartOne = 2,

        /// <summary>
        /// <para>All parameters start from supplied vector.</para>
        /// <para>Note: The supplied vector must be in (d)u space.</para>
        /// </summary>
        [LabelAttribute("Vector")]
        StartGivenVector = 3,

        /// <summary>
        /// <para>Ray search starts from a vector with radius 1 and an equal number of angles to the axis.</para>
        /// <para>This means for example for 5 stochasts that a vector (0.4, 0.4, 0.4, 0.4, 0.4) is used as start.</para>
        /// </summary>
        [LabelAttribute("Ray")]
        StartRaySearch = 4,

        /// <summary>
        /// When this option is chosen, first a ray search is performed to obtain the design point.
        /// From the design point a sphere search is started to locate the real design point.
        /// </summary>
        [LabelAttribute("Sphere")]
        StartSphereSearch = 5
    }
}
