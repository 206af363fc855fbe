/*
 * Lists the kinds of characteristic point along a surface line, each tagged with a display label,
 * a drawing colour and the mechanisms it applies to, for code that reads these attributes. Values
 * are set explicitly and skip 22 and 26 to 29, so each member is identified by its number rather
 * than its place in the list, and casting an unassigned integer gives a value that no member
 * names. Attribute order varies between members but carries no meaning in C#. Several points share
 * one colour, so only the label tells them apart.
 */
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.SurfaceLines
{
    public enum CharacteristicPointType
    {
        /// <summary>
        /// A point whose type could not be determined (no mechanism, no label); the drawing
        /// of characteristic points tells it apart.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// None is 0, so a default or unset CharacteristicPointType is None, and its empty label
        /// shows no text.
        /// </summary>
        [Label("")]
        None = 0,

        /// <summary>
        /// Shares IndianRed with SurfaceLevelInside, so the two surface level points differ only by
        /// label and mechanisms.
        /// </summary>
        [Color(System.Drawing.KnownColor.IndianRed)]
        [Label("Surface level outside")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability)]
        SurfaceLevelOutside = 1,

        [Label("Bottom river channel")]
        [Color(System.Drawing.KnownColor.Goldenrod)]
        [Mechanism(Mechanism.DAM,Mechanism.FlowSlide)]
        BottomRiverChannel = 2,

        [Color(System.Drawing.KnownColor.Gold)]
        [Label("Insert river channel")]
        [Mechanism(Mechanism.DAM,Mechanism.FlowSlide)]
        InsertRiverChannel = 3,

        [Mechanism(Mechanism.Overtopping,Mechanism.BlockRevetment)]
        [Label("Foreland top")]
        [Color(System.Drawing.KnownColor.Teal)]
        ForelandStart = 4,
        
        /// <summary>
        /// Applies to eight mechanisms: all of those on DikeTopAtRiver except AssessmentLevel.
        /// </summary>
        [Label("Dike toe at river")]
        [Color(System.Drawing.KnownColor.DodgerBlue)]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.Overtopping,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.FlowSlide,Mechanism.BlockRevetment,Mechanism.AsphaltRevetment)]
        DikeToeAtRiver = 5,
        
        [Label("Shoulder top outside")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.Overtopping)]
        [Color(System.Drawing.KnownColor.SteelBlue)]
        ShoulderTopOutside = 6,

        [Color(System.Drawing.KnownColor.SteelBlue)]
        [Label("Shoulder base outside")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.Overtopping)]
        ShoulderBaseOutside = 7,

        /// <summary>
        /// The only member tagged with AssessmentLevel, and with nine mechanisms, the one used by
        /// the most.
        /// </summary>
        [Mechanism(Mechanism.DAM,Mechanism.AssessmentLevel,Mechanism.Overtopping,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.Stability,Mechanism.FlowSlide,Mechanism.BlockRevetment,Mechanism.AsphaltRevetment)]
        [Label("Dike top at river")]
        [Color(System.Drawing.KnownColor.Blue)]
        DikeTopAtRiver = 8,
        
        /// <summary>
        /// Has a label but no Color attribute, unlike its neighbours.
        /// </summary>
        [Mechanism(Mechanism.DAM)]
        [Label("Dike line")]
        DikeLine = 9,

        /// <summary>
        /// Both traffic load points share DimGray and the DAM and Stability mechanisms.
        /// </summary>
        [Color(System.Drawing.KnownColor.DimGray)]
        [Label("Traffic load outside")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability)]
        TrafficLoadOutside = 10,
        
        [Mechanism(Mechanism.DAM,Mechanism.Stability)]
        [Color(System.Drawing.KnownColor.DimGray)]
        [Label("Traffic load inside")]
        TrafficLoadInside = 11,

        [Color(System.Drawing.KnownColor.ForestGreen)]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.FlowSlide)]
        [Label("Dike top at polder")]
        DikeTopAtPolder = 12,
        
        /// <summary>
        /// Both inside shoulder points share DarkSeaGreen, as the outside pair shares SteelBlue.
        /// </summary>
        [Mechanism(Mechanism.DAM,Mechanism.Stability)]
        [Color(System.Drawing.KnownColor.DarkSeaGreen)]
        [Label("Shoulder baseinside")]
        ShoulderBaseInside = 13,
        
        [Color(System.Drawing.KnownColor.DarkSeaGreen)]
        [Mechanism(Mechanism.DAM,Mechanism.Stability)]
        [Label("Shoulder top inside")]
        ShoulderTopInside = 14,

        [Label("Dike toe at polder")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.PipingUpliftGradient,Mechanism.Piping)]
        [Color(System.Drawing.KnownColor.LimeGreen)]
        DikeToeAtPolder = 15,

        /// <summary>
        /// The four ditch points share YellowGreen and the same four mechanisms, so only their
        /// labels distinguish them.
        /// </summary>
        [Label("Ditch dike side")]
        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.PipingUpliftGradient,Mechanism.Piping)]
        [Color(System.Drawing.KnownColor.YellowGreen)]
        DitchDikeSide = 16,

        [Color(System.Drawing.KnownColor.YellowGreen)]
        [Label("Bottom ditch dike side")]
        [Mechanism(Mechanism.DAM,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.Stability)]
        BottomDitchDikeSide = 17,
        
        [Color(System.Drawing.KnownColor.YellowGreen)]
        [Mechanism(Mechanism.DAM,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.Stability)]
        [Label("Bottom ditch polder side")]
        BottomDitchPolderSide = 18,

        [Mechanism(Mechanism.DAM,Mechanism.PipingUpliftGradient,Mechanism.Piping,Mechanism.Stability)]
        [Label("Ditch polder side")]
        [Color(System.Drawing.KnownColor.YellowGreen)]
        DitchPolderSide = 19,

        /// <summary>
        /// The four non-water-retaining object points carry only the DAM mechanism, with no label
        /// or colour, and their numbering jumps from 21 to 23.
        /// </summary>
        [Mechanism(Mechanism.DAM)]
        NonWaterRetainingObjectPoint1 = 20,
        
        [Mechanism(Mechanism.DAM)]
        NonWaterRetainingObjectPoint2 = 21,
        
        [Mechanism(Mechanism.DAM)]
        NonWaterRetainingObjectPoint3 = 23,

        [Mechanism(Mechanism.DAM)]
        NonWaterRetainingObjectPoint4 = 24,

        [Mechanism(Mechanism.DAM,Mechanism.Stability,Mechanism.PipingUpliftGradient,Mechanism.Piping)]
        [Label("Surface level inside")]
        [Color(System.Drawing.KnownColor.IndianRed)]
        SurfaceLevelInside = 25,

        /// <summary>
        /// The two dunes points apply only to the Dunes mechanism and have a colour but no label.
        /// </summary>
        [Mechanism(Mechanism.Dunes)]
        [Color(System.Drawing.KnownColor.Red)]
        DunesBoundaryProfile = 30,
        
        [Mechanism(Mechanism.Dunes)]
        [Color(System.Drawing.KnownColor.Black)]
        DunesTransectLocation = 31,

        // Points that other parts name (the geotechnics importer's secondary dike along a channel,
        // the stability model's traffic load bounds on the water side).
        [Mechanism(Mechanism.DAM, Mechanism.Stability)]
        [Label("Dike toe at polder (secondary dike)")]
        DikeToeAtPolderLocationSecondaryDike = 32,

        [Mechanism(Mechanism.DAM, Mechanism.Stability)]
        [Label("Dike top at polder (secondary dike)")]
        DikeTopAtPolderLocationSecondaryDike = 33,

        /// <summary>
        /// Like the other points from 32 to 36, this one has no Color attribute, and it applies to
        /// Stability alone.
        /// </summary>
        [Mechanism(Mechanism.Stability)]
        [Label("Dike heel water side")]
        DikeHeelWaterSide = 34,

        [Mechanism(Mechanism.Stability)]
        [Label("Dike traffic load water side")]
        DikeTrafficLoadWaterSide = 35,

        // The crest of a sheet pile in the dike, at the sheet pile point of the location.
        [Mechanism(Mechanism.DAM)]
        [Label("Sheet pile crest")]
        SheetPileCrest = 36,
    }
}
