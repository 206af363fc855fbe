/*
 * Lets the XML reader cope with four properties whose stored values belong elsewhere or in another
 * form. Two doubles read on StabilityModel are moved onto its SlipPlaneConstraints, and two bool
 * flags on SlipplaneConstraints become NaN or a number on the matching XEntry bound.
 * CanHandle(Type, string) picks out these properties, GetFormerPropertyType gives the type to read
 * each value as, and Handle applies the value. The same names appear in all three methods, so
 * adding a property means editing each switch. Whole-type handling is refused, and the remaining
 * members do nothing.
 */
using System;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Stability
{
    public class StabilityXmlHandler : IXmlHandler
    {
        /// <summary>
        /// Only exact type equality matches, so subclasses of either type are not handled, and
        /// property names are compared case-sensitively.
        /// </summary>
        public bool CanHandle(Type type, string property)
        {
            if (type == typeof(StabilityModel))
            {
                switch (property)
                {
                    case "SlipPlaneMinDepth":
                    case "SlipPlaneMinLength":
                        return true;
                }
                return false;
            }
            if (type == typeof(SlipplaneConstraints))
            {
                switch (property)
                {
                    case "IsXEntryMinUsed":
                    case "IsXEntryMaxUsed":
                        return true;
                }
                return false;
            }
            return false;
        }

        public bool CanHandle(Type type)
        {
            return false;
        }

        /// <summary>
        /// Returns null for every type and property pair that CanHandle rejects, so the two methods
        /// agree case by case.
        /// </summary>
        public Type GetFormerPropertyType(Type type, string property)
        {
            if (type == typeof(StabilityModel))
            {
                switch (property)
                {
                    case "SlipPlaneMinDepth":
                    case "SlipPlaneMinLength":
                        return typeof(double);
                }
                return null;
            }
            if (type == typeof(SlipplaneConstraints))
            {
                switch (property)
                {
                    case "IsXEntryMinUsed":
                    case "IsXEntryMaxUsed":
                        return typeof(bool);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// The value is cast directly, so it must already be a boxed double or bool of the type
        /// GetFormerPropertyType gave. A null value or one of another type throws. Property names
        /// not listed fall through both switches and are ignored.
        /// </summary>
        public void Handle(object target, string property, object value, object[] objects)
        {
            var model = target as StabilityModel;
            if (model != null)
            {
                switch (property)
                {
                    case "SlipPlaneMinDepth":
                        // The value is written to the model's constraints object, which must
                        // already exist at this point.
                        model.SlipPlaneConstraints.SlipPlaneMinDepth = (double) value;
                        break;
                    case "SlipPlaneMinLength":
                        model.SlipPlaneConstraints.SlipPlaneMinLength = (double)value;
                        break;
                }
                return;
            }
            var slipPlaneConstraints = target as SlipplaneConstraints;
            if (slipPlaneConstraints != null)
            {
                switch (property)
                {
                    // NaN marks a bound as unused. A true flag on a NaN bound sets it to 0.0, a
                    // true flag on a bound that already holds a number keeps that number, and a
                    // false flag clears it to NaN. For example, XEntryMin = 12.5 stays 12.5 with
                    // true and becomes NaN with false.
                    case "IsXEntryMinUsed":
                        bool xEntryMinUsed = (bool) value;
                        if (xEntryMinUsed && double.IsNaN(slipPlaneConstraints.XEntryMin))
                        {
                            slipPlaneConstraints.XEntryMin = 0.0;
                        }
                        else if(!xEntryMinUsed)
                        {
                            slipPlaneConstraints.XEntryMin = double.NaN;
                        }
                        break;
                    case "IsXEntryMaxUsed":
                        bool xEntrymaxUsed = (bool) value;
                        // The upper bound follows the same rule as XEntryMin above.
                        if (xEntrymaxUsed && double.IsNaN(slipPlaneConstraints.XEntryMax))
                        {
                            slipPlaneConstraints.XEntryMax = 0.0;
                        }
                        else if (!xEntrymaxUsed)
                        {
                            slipPlaneConstraints.XEntryMax = double.NaN;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// These three members are empty, so handing objects, versions or upgrades to this handler
        /// changes nothing.
        /// </summary>
        public void HandleObject(object target, object value)
        {
        }

        public void SetVersion(string version)
        {
        }

        public void Upgrade(object[] target)
        {
        }
    }
}
