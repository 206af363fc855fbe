namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The location parameters the PL-lines are made with: penetration length (the height above
    /// the aquifer over which PL2 acts) and the damping of PL3 and PL4 towards the polder.
    /// </summary>
    public class ModelParametersForPLLines
    {
        public double PenetrationLength { get; set; }
        public double DampingFactorPL3 { get; set; }
        public double DampingFactorPL4 { get; set; }
        public PLLineCreationMethod PLLineCreationMethod { get; set; } = PLLineCreationMethod.ExpertKnowledgeRRD;
    }
}
