namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability parameters of a calculation, and whether stability is only checked where
    /// uplift occurs.
    /// </summary>
    public class FailureMechanismeParamatersMStab
    {
        public MStabParameters MStabParameters { get; set; } = new MStabParameters();
        public bool IsStabilityCheckOnUplift { get; set; }
    }
}
