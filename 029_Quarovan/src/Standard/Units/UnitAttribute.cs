using System;

namespace Quarovan.Standard.Units
{
    /// <summary>
    /// Attribute used to denote the unit type that is used to show a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    class UnitAttribute : Attribute
    {
        /// <summary>
        /// Stays null unless the two-argument constructor is used.
        /// </summary>
        Enum dataUnitType;
        UnitType unitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAttribute"/> class.
        /// </summary>
        public UnitAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAttribute"/> class.
        /// </summary>
        public UnitAttribute(UnitType unitType)
        {
            this.unitType = unitType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAttribute"/> class, passing
        /// the unit type and data unit type.
        /// </summary>
        public UnitAttribute(UnitType unitType, object dataUnitType)
        {
            this.unitType = unitType;
            // The cast throws InvalidCastException when the argument is not an enum value; a null
            // argument stays null.
            this.dataUnitType = (Enum) dataUnitType;
        }

        /// <summary>
        /// The unit type
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                return unitType;
            }
        }

        /// <summary>
        /// The unit type used for data conversion
        /// </summary>
        public Enum DataUnitType
        {
            get
            {
                return dataUnitType;
            }
        }
    }
}
