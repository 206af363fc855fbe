/*
 * Holds four parameter enums: merge type, aggregation type, variation type, and whether a
 * parameter is input or output.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public enum ParameterMergeType
    {
        Merged,
        Multiple
    }

    public enum ParameterAggregationType
    {
        First,
        Last,
        Min,
        Max,
        Mean
    }

    public enum ParameterVariationType
    {
        Value,
        Factor,
        Shift
    }

    public enum ParameterType
    {
        Input,
        Output
    }
}
