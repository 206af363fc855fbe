/*
 * Two kinds of random effect; Unity is zero, so it is the default.
 */
namespace Quarovan.Mathematics
{
    public enum RandomEffect
    {
        Unity = 0,
        Free
    }
}
