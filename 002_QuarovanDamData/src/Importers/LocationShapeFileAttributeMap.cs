/*
 * Builds two case-insensitive tables of attribute mappings once, in the static constructor:
 * identifying attributes and property attributes. Each entry holds an id, a field name, a default
 * file name derived from the id, and a setter that converts a raw shape-file value and stores it
 * on a Location. Callers ask whether an id is supported or sets a property, and get a copy of a
 * mapping so they can change its field name or file without altering the shared entry. Text,
 * Number, Flag and Enum convert raw table values to strings, doubles, booleans and enum values
 * using the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Probabilistic;

namespace Quarovan.Dam.Data.Importers
{
    /// <summary>
    /// The attributes of locations that shape files can give (ids compared without case): the
    /// property attributes, each with its field name (at most ten characters, as a shape file's
    /// table allows), its default shape file (the id in lower case with ".shp") and the setter of
    /// the location's property; and the attributes that identify locations ("location_id", the
    /// name of the location; "crossection", the name of the location a cross-section line belongs to).
    /// </summary>
    public static class LocationShapeFileAttributeMap
    {
        /// <summary>
        /// Ids that identify a location rather than set a property.
        /// LocationPropertyImporter.RegisterAttributeMapping rejects them because
        /// IsPropertyAttribute is false for them.
        /// </summary>
        private static readonly Dictionary<string, LocationAttributeMapping> identifierMap =
            new Dictionary<string, LocationAttributeMapping>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Ids whose setters write a property of the location, or of its model factors.
        /// </summary>
        private static readonly Dictionary<string, LocationAttributeMapping> propertyMap =
            new Dictionary<string, LocationAttributeMapping>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, and the comparer ignores case, so two ids
        /// differing only in case would make the type initializer throw. The default file comes
        /// from the id, e.g. "PLLineCreationMethod" gives "pllinecreationmethod.shp".
        /// </summary>
        static LocationShapeFileAttributeMap()
        {
            Add(identifierMap, "location_id", "LOCATIONID", (l, v) => l.Name = Text(v));
            // The field only names the location that a cross-section line belongs to, so this
            // setter changes nothing on the location.
            Add(identifierMap, "crossection", "LOCATION", (l, v) => { });

            Add(propertyMap, "segment_id", "SEGMENTID", (l, v) => l.SegmentId = Text(v));
            Add(propertyMap, "ophoogmateriaaldijk", "DIKEEMBMAT", (l, v) => l.DikeEmbankmentMaterial = Text(v));
            Add(propertyMap, "ophoogmateriaalberm", "SHLDEMBMAT", (l, v) => l.ShoulderEmbankmentMaterial = Text(v));
            // Enum accepts a SoilType value, its name in any case, or its number.
            Add(propertyMap, "materiaaltypedijk", "DIKEMATTYP", (l, v) => l.DikeMaterialType = Enum<SoilType>(v));
            // For example, a field holding "1" or a number 1 gives the PLLineCreationMethod member
            // whose value is 1, even if no member is named for it.
            Add(propertyMap, "PLLineCreationMethod", "PLCREATE", (l, v) => l.PLLineCreationMethod = Enum<PLLineCreationMethod>(v));
            Add(propertyMap, "layer_height_distribution", "LHDISTR", (l, v) => l.LayerHeightDistribution = Enum<DistributionType>(v));
            Add(propertyMap, "ZoneType", "ZONETYPE", (l, v) => l.StabilityZoneType = Enum<MStabZonesType>(v));
            Add(propertyMap, "StabilityDesignMethod", "STABDESIGN", (l, v) => l.StabilityDesignMethod = Enum<StabilityDesignMethod>(v));
            Add(propertyMap, "IntrusionVerticalWaterPressure", "INTRVERTWP", (l, v) => l.IntrusionVerticalWaterPressure = Enum<IntrusionVerticalWaterPressureType>(v));
            // Flag accepts a boolean, "true"/"false" in any case, or a number where anything but 0
            // is true.
            Add(propertyMap, "use_original_plline_assignments", "ORIGPLASGN", (l, v) => l.IsUseOriginalPLLineAssignments = Flag(v));
            // Number parses strings with the invariant culture, so "1.5" gives 1.5, while "1,5"
            // throws a FormatException because NumberStyles.Float allows no group separators.
            Add(propertyMap, "boezemlevel_tp", "BZMLVLTP", (l, v) => l.BoezemLevelTp = Number(v));
            Add(propertyMap, "boezemlevel_hbp", "BZMLVLHBP", (l, v) => l.BoezemLevelHbp = Number(v));
            Add(propertyMap, "boezemlevel_lbp", "BZMLVLLBP", (l, v) => l.BoezemLevelLbp = Number(v));
            Add(propertyMap, "dempingsfactor_pl3", "DAMPPL3", (l, v) => l.DampingFactorPL3 = Number(v));
            Add(propertyMap, "dempingsfactor_pl4", "DAMPPL4", (l, v) => l.DampingFactorPL4 = Number(v));
            Add(propertyMap, "direction", "DIRECTION", (l, v) => l.Direction = Number(v));
            Add(propertyMap, "distance_to_entry_point", "DISTENTRY", (l, v) => l.DistanceToEntryPoint = Number(v));
            Add(propertyMap, "dredging_depth", "DREDGDEPTH", (l, v) => l.DredgingDepth = Number(v));
            Add(propertyMap, "grass_quality", "GRASSQUAL", (l, v) => l.GrassQuality = Number(v));
            Add(propertyMap, "head_pl2", "HEADPL2", (l, v) => l.HeadPL2 = Number(v));
            Add(propertyMap, "head_pl3", "HEADPL3", (l, v) => l.HeadPl3 = Number(v));
            Add(propertyMap, "head_pl4", "HEADPL4", (l, v) => l.HeadPl4 = Number(v));
            Add(propertyMap, "layer_height_deviation", "LHDEV", (l, v) => l.LayerHeightDeviation = Number(v));
            Add(propertyMap, "level_reduction_inside", "LVLREDIN", (l, v) => l.LevelReductionInside = Number(v));
            Add(propertyMap, "level_reduction_outside", "LVLREDOUT", (l, v) => l.LevelReductionOutside = Number(v));
            Add(propertyMap, "minimal_circle_depth", "MINCIRDPT", (l, v) => l.MinimalCircleDepth = Number(v));
            Add(propertyMap, "PenetrationLength", "PENETRLEN", (l, v) => l.PenetrationLength = Number(v));
            Add(propertyMap, "polderlevel", "POLDERLVL", (l, v) => l.PolderLevel = Number(v));
            Add(propertyMap, "polderlevellow", "POLDERLOW", (l, v) => l.PolderLevelLow = Number(v));
            Add(propertyMap, "PlLineOffsetBelowDikeTopAtRiver", "PLOFFDTR", (l, v) => l.PlLineOffsetBelowDikeTopAtRiver = Number(v));
            Add(propertyMap, "PlLineOffsetBelowDikeTopAtPolder", "PLOFFDTP", (l, v) => l.PlLineOffsetBelowDikeTopAtPolder = Number(v));
            Add(propertyMap, "PlLineOffsetBelowShoulderBaseInside", "PLOFFSBI", (l, v) => l.PlLineOffsetBelowShoulderBaseInside = Number(v));
            Add(propertyMap, "PlLineOffsetBelowDikeToeAtPolder", "PLOFFDTOP", (l, v) => l.PlLineOffsetBelowDikeToeAtPolder = Number(v));
            Add(propertyMap, "PLLineOffsetDryBelowDikeTopAtRiver", "PLDRYDTR", (l, v) => l.PLLineOffsetDryBelowDikeTopAtRiver = Number(v));
            Add(propertyMap, "PLLineOffsetDryBelowDikeTopAtPolder", "PLDRYDTP", (l, v) => l.PLLineOffsetDryBelowDikeTopAtPolder = Number(v));
            Add(propertyMap, "PLLineOffsetDryBelowShoulderBaseInside", "PLDRYSBI", (l, v) => l.PLLineOffsetDryBelowShoulderBaseInside = Number(v));
            Add(propertyMap, "PLLineOffsetDryBelowDikeToeAtPolder", "PLDRYDTOP", (l, v) => l.PLLineOffsetDryBelowDikeToeAtPolder = Number(v));
            // Factors creates the location's ModelFactors on first use, so a location gets one
            // only if a factor attribute is actually set.
            Add(propertyMap, "RequiredProbabilityOfFailureStabilityInnerslope", "PFSTABIN", (l, v) => Factors(l).RequiredProbabilityOfFailureStabilityInnerslope = Number(v));
            Add(propertyMap, "RequiredProbabilityOfFailureStabilityOuterslope", "PFSTABOUT", (l, v) => Factors(l).RequiredProbabilityOfFailureStabilityOuterslope = Number(v));
            Add(propertyMap, "RequiredProbabilityOfFailurePiping", "PFPIPING", (l, v) => Factors(l).RequiredProbabilityOfFailurePiping = Number(v));
            Add(propertyMap, "RequiredSafetyFactorPiping", "SFPIPING", (l, v) => Factors(l).RequiredSafetyFactorPiping = Number(v));
            Add(propertyMap, "RequiredSafetyFactorStabilityInnerSlope", "SFSTABIN", (l, v) => Factors(l).RequiredSafetyFactorStabilityInnerSlope = Number(v));
            Add(propertyMap, "RequiredSafetyFactorStabilityOuterSlope", "SFSTABOUT", (l, v) => Factors(l).RequiredSafetyFactorStabilityOuterSlope = Number(v));
            Add(propertyMap, "UpliftCriterionPiping", "UPLCRPIP", (l, v) => Factors(l).UpliftCriterionPiping = Number(v));
            Add(propertyMap, "UpliftCriterionStability", "UPLCRSTAB", (l, v) => Factors(l).UpliftCriterionStability = Number(v));
            Add(propertyMap, "TrafficLoad", "TRAFLOAD", (l, v) => l.TrafficLoad = Number(v));
            Add(propertyMap, "DetrimentFactor", "DETRIMENTF", (l, v) => l.DetrimentFactor = Number(v));
            Add(propertyMap, "Sheetpile_length", "SHTPLLEN", (l, v) => l.SheetPileLength = Number(v));
            Add(propertyMap, "Sheetpile_x", "SHTPLX", (l, v) => l.SheetPilePointX = Number(v));
            Add(propertyMap, "Sheetpile_y", "SHTPLY", (l, v) => l.SheetPilePointY = Number(v));
            Add(propertyMap, "Sheetpile_z", "SHTPLZ", (l, v) => l.SheetPilePointZ = Number(v));
            Add(propertyMap, "RwBankProtectionBottomLevel", "RWBANKBOT", (l, v) => l.RwBankProtectionBottomLevel = Number(v));
            Add(propertyMap, "StabilityShoulderGrowSlope", "SHLDGRSLP", (l, v) => l.StabilityShoulderGrowSlope = Number(v));
            Add(propertyMap, "StabilityShoulderGrowDeltaX", "SHLDGRDX", (l, v) => l.StabilityShoulderGrowDeltaX = Number(v));
            Add(propertyMap, "StabilitySlopeAdaptionDeltaX", "SLPADPDX", (l, v) => l.StabilitySlopeAdaptionDeltaX = Number(v));
            Add(propertyMap, "x_soilgeometry2D_origin", "XSOILGEO2D", (l, v) => l.XSoilGeometry2DOrigin = Number(v));
            Add(propertyMap, "ForbiddenZoneFactor", "FORBZONEF", (l, v) => l.ForbiddenZoneFactor = Number(v));
            Add(propertyMap, "ZoneAreaRestSlopeCrestWidth", "ZONECRSTW", (l, v) => l.ZoneAreaRestSlopeCrestWidth = Number(v));
            Add(propertyMap, "UseNewDikeTopWidth", "USEDKTOPW", (l, v) => l.UseNewDikeTopWidth = Flag(v));
            Add(propertyMap, "NewDikeTopWidth", "NEWDKTOPW", (l, v) => l.NewDikeTopWidth = Number(v));
            Add(propertyMap, "UseNewDikeSlopeInside", "USEDKSLPIN", (l, v) => l.UseNewDikeSlopeInside = Flag(v));
            Add(propertyMap, "NewDikeSlopeInside", "NEWDKSLPIN", (l, v) => l.NewDikeSlopeInside = Number(v));
            Add(propertyMap, "UseNewDikeSlopeOutside", "USEDKSLPOU", (l, v) => l.UseNewDikeSlopeOutside = Flag(v));
            Add(propertyMap, "NewDikeSlopeOutside", "NEWDKSLPOU", (l, v) => l.NewDikeSlopeOutside = Number(v));
            Add(propertyMap, "UseNewShoulderTopSlope", "USESHTOPSL", (l, v) => l.UseNewShoulderTopSlope = Flag(v));
            Add(propertyMap, "NewShoulderTopSlope", "NEWSHTOPSL", (l, v) => l.NewShoulderTopSlope = Number(v));
            Add(propertyMap, "UseNewShoulderBaseSlope", "USESHBASSL", (l, v) => l.UseNewShoulderBaseSlope = Flag(v));
            Add(propertyMap, "NewShoulderBaseSlope", "NEWSHBASSL", (l, v) => l.NewShoulderBaseSlope = Number(v));
            Add(propertyMap, "UseNewMaxHeightShoulderAsFraction", "USEMAXHSH", (l, v) => l.UseNewMaxHeightShoulderAsFraction = Flag(v));
            Add(propertyMap, "NewMaxHeightShoulderAsFraction", "NEWMAXHSH", (l, v) => l.NewMaxHeightShoulderAsFraction = Number(v));
            Add(propertyMap, "UseNewMinDistanceDikeToeStartDitch", "USEMINDTD", (l, v) => l.UseNewMinDistanceDikeToeStartDitch = Flag(v));
            Add(propertyMap, "NewMinDistanceDikeToeStartDitch", "NEWMINDTD", (l, v) => l.NewMinDistanceDikeToeStartDitch = Number(v));
            Add(propertyMap, "UseNewDitchDefinition", "USEDITCH", (l, v) => l.UseNewDitchDefinition = Flag(v));
            Add(propertyMap, "NewWidthDitchBottom", "NEWDTCHWID", (l, v) => l.NewWidthDitchBottom = Number(v));
            Add(propertyMap, "NewDepthDitch", "NEWDTCHDPT", (l, v) => l.NewDepthDitch = Number(v));
            Add(propertyMap, "NewSlopeAngleDitch", "NEWDTCHSLP", (l, v) => l.NewSlopeAngleDitch = Number(v));
            Add(propertyMap, "SlopeAdaptionStartCotangent", "SLPCOTSTRT", (l, v) => l.SlopeAdaptionStartCotangent = Number(v));
            Add(propertyMap, "SlopeAdaptionEndCotangent", "SLPCOTEND", (l, v) => l.SlopeAdaptionEndCotangent = Number(v));
            Add(propertyMap, "SlopeAdaptionStepCotangent", "SLPCOTSTEP", (l, v) => l.SlopeAdaptionStepCotangent = Number(v));
            Add(propertyMap, "SlopeDampingPiezometricHeightPolderSide", "SLPDAMPPH", (l, v) => l.SlopeDampingPiezometricHeightPolderSide = Number(v));
        }

        /// <summary>
        /// The property attributes by id.
        /// </summary>
        public static IDictionary<string, LocationAttributeMapping> AttributePropertyMap => propertyMap;

        /// <summary>
        /// Whether shape files can give the attribute (a property or an identifying attribute).
        /// </summary>
        public static bool IsAttributeIdSupported(string attributeId)
        {
            // The null check is needed because Dictionary.ContainsKey throws on a null key.
            return attributeId != null && (propertyMap.ContainsKey(attributeId) || identifierMap.ContainsKey(attributeId));
        }

        /// <summary>
        /// Whether the attribute sets a property of the location (not so for the identifying ones).
        /// </summary>
        public static bool IsPropertyAttribute(string attributeId)
        {
            return attributeId != null && propertyMap.ContainsKey(attributeId);
        }

        /// <summary>
        /// A copy of the mapping of the attribute.
        /// </summary>
        /// <exception cref="NotSupportedException">Shape files cannot give the attribute.</exception>
        public static LocationAttributeMapping GetAttributeMapping(string attributeId)
        {
            if (!IsAttributeIdSupported(attributeId))
            {
                throw new NotSupportedException(string.Format("The attribute '{0}' is not supported", attributeId));
            }
            // Property ids are looked up first, then identifying ids. The copy takes Id, Name,
            // File and Action, so when RegisterAttributeMapping overwrites Name and File, the
            // shared entry stays as built here.
            return (propertyMap.TryGetValue(attributeId, out var mapping) ? mapping : identifierMap[attributeId]).Copy();
        }

        private static void Add(Dictionary<string, LocationAttributeMapping> map, string id, string name, Action<Location, object> action)
        {
            // The default file is the id in lower case plus ".shp": "segment_id" gives
            // "segment_id.shp", "ZoneType" gives "zonetype.shp".
            map.Add(id, new LocationAttributeMapping { Id = id, Name = name, File = id.ToLowerInvariant() + ".shp", Action = action });
        }

        private static ModelFactors Factors(Location location)
        {
            // The assignment inside the expression stores the new ModelFactors on the location, so
            // later setters reuse the same object.
            return location.ModelFactors ?? (location.ModelFactors = new ModelFactors());
        }

        private static string Text(object value)
        {
            // Null stays null; anything else is formatted with the invariant culture and trimmed,
            // so 12.5 gives "12.5" and " A1 " gives "A1".
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        private static double Number(object value)
        {
            return value is string text ? double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A yes/no value: a boolean, "true"/"false" or a number (not 0 is true).
        /// </summary>
        private static bool Flag(object value)
        {
            if (value is string text)
            {
                // bool.TryParse ignores case, so " False " gives false. Otherwise the text must
                // parse as a number: "1" gives true, "0" gives false, and "yes" throws a
                // FormatException from Number.
                return bool.TryParse(text.Trim(), out var flag) ? flag : Number(text) != 0;
            }
            // Convert.ToBoolean gives false for null and for 0, and true for any other number.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An enum value: the value itself, its name (without case) or its number.
        /// </summary>
        private static T Enum<T>(object value) where T : struct
        {
            // A value already of the enum type is returned unchanged.
            if (value is T typed)
            {
                return typed;
            }
            if (value is string text)
            {
                // Enum.Parse with ignoreCase accepts a member name in any case and also a numeric
                // string such as "2"; an unknown name throws ArgumentException.
                return (T) System.Enum.Parse(typeof(T), text.Trim(), true);
            }
            // Numbers are converted to int first: 2.0 gives 2, and Convert.ToInt32 rounds 2.5 to
            // even, giving 2. Null gives 0. ToObject does not check that the number is a defined
            // member.
            return (T) System.Enum.ToObject(typeof(T), Convert.ToInt32(value, CultureInfo.InvariantCulture));
        }
    }
}
