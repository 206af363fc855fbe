/*
 * Describes one imported column mapped to a property, optionally carrying the unit the source file
 * uses so that numeric values can be converted to the base unit before they are assigned.
 */
using System;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    public class AquoFieldDefinition: Standard.IO.FieldDefinition
    {
        private readonly Enum importedUnit;
        private UnitType? importedUnitType;

        public AquoFieldDefinition(string columnName, string propertyName, UnitType? importedUnitType = null, Enum importedUnit = null)
                               : base(columnName, propertyName, false)
        {
            this.importedUnit = importedUnit;
            this.importedUnitType = importedUnitType;
        }

        /// <summary>
        /// Converts only when both the unit type and the unit were supplied; otherwise the raw
        /// double is returned unchanged, boxed as object.
        /// </summary>
        public object GetBaseValue(double value)
        {
            if(importedUnitType != null && importedUnit != null)
            {
                return UnitsManager.GetBaseValue(importedUnitType.Value, importedUnit, value);
            }

            return value;
        }
    }
}
