using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Represents a uniform load on the surface
    /// NOTE: the pressure is the same at all points under this load
    /// </summary>
    [Serializable]
    public class UniformLoad : GenericLoad
    {
        private double pressure;

        /// <summary>
        /// Constructor
        /// </summary>
        public UniformLoad()
        {
            pressure = 0;
            xStart = 0;
            xEnd = 0;
            distributionAngle = 0;
        }


        /// <summary>
        /// Gets or sets the pressure of this uniform load in kN/m² 
        /// </summary>
        /// <unit ref="kN/m²" />
        [Unit(UnitType.Pressure)]
        public double Pressure
        {
            get
            {
                return pressure;
            }
            set
            {
                pressure = value;
                Sync();
            }
        }

        protected override void Sync()
        {
            // Without a surface line, z, the centre and the force keep their earlier values.
            if (surfaceLine != null)
            {
                zStart = surfaceLine.GetZatX(xStart);
                zEnd = surfaceLine.GetZatX(xEnd);
                xCentre = (xStart + xEnd) / 2.0;
                zCentre = (zStart + zEnd) / 2.0;

                // The force is pressure times horizontal length. For example, 5 kN/m² over 4 m
                // gives 20 kN; it is negative when xEnd < xStart.
                force = pressure * (xEnd - xStart);
            }
        }
    }
}
