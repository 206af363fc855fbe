/*
 * A load acting at a single point; Sync collapses start and end onto the centre, so the base class
 * treats it as a point load.
 */
using System;

namespace Quarovan.SoilStress.Data
{
    [Serializable]
    public class LineLoad : GenericLoad
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LineLoad()
        {
            force = 0;
            xCentre = 0;
            zCentre = 0;
            distributionAngle = 0;
            directionAngle = 0;
        }
   
        protected override void Sync()
        {
            xStart = xCentre;
            zStart = zCentre;
            xEnd = xCentre;
            zEnd = zCentre;
        }
    }
}
