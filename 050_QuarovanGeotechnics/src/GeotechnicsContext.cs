/*
 * Supplies per-member display and editing hints for geotechnical objects: visibility, enabled
 * state, numeric bounds, number format, default value, display order and value domains. The
 * constructor fills one lookup table, keyed first by type and then by member name, and registers
 * entries for Soil only. GetMinimum, GetMaximum, GetFormat, GetDefault and GetPropertyOrder all
 * read that table and return null when the type or member has no entry. IsVisible and IsEnabled
 * apply rules written in code, and a null answer from any method means no opinion, leaving the
 * decision to the caller. Filtering of Soil members and the list of available filters come from
 * two protected hooks that return null here, so they only take effect in a derived class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Implements both IContext and IDomain. The table is built once per instance and only read
    /// afterwards, so every query on the same instance sees the same settings.
    /// </summary>
    public class GeotechnicsContext : IContext, IDomain
    {
        #region Private class

        /// <summary>
        /// Holds the settings for one member. Unset properties keep their initial values: Min is
        /// double.MinValue, Max is double.MaxValue, Format and PropertyOrder are null, and Default
        /// is 0. So an entry that sets only PropertyOrder still answers minimum, maximum and
        /// default queries with these values rather than with null.
        /// </summary>
        private class PropertyUiInfo
        {
            /// <summary>
            /// Standard .NET numeric format string; for example F3 shows three decimals, so 0.22 is
            /// displayed as 0.220.
            /// </summary>
            public string Format { get; set; }
            /// <summary>
            /// double.MinValue is the most negative double, so an entry without an explicit Min
            /// reports a lower bound that excludes no finite value.
            /// </summary>
            public double Min { get; set; } = double.MinValue;
            /// <summary>
            /// Likewise double.MaxValue leaves the upper side open; SoilGroup relies on this, and
            /// Cohesion sets the same value explicitly.
            /// </summary>
            public double Max { get; set; } = double.MaxValue;
            /// <summary>
            /// Stored as a double, so flag-like and choice-like members such as UsePop or
            /// ShearStrengthModel also get their defaults as 1.0 or 2.0.
            /// </summary>
            public double Default { get; set; }
            /// <summary>
            /// Two numbers: the first picks a group and the second a position within that group.
            /// For Soil the groups used are 0, 1, 2, 3, 5, 7, 10 and 15.
            /// </summary>
            public int[] PropertyOrder { get; set; }
        }

        #endregion

        /// <summary>
        /// The outer key is the exact runtime type and the inner key is the member name as a
        /// string. Lookups compare Type values, so an object whose type derives from Soil finds no
        /// entry.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, PropertyUiInfo>> propertyUiInfoDictionary =
            new Dictionary<Type, Dictionary<string, PropertyUiInfo>>();

        public GeotechnicsContext()
        {
            // The table must exist before any query, so it is filled here. FillPropertyUiInfos
            // uses Add, so it may run only once per instance; a second run would throw on the
            // existing Soil key.
            FillPropertyUiInfos();
        }

        #region Methods

        /// <summary>
        /// Current filter selection. It is passed unchanged to GetFilteredProperties on every
        /// IsVisible call for a Soil, and its choices come from GetDomain(nameof(SoilUserFilter)).
        /// </summary>
        public object SoilUserFilter { get; set; }

        /// <summary>
        /// Returns false to hide a member and null to leave the decision to the caller; it never
        /// returns true. Sources that are not Soil, PreConsolidationStress, SoilProfile1D or
        /// SoilProfile2D always get null.
        /// </summary>
        public virtual bool? IsVisible(object source, string member)
        {
            // The type tests form an else-if chain, so a source matches at most one branch, and
            // Soil is tested first.
            if (source is Soil soil)
            {
                // The filter set is requested again on each call rather than cached, so a change
                // to SoilUserFilter is seen at the next query.
                var filteredProperties = GetFilteredProperties(SoilUserFilter);

                // Comparing with false handles a null set: a null set gives a null result, which
                // does not equal false, so with no filter nothing is hidden. With a set of {Name,
                // Color}, asking about Cohesion gives false and hides it.
                if (filteredProperties?.Contains(member) == false)
                {
                    return false;
                }
                
                // SoilType is hidden for every Soil, whatever the filter allows.
                if(member == nameof(Soil.SoilType))
                {
                    return false;
                }
            }
            else if (source is PreConsolidationStress)
            {
                // This member is matched by a literal string, so renaming it would not be caught
                // by the compiler, unlike the nameof check above.
                if (member == "StressValuePopup")
                {
                    return false;
                }
            }
            else if (source is SoilProfile1D || source is SoilProfile2D)
            {
                // Both profile types share this rule and hide only ChangeLog.
                if (member == "ChangeLog")
                {
                    return false;
                }
            }

            // Null also covers every other member of the matched types.
            return null;
        }

        /// <summary>
        /// Ties the enabled state of the strength inputs to soil.UsePop, so the POP members and the
        /// RatioCuPc and StrengthIncreaseExponent members are never enabled together. For example,
        /// with UsePop true POP is enabled and RatioCuPc is disabled; with UsePop false it is the
        /// reverse.
        /// </summary>
        public virtual bool? IsEnabled(object source, string member)
        {
            if (source is Soil soil)
            {
                // Compares member with the names that StaticReflection.GetMemberName gives for
                // each selected property and its Stochast counterpart, so a value and its
                // stochastic form switch together.
                if (member == StaticReflection.GetMemberName(soil, s => s.POP) ||
                    member == StaticReflection.GetMemberName(soil, s => s.POPStochast))
                {
                    // Enabled exactly when UsePop is true; because the result is a non-null bool?,
                    // it replaces the caller's own rule.
                    return soil.UsePop;
                }

                // Only RatioCuPc and RatioCuPcStochast are listed here; the Passive and Active
                // variants fall through to null.
                if (member == StaticReflection.GetMemberName(soil, s => s.RatioCuPc) ||
                    member == StaticReflection.GetMemberName(soil, s => s.RatioCuPcStochast))
                {
                    // Negated: enabled only when POP is not used.
                    return !soil.UsePop;
                }

                if (member == StaticReflection.GetMemberName(soil, s => s.StrengthIncreaseExponent) ||
                    member == StaticReflection.GetMemberName(soil, s => s.StrengthIncreaseExponentStochast))
                {
                    // StrengthIncreaseExponent follows the same negated flag as RatioCuPc.
                    return !soil.UsePop;
                }
            }

            // Null for every other member and for non-Soil sources, leaving the enabled state to
            // the caller.
            return null;
        }

        /// <summary>
        /// Per-object domains are not supplied; this overload always returns null.
        /// </summary>
        public virtual ICollection GetDomain(object source, string member)
        {
            return null;
        }

        /// <summary>
        /// No validation rule is given for any member; always null.
        /// </summary>
        public virtual bool? ShouldValidate(object source, string member)
        {
            return null;
        }

        /// <summary>
        /// Reads Min from the table. source must not be null, because GetType is called on it
        /// directly. Example: GetMinimum(soil, "FrictionAngle") gives 0, while an entry without
        /// Min, such as Name, gives double.MinValue rather than null.
        /// </summary>
        public virtual double? GetMinimum(object source, string member)
        {
            var sourceType = source.GetType();
            // Two lookups, first by type and then by member; a miss at either level falls through
            // to null.
            if (propertyUiInfoDictionary.ContainsKey(sourceType))
            {
                var propertiesToSettingsDict = propertyUiInfoDictionary[sourceType];
                if (propertiesToSettingsDict.ContainsKey(member))
                {
                    return propertiesToSettingsDict[member].Min;
                }
            }

            // Null only when the type or member has no table entry.
            return null;
        }

        /// <summary>
        /// Mirrors GetMinimum for Max. FrictionAngle gives 89, ParR gives 7 (the same as its
        /// minimum, which pins the range to one value), and an entry without Max gives
        /// double.MaxValue.
        /// </summary>
        public virtual double? GetMaximum(object source, string member)
        {
            var sourceType = source.GetType();
            if (propertyUiInfoDictionary.ContainsKey(sourceType))
            {
                var propertiesToSettingsDict = propertyUiInfoDictionary[sourceType];
                if (propertiesToSettingsDict.ContainsKey(member))
                {
                    return propertiesToSettingsDict[member].Max;
                }
            }

            return null;
        }

        /// <summary>
        /// An explicit type takes precedence over the source's runtime type; source is used only
        /// when type is null.
        /// </summary>
        public virtual string GetFormat(Type type, object source, string member)
        {
            if (type == null && source != null)
            {
                type = source.GetType();
            }
            // With neither a type nor a source there is nothing to look up, so this throws an
            // ArgumentException instead of returning null.
            if (type == null)
            {
                throw new ArgumentException("GeotechnicsContext: Format of " + member + "requires type or source.");
            }
            if (propertyUiInfoDictionary.ContainsKey(type))
            {
                var propertiesToSettingsDict = propertyUiInfoDictionary[type];
                if (propertiesToSettingsDict.ContainsKey(member))
                {
                    // Can be null for a known member whose entry sets no Format, such as Name,
                    // which looks the same to the caller as an unknown member. GetFormat(null,
                    // soil, "Cohesion") returns F3.
                    return propertiesToSettingsDict[member].Format;
                }
            }

            return null;
        }

        /// <summary>
        /// Not virtual, unlike the other lookups, so a derived class cannot change it. type must
        /// not be null, because Dictionary.ContainsKey throws ArgumentNullException for a null key.
        /// </summary>
        public object GetDefault(Type type, string member)
        {
            if (propertyUiInfoDictionary.ContainsKey(type))
            {
                var propertiesToSettingsDict = propertyUiInfoDictionary[type];
                if (propertiesToSettingsDict.ContainsKey(member))
                {
                    // The double is boxed into an object. Entries that set no Default give 0, so
                    // PermeabKx returns 0.0 rather than null, and GetDefault(typeof(Soil), "POP")
                    // returns 10.0.
                    return propertiesToSettingsDict[member].Default;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changing its elements changes what later
        /// calls return. Returns null for members without an entry.
        /// </summary>
        public virtual int[] GetPropertyOrder(Type type, string member)
        {
            if (propertyUiInfoDictionary.ContainsKey(type))
            {
                var propertiesToSettingsDict = propertyUiInfoDictionary[type];
                if (propertiesToSettingsDict.ContainsKey(member))
                {
                    return propertiesToSettingsDict[member].PropertyOrder;
                }
            }

            return null;
        }

        /// <summary>
        /// Domain lookup by property name alone, used for the context's own SoilUserFilter
        /// property; any other name gives null.
        /// </summary>
        public virtual ICollection GetDomain(string property)
        {
            // Compared with nameof, so renaming SoilUserFilter keeps this check in step.
            if (property == nameof(SoilUserFilter))
            {
                return GetSoilUserFilters();
            }

            return null;
        }

        /// <summary>
        /// Hook for derived classes: return the set of Soil member names to keep visible for the
        /// given filter, or null to hide nothing. IsVisible hides any name missing from a non-null
        /// set.
        /// </summary>
        protected virtual HashSet<string> GetFilteredProperties(object soilUserFilter)
        {
            // Base behaviour: no filter, so the filter test in IsVisible never hides anything.
            return null;
        }

        /// <summary>
        /// Hook for derived classes that supplies the selectable SoilUserFilter values.
        /// </summary>
        protected virtual ICollection GetSoilUserFilters()
        {
            // Null here means GetDomain offers no filter choices.
            return null;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds the Soil table with a collection initializer, which calls Add for each entry, so
        /// a repeated member name would throw ArgumentException when the context is constructed.
        /// </summary>
        private void FillPropertyUiInfos()
        {
            // Entries are listed roughly by tab, but display order comes from PropertyOrder, not
            // from list position. Cu is listed after POPStochast yet has { 3, 9 }, which places it
            // between RatioCuPcActiveStochast { 3, 8 } and StrengthIncreaseExponent { 3, 10 }.
            // Positions need not be contiguous: group 3 skips 13, and groups 2 and 5 start at 1.
            var soilUiInfo = new Dictionary<string, PropertyUiInfo>
            {
                // General properties
                {"Name", new PropertyUiInfo
                {
                    PropertyOrder = new[] { 0, 0 }
                }},
                {"Color", new PropertyUiInfo
                {
                    PropertyOrder = new[] { 0, 1 }
                }},
                {"SoilType", new PropertyUiInfo
                {
                    PropertyOrder = new[] { 0, 2 }
                }},
                {"Description", new PropertyUiInfo
                {
                    PropertyOrder = new[] { 0, 3 }
                }},
                // Shear strength properties
                {"AbovePhreaticLevel", new PropertyUiInfo
                {
                    PropertyOrder = new [] { 1, 0 },
                    Min = 0.001,
                    Max = 100,
                    Format = "F3",
                    Default = 0.01
                }},
                {
                    "AbovePhreaticLevelStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new [] { 1, 1 }
                    }
                },
                {
                    "BelowPhreaticLevel", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 1, 2 },
                        Min = 0.001,
                        Max = 100,
                        Format = "F3",
                        Default = 0.01
                    }
                },
                {
                    "BelowPhreaticLevelStochast", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 1, 3 }
                    }
                },
                {
                    "ShearStrengthModel", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 1, 4 },
                        Default = 2
                    }
                },
                {
                    "UserShearStrengthModel", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 1, 5 }
                    }
                },
                {
                    "UseDefaultShearStrengthModel", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 1, 6 },
                        Default = 1,
                    }
                },
                {
                    "Cohesion", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 7 },
                        Min = 0,
                        Max = double.MaxValue,
                        Format = "F3",
                        Default = 20
                    }
                },
                {
                    "CohesionStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 8 }
                    }
                },
                {
                    "FrictionAngle", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 9 },
                        Min = 0,
                        Max = 89,
                        Format = "F3",
                        Default = 30
                    }
                },
                {
                    "FrictionAngleStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 10 }
                    }
                },
                {
                    "OCR", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 11 },
                        Min = 0,
                        Max = 100,
                        Format = "F3",
                        Default = 1
                    }
                },
                {
                    "OCRStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 12 }
                    }
                },
                {
                    "DilatancyType", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 13 },
                        Default = 1
                    }
                },
                {
                    "RestSlope", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 1, 14 },
                        Default = 0
                    }
                },

                // Stability properties
                {
                    "BeddingAngle", new PropertyUiInfo
                    {
                        PropertyOrder = new[] { 2, 1 },
                        Min = 0,
                        Max = 72,
                        Format = "F2",
                        Default = 18
                    }
                },
                {
                    "BeddingAngleStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 2 }
                    }
                },
                {
                    "WhitesConstant", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 3 },
                        Min = 0,
                        Max = 1,
                        Format = "F2",
                        Default = 0.1
                    }
                },
                {
                    "WhitesConstantStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 4 }
                    }
                },
                {
                    "DiameterD70", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 5 },
                        Min = 0.00000001,
                        Max = 1,
                        Format = "F2",
                        Default = 0.01
                    }
                },
                {
                    "DiameterD70Stochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 6 }
                    }
                },
                {
                    "DiameterD90", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 7 },
                        Min = 0.00000001,
                        Max = 1,
                        Format = "F2",
                        Default = 0.01
                    }
                },
                {
                    "PermeabKx", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 8 },
                        Min = 0,
                        Max = 1000,
                        Format = "F3"
                    }
                },
                {
                    "PermeabKxStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 2, 9 }
                    }
                },

                // StrengthIncreaseTabs properties
                {
                    "StressTable", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 0 }
                    }
                },
                {
                    "StressTableStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 1 }
                    }
                },
                {
                    "BondStressTable", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 2 }
                    }
                },
                {
                    "RatioCuPc", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 3 },
                        Min = 0,
                        Max = 1e9,
                        Format = "F3",
                        Default = 0.22
                    }
                },
                {
                    "RatioCuPcStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 4 }
                    }
                },
                {
                    "RatioCuPcPassive", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 5 },
                        Min = 0,
                        Max = 1e9,
                        Format = "F3",
                        Default = 0.22
                    }
                },
                {
                    "RatioCuPcPassiveStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 6 }
                    }
                },
                {
                    "RatioCuPcActive", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 7 },
                        Min = 0,
                        Max = 1e9,
                        Format = "F3",
                        Default = 0.22
                    }
                },
                {
                    "RatioCuPcActiveStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 8 }
                    }
                },
                {
                    "StrengthIncreaseExponent", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 10 },
                        Min = 0,
                        Max = 1,
                        Format = "F3",
                        Default = 1
                    }
                },
                {
                    "StrengthIncreaseExponentStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 11 }
                    }
                },
                {
                    "UsePop", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 12 },
                        Default = 1
                    }
                },
                {
                    "POP", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 14 },
                        Min = 0,
                        Max = 1e4,
                        Format = "F3",
                        Default = 10
                    }
                },
                {
                    "POPStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 15 }
                    }
                },
                {
                    "Cu", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 9 },
                        Format = "F3",
                        Default = 0.22
                    }
                },
                {
                    "CuStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 16 }
                    }
                },
                {
                    "CuTop", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 17 },
                        Min = 0,
                        Max = 1e7,
                        Format = "F3",
                        Default = 0.0001
                    }
                },
                {
                    "CuTopStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 18 }
                    }
                },
                {
                    "CuActiveTop", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 19 },
                        Min = 0.0001,
                        Max = 1e9,
                        Format = "F4",
                        Default = 0.0001
                    }
                },
                {
                    "CuActiveTopStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 20 }
                    }
                },
                {
                    "CuPassiveTop", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 21 },
                        Min = 0.0001,
                        Max = 1e9,
                        Format = "F4",
                        Default = 0.0001
                    }
                },
                {
                    "CuPassiveTopStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 22 }
                    }
                },
                {
                    "CuBottom", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 23 },
                        Min = 0,
                        Max = 1e7,
                        Format = "F3",
                        Default = 0.0001
                    }
                },
                {
                    "CuBottomStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 24 }
                    }
                },
                {
                    "CuActiveBottom", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 25 },
                        Min = 0.0001,
                        Max = 1e9,
                        Format = "F4",
                        Default = 0.0001
                    }
                },
                {
                    "CuActiveBottomStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 26 }
                    }
                },
                {
                    "CuPassiveBottom", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 27 },
                        Min = 0.0001,
                        Max = 1e9,
                        Format = "F4",
                        Default = 0.0001
                    }
                },
                {
                    "CuPassiveBottomStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 28 }
                    }
                },
                {
                    "CuGradient", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 29 },
                        Min = 0,
                        Max = 1e7,
                        Format = "F3",
                    }
                },
                {
                    "CuGradientStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 30 }
                    }
                },
                {
                    "UseDefaultShearStrengthInput", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 31 },
                        Default = 1d
                    }
                },
                {
                    "InputModeReliabilityAnalysisOption", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 3, 32 },
                        Default = 0
                    }
                },

                // DISTRIBUTION TAB
                {
                    "ParS2", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 1 },
                        Min = 1.1,
                        Max = 1.4,
                        Format = "F2",
                        Default = 1.3
                    }
                },
                {
                    "DiameterD15", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 2 },
                        Min = 0.000030,
                        Max = 0.002,
                        Format = "F2",
                        Default = 0.002
                    }
                },
                {
                    "DiameterD50", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 3 },
                        Min = 0.000030,
                        Max = 1,
                        Format = "F2",
                        Default = 0.01
                    }
                },
                {
                    "DiameterD50Stochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 4 }
                    }
                },
                {
                    "StateParameter", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 5 },
                        Min = -10,
                        Max = 10,
                        Format = "F4"
                    }
                },
                {
                    "Porosity", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 6 },
                        Min = 0.3,
                        Max = 0.6,
                        Format = "F3",
                        Default = 0.31
                    }
                },
                {
                    "MinPorosity", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 7 },
                        Min = 0.3,
                        Max = 0.6,
                        Format = "F3",
                        Default = 0.3
                    }
                },
                {
                    "MaxPorosity", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 8 },
                        Min = 0.3,
                        Max = 0.6,
                        Format = "F3",
                        Default = 0.6
                    }
                },
                {
                    "Evoldm", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 9 },
                        Min = 0.0003,
                        Max = 0.03,
                        Format = "F5",
                        Default = 0.0025
                    }
                },
                {
                    "Ks0", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 10 },
                        Min = 10000,
                        Max = 140000,
                        Format = "F0",
                        Default = 50000
                    }
                },
                {
                    "GammaKorrel", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 11 },
                        Min = 20,
                        Max = 30,
                        Format = "F2",
                        Default = 26.5
                    }
                },
                {
                    "ParM", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 12 },
                        Min = 1.5,
                        Max = 3,
                        Format = "F2",
                        Default = 2
                    }
                },
                {
                    "ParU", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 13 },
                        Min = 0.5,
                        Max = 1.5,
                        Format = "F2",
                        Default = 1
                    }
                },
                {
                    "ParV", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 14 },
                        Min = 0.5,
                        Max = 1.5,
                        Format = "F2",
                        Default = 1.25
                    }
                },
                {
                    "ParR", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 5, 15 },
                        Min = 7,
                        Max = 7,
                        Format = "F2",
                        Default = 7
                    }
                },

                // DistributionModel externStochast
                {
                    "EMod", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 7, 0 },
                        Min = 0,
                        Max = 9e9,
                        Format = "F3",
                        Default = 0
                    }
                },

                // State variables
                {
                    "DryUnitWeight", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 10, 0 },
                        Min = 0.01,
                        Max = 100,
                        Format = "F3",
                        Default = 0.01
                    }
                },
                {
                    "UseDefaultProbabilisticValues", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 10, 1 },
                        Default = 1
                    }
                },

                // SandConsolidation tab
                {
                    "RRatio", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 0 },
                        Min = 0,
                        Max = 1,
                        Format = "F3",
                        Default = 0.01
                    }
                },
                {
                    "RRatioStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 1 }
                    }
                },
                {
                    "ExcessPorePressure", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 2 },
                        Min = -100000000,
                        Max = 100000000,
                        Format = "F5",
                        Default = 0
                    }
                },
                {
                    "PorePressureFactor", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 3 },
                        Min = 0,
                        Max = 1,
                        Format = "F3",
                        Default = 0
                    }
                },
                {
                    "CorrelationCPhi", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 4 },
                        Min = -1,
                        Max = 1,
                        Format = "F3",
                        Default = 0
                    }
                },
                {
                    "Pn", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 5 },
                        Format = "F3"
                    }
                },
                {
                    "PnStochast", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 6 }
                    }
                },
                {
                    "FormReferencePn", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 7 },
                        Min = 0,
                        Max = 1,
                        Format = "F3",
                        Default = 0
                    }
                },
                {
                    "SoilGroup", new PropertyUiInfo()
                    {
                        PropertyOrder = new[] { 15, 8 },
                        Min = 0,
                        Default = 0
                    }
                }
            };
            // Soil is the only type registered, so every table-based lookup returns null for
            // PreConsolidationStress, SoilProfile1D, SoilProfile2D and any other type.
            propertyUiInfoDictionary.Add(typeof(Soil), soilUiInfo);
        }

        #endregion
    }
}
