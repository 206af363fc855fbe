namespace Quarovan.Mathematics
{
    /// <summary>
    /// An unset frequency reads as Never, the zero value, not Generation.
    /// </summary>
    public enum RandomFrequency
    {
        Never = 0,
        Generation, // every generation of an individual 
        Child // every child that an individual creates
    }
}
