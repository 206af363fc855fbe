using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Units
{
    /// <summary>
    /// The <see cref="UnitsManager"/> manages the units.<br/>
    /// You register the units to the manager and the manager handles the unit conversions from base to used unit and vice versa.<br/>
    /// Also exports are dealt with by stating which units are used so that these units can be exported.
    /// </summary>
    class UnitsManager
    {
        enum ConvertType
        {
            Base,
            User
        }

        private static readonly Dictionary<UnitType, bool> isUsed = new Dictionary<UnitType, bool>();
        private static readonly Dictionary<UnitType, UnitsDefinition> unitDefinitionsMap = new Dictionary<UnitType, UnitsDefinition>();
        private static readonly List<UnitsDefinition> unitsDefinitionList = new List<UnitsDefinition>();
        private static readonly List<UnitType> unitTypeSet = new List<UnitType>();
        private static readonly UnitsManager unitsManager = new UnitsManager();

        /// <summary>
        /// The Units collection of the UnitsManager
        /// </summary>
        public static UnitsManager Units
        {
            get
            {
                return unitsManager;
            }
        }

        /// <summary>
        /// Gets the units definition list.
        /// </summary>
        /// <value>The units definition list.</value>
        [XmlIgnore]
        public static List<UnitsDefinition> UnitsDefinitionList
        {
            get
            {
                return unitsDefinitionList;
            }
        }

        /// <summary>
        /// Gets The unit type set.
        /// </summary>
        /// <value>The unit type set.</value>
        [XmlIgnore]
        public static List<UnitType> UnitTypeSet
        {
            get
            {
                return unitTypeSet;
            }
        }

        /// <summary>
        /// Registers the specified <paramref name="definition"/> to the <see cref="UnitsManager"/>.
        /// </summary>
        public static void RegisterUnit(UnitsDefinition definition)
        {
            // Registration resets the used flag, so re-registering a unit type clears an earlier
            // UseUnitType.
            isUsed[definition.UnitType] = false;
            unitDefinitionsMap[definition.UnitType] = definition;
            // The map replaces an earlier definition of the same type, but the list keeps both.
            unitsDefinitionList.Add(definition);
        }

        /// <summary>
        /// Sets the User <see cref="Enum"/> index to the <see cref="UnitsManager"/> for the specified <paramref name="unitType"/>.
        /// </summary>
        public static void SetUserUnitIndex(UnitType unitType, Enum aIndex)
        {
            UnitsDefinition definition = GetDefinition(unitType);
            if (null != definition)
            {
                definition.UserUnitIndex = aIndex;
            }
        }

        /// <summary>
        /// Gets the User <see cref="Enum"/> index from the <see cref="UnitsManager"/> for the specified <paramref name="unitType"/>.
        /// </summary>
        public static Enum GetUserUnitIndex(UnitType unitType)
        {
            UnitsDefinition definition = GetDefinition(unitType);
            if (null != definition)
            {
                return definition.UserUnitIndex;
            }

            return null;
        }

        /// <summary>
        /// Gets the "Base" unit string for the specified <paramref name="unitType"/>.
        /// </summary>
        public static string GetBaseUnitString(UnitType unitType)
        {
            UnitsDefinition definition = GetDefinition(unitType);
            if (null != definition)
            {
                return definition.BaseUnitText;
            }
            // "-" is shown when the type has no registered definition.
            return "-";
        }

        /// <summary>
        /// Gets the "User" unit string for the specified <paramref name="unitType"/>.
        /// </summary>
        public static string GetUserUnitString(UnitType unitType)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return "-";
            }
            string result = unitDefinitionsMap[unitType].UserUnitText;
            string translatedResult = result;
            foreach (TranslatableUnitID translatableUnitID in Enum.GetValues(typeof(TranslatableUnitID)))
            {
                string translatableSymbol = translatableUnitID.ToString();
                var translatedText = LocalizationManager.GetTranslatedText(typeof(TranslatableUnitID), translatableSymbol);

                // Each symbol is used as a regular expression and replaces every match in the
                // label. Symbols containing regex metacharacters match more broadly, and a later
                // symbol can match text an earlier one produced.
                translatedResult = Regex.Replace(translatedResult, translatableSymbol, translatedText);
            }
            return translatedResult;
        }

        /// <summary>
        /// Gets the user unit from the string.
        /// </summary>
        public static Enum GetUserUnitFromString(UnitType unitType, string userUnitType)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return null;
            }
            UnitsDefinition userUnitDefinition = unitDefinitionsMap[unitType];
            foreach (Enum userUnitItem in userUnitDefinition.GetItems())
            {
                // Matches the untranslated label, so translated text from GetUserUnitString is not
                // found here.
                if (UnitsDefinition.GetLabel(userUnitItem) == userUnitType)
                {
                    return userUnitItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the value from the base value to the user unit.
        /// </summary>
        public static double GetUserValue(UnitType unitType, double value)
        {
            return TryConvert(value, unitType, null, ConvertType.User);
        }

        /// <summary>
        /// Converts the value from the base value to the user unit.
        /// </summary>
        public static double GetUserValue(UnitType unitType, Enum dataUnitConverter, double value)
        {
            return TryConvert(value, unitType, dataUnitConverter, ConvertType.User);
        }

        /// <summary>
        /// Converts the value from the user unit to the base value.
        /// </summary>
        public static double GetBaseValue(UnitType unitType, double value)
        {
            return TryConvert(value, unitType, null, ConvertType.Base);
        }

        /// <summary>
        /// Converts the value from the user unit to the base value.
        /// </summary>
        public static double GetBaseValue(UnitType unitType, Enum dataUnitConverter, double value)
        {
            return TryConvert(value, unitType, dataUnitConverter, ConvertType.Base);
        }

        /// <summary>
        /// Uses the unit type.
        /// </summary>
        public static void UseUnitType(UnitType unitType)
        {
            SetUnitTypeUsed(unitType, true);
        }

        /// <summary>
        /// Sets the used state for unit type.
        /// </summary>
        public static void SetUnitTypeUsed(UnitType unitType, bool used)
        {
            isUsed[unitType] = used;
        }

        /// <summary>
        /// Determines whether the specified unit type is used.
        /// </summary>
        public static bool IsUsed(UnitType unitType)
        {
            return (isUsed.ContainsKey(unitType) && isUsed[unitType]);
        }

        private static UnitsDefinition GetDefinition(UnitType unitType)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return null;
            }
            return unitDefinitionsMap[unitType];
        }

        private static double TryConvert(double value, UnitType unitType, Enum dataUnitConverter, ConvertType convertType)
        {
            IUnitConverter converter = GetConverter(unitType, dataUnitConverter);
            if (converter == null)
            {
                // Unregistered unit types pass the value through unchanged.
                return value;
            }
            return (ConvertType.Base == convertType) ? converter.GetBaseValue(value) : converter.GetUserValue(value);
        }

        private static IUnitConverter GetConverter(UnitType unitType, Enum dataUnitConverter)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return null;
            }
            UnitsDefinition definition = unitDefinitionsMap[unitType];
            // A null data unit converts through the user's selected unit; otherwise it converts
            // through the given unit, which throws when that unit was not registered.
            return (null == dataUnitConverter) ? definition.UnitConverter : definition.GetUnitConverter(dataUnitConverter);
        }
    }
}
