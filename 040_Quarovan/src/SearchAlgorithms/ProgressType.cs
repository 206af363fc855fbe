namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Detail level of a textual progress message.
    /// </summary>
    public enum ProgressType
    {
        Normal,
        Detailed
    }
}
