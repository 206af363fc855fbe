/*
 * Holds the units available for one unit type, each with a converter between base and user values,
 * and tracks which unit the user has chosen. RegisterConversionFactor adds units, and the first
 * one registered becomes the user unit unless one is already set. The converter properties then
 * look up that unit. Labels come from LabelAttribute on the enum members and fall back to the
 * member name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Units
{
    public class UnitsDefinition
    {
        /// <summary>
        /// Keeps registration order for GetItems and can hold the same unit twice, while
        /// unitConverters keeps only the last converter for each unit.
        /// </summary>
        private readonly List<Enum> conversionList = new List<Enum>();
        
        private readonly Dictionary<Enum, IUnitConverter> unitConverters =
            new Dictionary<Enum, IUnitConverter>();

        private Enum userUnitIndex;

        public UnitsDefinition(UnitCategoryType unitCategoryType, UnitType unitType)
        {
            UnitCategory = unitCategoryType;
            UnitType = unitType;
            userUnitIndex = null;
        }

        public UnitsDefinition(UnitType aUnitType)
        {
            UnitType = aUnitType;
            userUnitIndex = null;
        }

        [System.ComponentModel.ReadOnly(true)]
        [Label("Category")]
        public UnitCategoryType UnitCategory { get; set; }

        [System.ComponentModel.ReadOnly(true)]
        [Label("Type")]
        public UnitType UnitType { get; set; }

        [Label("Unit")]
        public Enum UserUnitIndex
        {
            get => userUnitIndex;
            set
            {
                // Events fire only when the new value is a different reference. The order is
                // before-change, assignment, after-change, then a view refresh.
                if (!ReferenceEquals(userUnitIndex, value))
                {
                    DataEventPublisher.BeforeChange(this, nameof(UserUnitIndex));
                    userUnitIndex = value;
                    DataEventPublisher.AfterChange(this, nameof(UserUnitIndex));
                    DataEventPublisher.DoRefreshView(this);
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IUnitConverter ConversionFactor => unitConverters[userUnitIndex];

        [XmlIgnore]
        [Browsable(false)]
        public string BaseUnitText => GetLabel((Enum)Enum.GetValues(userUnitIndex.GetType()).GetValue(0));

        [XmlIgnore]
        [Browsable(false)]
        public string UserUnitText => GetLabel(userUnitIndex);

        public IUnitConverter UnitConverter => unitConverters[userUnitIndex];

        public IUnitConverter GetUnitConverter(Enum dataUnitConverter)
        {
            return unitConverters[dataUnitConverter];
        }

        public void RegisterConversionFactor(Enum unit, double factor)
        {
            if (userUnitIndex == null)
            {
                // Only the first registration sets the user unit, and a unit already set through
                // UserUnitIndex is kept.
                userUnitIndex = unit;
            }
            conversionList.Add(unit);
            unitConverters[unit] = new LinearConverter(factor);
        }
        
        public void RegisterConversionFactor(Enum unit, double factor, double offset)
        {
            if (userUnitIndex == null)
            {
                userUnitIndex = unit;
            }
            conversionList.Add(unit);
            unitConverters[unit] = new LinearConverter(factor, offset);
        }

        public void RegisterConversionFactor(Enum unit, IUnitConverter converter)
        {
            if (userUnitIndex == null)
            {
                userUnitIndex = unit;
            }
            conversionList.Add(unit);
            unitConverters[unit] = converter;
        }

        public Enum[] GetItems()
        {
            return conversionList.ToArray();
        }

        public static string GetLabel(Enum value)
        {
            LabelAttribute[] labels =
                (LabelAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(LabelAttribute), false);
            return labels.Length == 0 ? value.ToString() : labels[0].Name;
        }
    }
}
