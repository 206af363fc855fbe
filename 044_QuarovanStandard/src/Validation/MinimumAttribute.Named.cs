namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// The bound's inclusiveness and repair step as named attribute arguments, as in
    /// [Minimum(0, Inclusive = true, Delta = 1e-06)]: the same as the constructor's inclusive and
    /// repairCorrectionExclusiveBound.
    /// </summary>
    public partial class MinimumAttribute
    {
        public bool Inclusive
        {
            get { return isInclusiveBound; }
            set { isInclusiveBound = value; }
        }

        public double Delta
        {
            get { return repairCorrectionExclusiveBound; }
            set { repairCorrectionExclusiveBound = value; }
        }
    }
}
