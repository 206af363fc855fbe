namespace Quarovan.Mathematics
{
    /// <summary>
    /// Method used to build the mutation mask.
    /// </summary>
    public enum MutationMaskMethod
    {
        /// <summary>
        /// Values for how the mutation mask is built.
        /// </summary>
        Jump,

        Creep,

        Inverse
    }
}
