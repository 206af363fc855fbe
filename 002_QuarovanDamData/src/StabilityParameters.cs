using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability options of a calculation: search method, whether Uplift-Van runs only where
    /// uplift occurs, and the slip circle definition.
    /// </summary>
    public class StabilityParameters : IAssignable<StabilityParameters>, ICloneable<StabilityParameters>
    {
        public MStabSearchMethod SearchMethod { get; set; } = MStabSearchMethod.Grid;
        public bool IsUpliftVanRunOnlyWhenUpliftOccurs { get; set; } = true;
        public SlipCircleDefinition SlipCircleDefinition { get; set; } = new SlipCircleDefinition();

        public void Assign(StabilityParameters source)
        {
            SearchMethod = source.SearchMethod;
            IsUpliftVanRunOnlyWhenUpliftOccurs = source.IsUpliftVanRunOnlyWhenUpliftOccurs;
            SlipCircleDefinition = source.SlipCircleDefinition?.Clone();
        }

        public StabilityParameters Clone()
        {
            var clone = new StabilityParameters();
            clone.Assign(this);
            return clone;
        }
    }
}
