/*
 * Derives the piezometric head at which water pressure, scaled by an uplift factor, equals the
 * weight of the overlying soil. A SoilVolumeMassCalculator built from this object's settings
 * supplies that weight.
 */
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.WaternetCreator.Creator
{
    public class UpliftCalculator
    {
        public UpliftCalculator()
        {
            VolumicWeightOfWater = 9.81;
        }

        public double VolumicWeightOfWater { get; set; }
        public SoilProfile1D SoilProfile { get; set; }
        public double TopOfLayerToBeEvaluated { get; set; }
        public double SurfaceLevel { get; set; }
        public double PhreaticLevel { get; set; }
        public double UpLiftTopLevel { get; set; }

        public double CalculateHeadOfPlLine(double upliftFactor)
       { 
            // Weight divided by factor times water unit weight, plus the evaluation level: a
            // weight of 100, factor 1.2 and level -5 give about 3.49. A zero factor gives infinity
            // or NaN.
            return (CreateSoilVolumeMassCalculator().Calculate() / (upliftFactor  * VolumicWeightOfWater)) + TopOfLayerToBeEvaluated;
       }

       private SoilVolumeMassCalculator CreateSoilVolumeMassCalculator()
       {
            return new SoilVolumeMassCalculator
            {
                PhreaticLevel = PhreaticLevel,
                SoilProfile = SoilProfile,
                TopOfLayerToBeEvaluated = TopOfLayerToBeEvaluated,
                SurfaceLevel = SurfaceLevel,
                VolumicWeightOfWater = VolumicWeightOfWater
            };
        }
    }
}
