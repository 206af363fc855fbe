using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// A number of earthquake described by it's coefficients 
    /// </summary>
    public class Earthquake : Geo.Common.Geometry.GeometryObject
    {
        /// <summary>
        /// All three factors are dimensionless coefficients with no range checks; they default to
        /// zero.
        /// </summary>
        private double horizontalQuakeFactor;
        private double verticalQuakeFactor;
        private double freeWaterFactor;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Earthquake()
        {
            Name = "Earthquake";
        }
        /// <summary>
        /// Gets or sets the horizontal quake factor
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.None)]
        public double HorizontalQuakeFactor
        {
            get
            {
                return horizontalQuakeFactor;
            }
            set
            {
                horizontalQuakeFactor = value;
            }
        }
        /// <summary>
        /// Gets or sets the vertical quake factor
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.None)]
        public double VerticalQuakeFactor
        {
            get
            {
                return verticalQuakeFactor;
            }
            set
            {
                verticalQuakeFactor = value;
            }
        }
        /// <summary>
        /// Gets or sets the free water factor
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.None)]
        public double FreeWaterFactor
        {
            get
            {
                return freeWaterFactor;
            }
            set
            {
                freeWaterFactor = value;
            }
        }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            return "Earthquake";
        }
    }
}
