/*
 * Holds one shared numeric constant, CAccuracy, set to 1E-4.
 */
namespace Quarovan.Stability.Calculation.Inner
{
   public  class MStabDataConstants
    {
       public const double CAccuracy = 1E-4;
 
    }
}
