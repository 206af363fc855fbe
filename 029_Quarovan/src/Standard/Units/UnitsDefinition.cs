using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Quarovan.Standard.Units
{
    /// <summary>
    /// The <see cref="UnitsDefinition"/> contains the information on the units relevant for the specified unit type.<br/>
    /// Possible are:<br/>
    /// 1. <see cref="UnitCategoryType"/> <br/>
    /// 2. <see cref="UnitType"/> <br/>
    /// 3. <see cref="IUnitConverter"/>
    /// </summary>
    class UnitsDefinition
    {
        private UnitCategoryType unitCategoryType;
        /// <summary>
        /// Keeps registration order; GetItems returns units in this order.
        /// </summary>
        private List<Enum> conversionList = new List<Enum>();
        /// <summary>
        /// Re-registering a unit replaces its converter here, but conversionList then holds that
        /// unit twice.
        /// </summary>
        private Dictionary<Enum, IUnitConverter> unitConverters = new Dictionary<Enum, IUnitConverter>();
        private UnitType unitType;
        private Enum userUnitIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsDefinition"/> class.
        /// </summary>
        /// <param name="unitCategoryType">Type of the unit category.</param>
        /// <param name="unitType">Type of the unit.</param>
        public UnitsDefinition(UnitCategoryType unitCategoryType, UnitType unitType)
        {
            this.unitCategoryType = unitCategoryType;
            this.unitType = unitType;
            // Null until the first RegisterConversionFactor call, which sets the first registered
            // unit as the default.
            userUnitIndex = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsDefinition"/> class.
        /// </summary>
        /// <param name="aUnitType">The unit type.</param>
        public UnitsDefinition(UnitType aUnitType)
        {
            unitType = aUnitType;
            userUnitIndex = null;
        }

        /// <summary>
        /// Gets or sets the type of the unit category.
        /// </summary>
        /// <value>The type of the unit category.</value>
        [ReadOnly(true)]
        [Label("Category")]
        public UnitCategoryType UnitCategory
        {
            get
            {
                return unitCategoryType;
            }
            set
            {
                unitCategoryType = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the unit.
        /// </summary>
        /// <value>The type of the unit.</value>
        [ReadOnly(true)]
        [Label("Type")]
        public UnitType UnitType
        {
            get
            {
                return unitType;
            }
            set
            {
                unitType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Unit index.
        /// </summary>
        /// <value>The Unit index.</value>
        [Label("Unit")]
        public Enum UserUnitIndex
        {
            get
            {
                return userUnitIndex;
            }
            set
            {
                // Enum is a reference type, so != compares boxed references; assigning the same
                // value in a new box still publishes the change events.
                if (userUnitIndex != value)
                {
                    // BeforeChange is raised before the assignment so the undo manager can capture
                    // the old unit.
                    DataEventPublisher.BeforeChange(this, "UserUnitIndex");
                    userUnitIndex = value;
                    DataEventPublisher.AfterChange(this, "UserUnitIndex");
                    DataEventPublisher.DoRefreshView(this);
                }
            }
        }

        /// <summary>
        /// Gets the conversion factor.
        /// </summary>
        /// <value>The conversion factor.</value>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public IUnitConverter ConversionFactor
        {
            get
            {
                // Throws KeyNotFoundException when the selected unit has no registered converter,
                // and ArgumentNullException before any unit is registered.
                return unitConverters[userUnitIndex];
            }
        }

        /// <summary>
        /// Gets the base unit text.
        /// </summary>
        /// <value>The base unit text.</value>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public string BaseUnitText
        {
            get
            {
                // The first value declared in the enum is taken as the base unit, whatever the
                // registration order. It needs a selected unit to know the enum type.
                return GetLabel((Enum)Enum.GetValues(userUnitIndex.GetType()).GetValue(0));
            }
        }

        /// <summary>
        /// Gets the current user unit text.
        /// </summary>
        /// <value>The user unit text.</value>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public string UserUnitText
        {
            get
            {
                return GetLabel(userUnitIndex);
            }
        }

        /// <summary>
        /// Provide access to conversion factor in conversion 
        /// </summary>
        public IUnitConverter UnitConverter
        {
            get
            {
                return unitConverters[userUnitIndex];
            }
        }

        /// <summary>
        /// Gets the unit converter for the specifief unit
        /// </summary>
        /// <param name="dataUnitConverter">The unit of the data</param>
        public IUnitConverter GetUnitConverter(Enum dataUnitConverter)
        {
            return unitConverters[dataUnitConverter];
        }

        /// <summary>
        /// Registers the conversion factor.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="factor">The factor.</param>
        public void RegisterConversionFactor(Enum unit, double factor)
        {
            // Only the first registered unit becomes the default; later registrations keep the
            // current selection.
            if (userUnitIndex == null)
            {
                userUnitIndex = unit;
            }

            conversionList.Add(unit);
            unitConverters[unit] = new LinearConverter(factor);
        }

        /// <summary>
        /// Registers the conversion factor.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="factor">The factor.</param>
        /// <param name="offset">The offset.</param>
        public void RegisterConversionFactor(Enum unit, double factor, double offset)
        {
            if (userUnitIndex == null)
            {
                userUnitIndex = unit;
            }

            conversionList.Add(unit);
            unitConverters[unit] = new LinearConverter(factor, offset);
        }

        /// <summary>
        /// Registers the conversion factor.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="converter">The converter.</param>
        public void RegisterConversionFactor(Enum unit, IUnitConverter converter)
        {
            if (userUnitIndex == null)
            {
                userUnitIndex = unit;
            }

            conversionList.Add(unit);
            unitConverters[unit] = converter;
        }

        /// <summary>
        /// Gets all items.
        /// </summary>
        public Enum[] GetItems()
        {
            return conversionList.ToArray();
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <param name="value">The value.</param>
        public static string GetLabel(Enum value)
        {
            // GetField finds a field only for a single named member; a combined or undefined value
            // gives null and the next line throws.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            LabelAttribute[] attributes = (LabelAttribute[])(fi.GetCustomAttributes(typeof(LabelAttribute), false));
            if (0 < attributes.Length)
            {
                return attributes[0].Name;
            }

            // When the member has no Label attribute, the enum member name is returned.
            return value.ToString();
        }
    }
}
