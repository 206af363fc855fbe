/*
 * Contract giving access to a slip circle tangent line and a stability model.
 */
namespace Quarovan.Stability
{
    public interface ISlipCircleGridOwner
    {
        SlipCircleTangentLine SlipCircleTangentLine { get; }
        StabilityModel StabilityModel { get; }
    }
}
