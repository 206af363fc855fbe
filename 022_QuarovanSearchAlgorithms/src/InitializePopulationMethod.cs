/*
 * Declares four option enumerations whose only content is their named values; any behaviour comes
 * from code that switches on them.
 */
namespace Quarovan.SearchAlgorithms
{
    public enum InitializePopulationMethod
    {
        Uniform,
        Parabolic
    }

    public enum RandomFrequency
    {
        Never,
        Generation,
        Child
    }

    public enum MutationMaskMethod
    {
        Jump,
        Creep,
        Inverse
    }

    public enum CrossOverMaskMethod
    {
        Scatter,
        SinglePoint,
        DoublePoint
    }
}
