/*
 * A load spread evenly between XStart and XEnd under a given pressure. Sync reads the end heights
 * from the surface line, takes the midpoint as centre and sets force to pressure times width, for
 * example 10 over 2 to 6 giving 40 centred at X 4.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    [Serializable]
    public class UniformLoad : GenericLoad
    {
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

        #region Fields

        private double pressure;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Load (disttributed load)
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double Pressure
        {
            get => pressure;
            set
            {
                pressure = value;
                // Recomputes the force at once when a surface line is set.
                Sync();
            }
        }

        #endregion Properties

        #region Methods

        protected override void Sync()
        {
            // With no surface line nothing is derived, so the force stays at its earlier value.
            if (surfaceLine != null)
            {
                zStart = surfaceLine.GetZatX(xStart);
                zEnd = surfaceLine.GetZatX(xEnd);
                xCentre = (xStart + xEnd)/2.0;
                zCentre = (zStart + zEnd)/2.0;
                // A Force set directly is overwritten here, and XEnd below XStart gives a negative
                // force.
                force = pressure*(xEnd - xStart);
            }
        }

        #endregion Methods
    }
}
