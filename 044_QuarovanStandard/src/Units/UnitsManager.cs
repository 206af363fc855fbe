/*
 * Keeps a process-wide static registry of unit definitions keyed by UnitType and converts values
 * through the converter of a type's user unit. RegisterUnit must run for a type before its
 * conversions or labels do anything; for an unknown type, methods return the value unchanged, null
 * or "-". A separate used flag for each type starts false on registration and is set through
 * UseUnitType or SetUnitTypeUsed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Units
{
    public class UnitsManager
    {
        /// <summary>
        /// The shared instance has no instance members of its own, and all state lives in the
        /// static fields below.
        /// </summary>
        public static UnitsManager Units { get; } = new UnitsManager();

        [XmlIgnore]
        public static List<UnitsDefinition> UnitsDefinitionList { get; } = new List<UnitsDefinition>();

        [XmlIgnore]
        public static List<UnitType> UnitTypeSet { get; } = new List<UnitType>();

        private static readonly Dictionary<UnitType, bool> isUsed = new Dictionary<UnitType, bool>();

        private static readonly Dictionary<UnitType, UnitsDefinition> unitDefinitionsMap =
            new Dictionary<UnitType, UnitsDefinition>();

        public static void RegisterUnit(UnitsDefinition definition)
        {
            // Initially, all units are not used. This needs to be set explicitly in the project(s)
            isUsed[definition.UnitType] = false;
            // Registering a type again replaces its definition in the map, yet UnitsDefinitionList
            // keeps both entries. UnitTypeSet holds each type once.
            unitDefinitionsMap[definition.UnitType] = definition;
            UnitsDefinitionList.Add(definition);
            if (!UnitTypeSet.Contains(definition.UnitType))
            {
                UnitTypeSet.Add(definition.UnitType);
            }
        }

        public static void SetUserUnitIndex(UnitType unitType, Enum aIndex)
        {
            UnitsDefinition def = GetDefinition(unitType);
            if (null != def)
            {
                def.UserUnitIndex = aIndex;
            }
        }

        public static Enum GetUserUnitIndex(UnitType unitType)
        {
            UnitsDefinition def = GetDefinition(unitType);
            return def?.UserUnitIndex;
        }

        public static string GetBaseUnitString(UnitType unitType)
        {
            UnitsDefinition def = GetDefinition(unitType);

            return def != null ? def.BaseUnitText : "-";
        }

        public static string GetUserUnitString(UnitType unitType)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return "-";
            }

            string result = unitDefinitionsMap[unitType].UserUnitText;
            
            // Each TranslatableUnitID name is used as a regular expression and replaced wherever
            // it occurs. This runs in enum order, each pass working on the result of the one
            // before.
            foreach (TranslatableUnitID tUnit in Enum.GetValues(typeof(TranslatableUnitID)))
            {
                var enumString = tUnit.ToString();
                var translated = LocalizationManager.GetTranslatedText(typeof(TranslatableUnitID), enumString);
                result = Regex.Replace(result, enumString, translated);
            }

            return result;
        }

        public static Enum GetUserUnitFromString(UnitType unitType, string userUnitType)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return null;
            }

            foreach (Enum unit in unitDefinitionsMap[unitType].GetItems())
            {
                // The label must match exactly as GetLabel returns it, case included, and no match
                // gives null.
                if (UnitsDefinition.GetLabel(unit) == userUnitType)
                {
                    return unit;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the current user unit's converter. With a factor of 1000 registered for that unit,
        /// 2 becomes 2000, and GetBaseValue turns 2000 back into 2.
        /// </summary>
        public static double GetUserValue(UnitType unitType, double value)
        {
            return TryConvert(value, unitType, null, ConvertType.User);
        }

        /// <summary>
        /// Uses the converter of the given unit instead of the user's chosen one.
        /// </summary>
        public static double GetUserValue(UnitType unitType, Enum dataUnitConverter, double value)
        {
            return TryConvert(value, unitType, dataUnitConverter, ConvertType.User);
        }

        public static double GetBaseValue(UnitType unitType, double value)
        {
            return TryConvert(value, unitType, null, ConvertType.Base);
        }

        public static double GetBaseValue(UnitType unitType, Enum dataUnitConverter, double value)
        {
            return TryConvert(value, unitType, dataUnitConverter, ConvertType.Base);
        }

        public static void UseUnitType(UnitType unitType)
        {
            SetUnitTypeUsed(unitType, true);
        }

        public static void SetUnitTypeUsed(UnitType unitType, bool used)
        {
            // Types that were never registered can be flagged as well.
            isUsed[unitType] = used;
        }

        public static bool IsUsed(UnitType unitType)
        {
            // Unregistered types, and types never flagged, count as unused.
            return isUsed.ContainsKey(unitType) && isUsed[unitType];
        }

        private static UnitsDefinition GetDefinition(UnitType unitType)
        {
            return unitDefinitionsMap.ContainsKey(unitType) ? unitDefinitionsMap[unitType] : null;
        }

        private static double TryConvert(double value, UnitType unitType, Enum dataUnitConverter, ConvertType convertType)
        {
            IUnitConverter converter = GetConverter(unitType, dataUnitConverter);

            // With no definition for the type, the value passes through unchanged.
            if (converter == null)
            {
                return value;
            }

            return convertType == ConvertType.Base ? converter.GetBaseValue(value) : converter.GetUserValue(value);
        }

        private static IUnitConverter GetConverter(UnitType unitType, Enum dataUnitConverter)
        {
            if (!unitDefinitionsMap.ContainsKey(unitType))
            {
                return null;
            }

            var definition = unitDefinitionsMap[unitType];
            
            // A null unit picks the user-unit converter. A given unit must have been registered,
            // or GetUnitConverter throws.
            return dataUnitConverter == null ? definition.UnitConverter : definition.GetUnitConverter(dataUnitConverter);
        }

        private enum ConvertType
        {
            Base,
            User
        }
    }
}
