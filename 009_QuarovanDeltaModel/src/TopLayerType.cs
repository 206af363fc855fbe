/*
 * Holds one dike top-layer type and a fixed static catalogue of such types. Each type is
 * identified by a primary, secondary and tertiary number and carries a name, a soortelijke massa,
 * an opening-size kind and value, and a revetment layout. The catalogue is built lazily on the
 * first read of PreDefinedValues, inside DataEventPublisher.InvokeWithoutPublishingEvents, and
 * GetTopLayerTypeByCode searches it by the three numbers. Every property write goes through
 * SetAndNotify, while Clone copies backing fields directly. Equality and hashing use only the
 * three numbers, so a clone or any separately built instance with the same code equals the
 * catalogue entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// A top layer type of a dike.
    /// </summary>
    public class TopLayerType : ICloneable
    {
        /// <summary>
        /// The primary ID.
        /// </summary>
        private int primaryId;

        /// <summary>
        /// The secondary ID.
        /// </summary>
        private int secondaryId;

        /// <summary>
        /// The tertiary ID.
        /// </summary>
        private int tertiaryId;

        /// <summary>
        /// The top layer name.
        /// </summary>
        private string name;

        /// <summary>
        /// The soortelijke massa.
        /// </summary>
        private double soortelijkeMassa;

        /// <summary>
        /// Kind of characteristic opening size; fixed after construction because its setter is
        /// private. In the predefined catalogue every Static entry has a number in
        /// karakteristiekeOpeningsGrootteMm, while every Dynamic, NotApplicable and Undefined entry
        /// has NaN there.
        /// </summary>
        private KarakteristiekeOpeningsGrootteType openingsGrootteType;
        /// <summary>
        /// Layout category of the revetment; one of the two fields whose property setter is public,
        /// so it can change after construction.
        /// </summary>
        private RevetmentLayoutType revetmentLayout;
        /// <summary>
        /// NaN stands for "no value" in the catalogue, for example on every entry whose
        /// opening-size kind is not Static; Static entries use 20, 50, 60, 70 or 100.
        /// </summary>
        private double karakteristiekeOpeningsGrootteMm;

        /// <summary>
        /// Initializes a new instance of the <see cref="TopLayerType"/> class.
        /// </summary>
        public TopLayerType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopLayerType"/> class.
        /// </summary>
        /// <param name="primaryID">The Primary ID.</param>
        /// <param name="secondaryID">The Secondary ID.</param>
        /// <param name="tertiaryID">The Tertiary ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="soortelijkeMassa">The soortelijke massa.</param>
        public TopLayerType(int primaryID, int secondaryID, int tertiaryID, string name, double soortelijkeMassa, double karakteristiekeOpeningsGrootteMM,
                            KarakteristiekeOpeningsGrootteType openingsGrootteType, RevetmentLayoutType revetmentLayout)
        {
            // Each assignment goes through a property setter and therefore through SetAndNotify;
            // GetPredefinedValues' rows run inside
            // DataEventPublisher.InvokeWithoutPublishingEvents, so those calls happen within that
            // wrapper. The argument order is mass, opening-size value, opening-size kind, layout,
            // which is the column order of the catalogue table, although the body assigns the kind
            // before the value.
            PrimaryID = primaryID;
            SecondaryID = secondaryID;
            TertiaryID = tertiaryID;
            Name = name;
            SoortelijkeMassa = soortelijkeMassa;
            OpeningsGrootteType = openingsGrootteType;
            KarakteristiekeOpeningsGrootteMM = karakteristiekeOpeningsGrootteMM;
            RevetmentLayout = revetmentLayout;
        }

        /// <summary>
        /// Gets the primary Id.
        /// </summary>
        /// <value>The primary Id.</value>
        public int PrimaryID
        {
            get
            {
                return primaryId;
            }
            // Private: the primary number only changes here through the constructor or through
            // Clone's direct field write; with the other two numbers it forms the identity used by
            // Equals, GetHashCode and GetTopLayerTypeByCode.
            private set
            {
                // The backing field is passed by reference together with an expression naming the
                // property; this setter has no assignment of its own, so storing the value is left
                // to SetAndNotify.
                this.SetAndNotify(x => x.PrimaryID, ref primaryId, value);
            }
        }

        /// <summary>
        /// Zero means the code has no secondary part, but FormattedCode still prints a zero
        /// secondary when TertiaryID is nonzero.
        /// </summary>
        public int SecondaryID
        {
            get
            {
                return secondaryId;
            }
            private set
            {
                this.SetAndNotify(x => x.SecondaryID, ref secondaryId, value);
            }
        }

        /// <summary>
        /// Zero means no tertiary part; in the catalogue, tertiary 1 marks the "ingegoten met
        /// gietasfalt" rows, 2 the "ingegoten met beton" rows and 9 the "Hergebruikte" rows.
        /// </summary>
        public int TertiaryID
        {
            get
            {
                return tertiaryId;
            }
            private set
            {
                this.SetAndNotify(x => x.TertiaryID, ref tertiaryId, value);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Display text returned by ToString; not part of equality, so two instances with the
            // same three numbers and different names compare equal.
            get
            {
                return name;
            }
            private set
            {
                this.SetAndNotify(x => x.Name, ref name, value);
            }
        }

        /// <summary>
        /// Gets the soortelijke massa.
        /// </summary>
        /// <value>The soortelijke massa.</value>
        public double SoortelijkeMassa
        {
            // In the catalogue this is NaN on every entry whose opening-size kind is Undefined,
            // and a number such as 2300 or 2900 on all others.
            get
            {
                return soortelijkeMassa;
            }
            private set
            {
                this.SetAndNotify(x => x.SoortelijkeMassa, ref soortelijkeMassa, value);
            }
        }

        /// <summary>
        /// The getter is public but the setter is private, so the kind is fixed at construction,
        /// while its companion value KarakteristiekeOpeningsGrootteMM below stays publicly
        /// settable.
        /// </summary>
        [Clearable]
        public KarakteristiekeOpeningsGrootteType OpeningsGrootteType
        {
            get
            {
                return openingsGrootteType;
            }
            private set
            {
                this.SetAndNotify(x => x.OpeningsGrootteType, ref openingsGrootteType, value);
            }
        }

        /// <summary>
        /// Public setter: the value can be replaced on any instance, including the shared objects
        /// handed out by PreDefinedValues and GetTopLayerTypeByCode, which changes them for every
        /// holder; call Clone first to get a separate copy.
        /// </summary>
        [Clearable]
        public double KarakteristiekeOpeningsGrootteMM
        {
            get
            {
                return karakteristiekeOpeningsGrootteMm;
            }
            set
            {
                this.SetAndNotify(x => x.KarakteristiekeOpeningsGrootteMM, ref karakteristiekeOpeningsGrootteMm, value);
            }
        }

        /// <summary>
        /// Publicly settable like KarakteristiekeOpeningsGrootteMM; because it takes no part in
        /// Equals or GetHashCode, changing it never alters an instance's identity or its position
        /// in a hash-based collection.
        /// </summary>
        public RevetmentLayoutType RevetmentLayout
        {
            get
            {
                return revetmentLayout;
            }
            set
            {
                this.SetAndNotify(x => x.RevetmentLayout, ref revetmentLayout, value);
            }
        }

        /// <summary>
        /// Gets the pre defined values.
        /// </summary>
        /// <value>The pre defined values.</value>
        [XmlIgnore]
        public static IEnumerable<TopLayerType> PreDefinedValues
        {
            // Lazy getter: the catalogue is created on the first read rather than at type
            // initialisation.
            get
            {
                // An empty list is the only trigger, so GetPredefinedValues runs on the first read
                // and the filled list is reused afterwards.
                if (preDefinedValues.Count == 0)
                {
                    // The whole fill runs inside this wrapper, so every SetAndNotify call made by
                    // the constructors of the catalogue rows happens within it.
                    DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                    {
                        // AddRange keeps the array order, which GetTopLayerTypeByCode depends on
                        // because FirstOrDefault returns the earliest match.
                        preDefinedValues.AddRange(GetPredefinedValues());
                    });
                }
                // Returns the same List instance on every call, typed as IEnumerable, so callers
                // all share the same TopLayerType objects.
                return preDefinedValues;
            }
        }

        /// <summary>
        /// Shared by every caller and empty until PreDefinedValues is first read;
        /// GetTopLayerTypeByCode reaches it only through that property, so the lazy fill always
        /// happens before a lookup.
        /// </summary>
        private static readonly List<TopLayerType> preDefinedValues = new List<TopLayerType>();

        /// <summary>
        /// Gets the formatted code.
        /// </summary>
        /// <returns></returns>
        public string FormattedCode()
        {
            // Picks the longest form the code needs. A nonzero tertiary forces all three parts, a
            // nonzero secondary forces two, and otherwise only the primary is printed.
            if (TertiaryID != 0)
            {
                // The secondary and tertiary numbers are appended with no separator between them,
                // and a zero secondary is still written: (26,0,1) gives "26.01", (27,5,1) gives
                // "27.51" and (27,0,9) gives "27.09".
                return PrimaryID + "." + SecondaryID + TertiaryID;
            }
            if (SecondaryID != 0)
            {
                // Reached only when the tertiary is zero: (11,3,0) gives "11.3".
                return PrimaryID + "." + SecondaryID;
            }
            // Reached only when both secondary and tertiary are zero: (25,0,0) gives "25".
            return PrimaryID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the top layer type by code.
        /// </summary>
        /// <param name="primaryID">The primary ID.</param>
        /// <param name="secondaryID">The secondary ID.</param>
        /// <param name="tertiaryID">The TertiaryID.</param>
        /// <returns></returns>
        public static TopLayerType GetTopLayerTypeByCode(int primaryID, int secondaryID, int tertiaryID)
        {
            // Scans the catalogue in order, comparing all three numbers, and returns the first
            // match, or null when no entry has that code. For example, (27,1,0) yields the
            // Basalton entry and (27,8,0) yields null. The result is the shared catalogue object,
            // not a copy.
            return PreDefinedValues.FirstOrDefault(t => t.PrimaryID == primaryID && t.SecondaryID == secondaryID && t.TertiaryID == tertiaryID);
        }
        #region GetPredefinedValues

        /// <summary>
        /// Gets the pre defined values.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<TopLayerType> GetPredefinedValues()
        {
            // Builds a fresh array on each call; its shown caller is PreDefinedValues, which
            // stores the result once. Rows are grouped by primary number, and the reused (27,x,9)
            // rows follow (27,7,0) rather than their own groups. Each row reads: three numbers,
            // name, mass, opening-size value, opening-size kind, layout.
            return new[]
            {
                
                new TopLayerType(1, 0, 0, "Asfaltbeton", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(2, 0, 0, "Mastiek", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(3, 0, 0, "Dicht steenasfalt", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(4, 0, 0, "Open geprefabriceerde steenasfaltmatten", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(5, 0, 0, "Open steenasfalt", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(6, 0, 0, "Zandasfalt (tijdelijk of in onderlaag)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(7, 0, 0, "Breuksteen, gepenetreerd met asfalt (vol en zat)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(8, 0, 0, "Baksteen/betonsteen, gepenetreerd met asfalt (vol en zat)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Asfalt),
                new TopLayerType(9, 0, 0, "Breuksteen, gepenetreerd met asfalt (patroonpenetratie)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Blokken),

                new TopLayerType(10, 0, 0, "Betonblokken met afgeschuinde hoeken of gaten erin", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken), //dikte 20 verdisconteerd in de soortelijke massa
                new TopLayerType(11, 0, 0, "Betonblokken zonder openingen", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 1, 0, "Haringmanblokken (uitsparing verdisconteerd in soortelijke massa)", 2200, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 2, 0, "Diaboolblokken", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 3, 0, "Plat gezette blokken met afstandhouders", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 4, 0, "Blokken op hun kant", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 5, 0, "Blokken op hun kant met afstandhouders", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                new TopLayerType(11, 5, 1, "Blokken op hun kant met afstandhouders en ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken), //dikte 50 verdisconteerd in de soortelijke massa

                new TopLayerType(12, 0, 0, "Open blokkenmatten, afgestrooid met granulair materiaal", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),

                new TopLayerType(13, 0, 0, "Blokkenmatten zonder openingen", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),

                new TopLayerType(14, 0, 0, "Betonplaten van cementbeton of gesloten colloidaal beton, (in situ gestort)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.BetonPlaten),
                new TopLayerType(15, 0, 0, "Colloidaal beton, (open structuur)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.BetonPlaten),
                new TopLayerType(16, 0, 0, "Betonplaten, (prefab)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.BetonPlaten),
                new TopLayerType(17, 0, 0, "Doorgroeisteen, beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(18, 0, 0, "Breuksteen, gepenetreerd met cementbeton of colloidaal beton, (vol en zat)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.BetonPlaten),
                new TopLayerType(19, 0, 0, "Breuksteen, met patroonpenetratie van cementbeton of colloidaal beton", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),

                new TopLayerType(20, 0, 0, "Gras, gezaaid", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                new TopLayerType(21, 0, 0, "Gras, zoden of gezaaid, in kunstofmatten", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),

                //22
                new TopLayerType(22, 0, 0, "Bestorting van grof grind en andere granulaire materialen", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                //23
                new TopLayerType(23, 0, 0, "Grove granulaire materialen c.q. breuksteen verpakt in metaalgaas", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                //24
                new TopLayerType(24, 0, 0, "Fijne granulaire materialen c.q. zand/grind verpakt in geotextiel", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                //25
                new TopLayerType(25, 0, 0, "Breuksteen, (stortsteen)", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                new TopLayerType(25, 1, 0, "Breuksteenoverlaging, teenbestorting", 2650, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Geen), //40 dikkwe verdisconteerd in de soortelijke massa
                //26
                new TopLayerType(26, 0, 0, "Basalt, gezet", 2900, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(26, 0, 1, "Basalt, gezet, ingegoten met gietasfalt", 2900, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(26, 0, 2, "Basalt, gezet, ingegoten met colloidaal beton of cementbeton", 2900, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(26, 1, 0, "Basalt, waarbij op een apart terrein de slechte zuilen eruit gehaald zijn", 2900, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(26, 1, 1, "Basalt, zonder slechte zuilen en ingegoten met gietasfalt", 2900, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(26, 1, 2, "Basalt, zonder slechte zuilen en ingegoten met beton", 2901, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                //27
                new TopLayerType(27, 0, 0, "Betonzuilen en andere niet rechthoekige blokken", 2300, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 0, 1, "Betonzuilen of niet rechthoekige blokken, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 0, 2, "Betonzuilen of niet rechthoekige blokken, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 0, 9, "Hergebruikte betonzuilen", 2300, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen), //dikte 20 verdisconteerd in de soortelijke massa
                new TopLayerType(27, 1, 0, "Basalton", 2300, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 1, 1, "Basalton, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 1, 2, "Basalton, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 2, 0, "PIT Polygoon zuilen", 2300, 50, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 2, 1, "PIT Polygoon zuilen, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 2, 2, "PIT Polygoon zuilen, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 3, 0, "Hydroblock", 2300, 60, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 3, 1, "Hydroblock, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 3, 2, "Hydroblock, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 4, 0, "Ronaton", 2300, 60, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 4, 1, "Ronaton, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 4, 2, "Ronaton, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 5, 0, "C-Star", 2300, 60, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 5, 1, "C-Star, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 5, 2, "C-Star, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 6, 0, "Hillblock", 2300, 50, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 6, 1, "Hillblock, ingegoten met gietasfalt", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 6, 2, "Hillblock, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 7, 0, "Verkalit", 2300, 20, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),

                new TopLayerType(27, 1, 9, "Hergebruikte Basalton, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 2, 9, "Hergebruikte PIT Polygoon zuilen, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 3, 9, "Hergebruikte Hydroblock, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 4, 9, "Hergebruikte Ronaton, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 5, 9, "Hergebruikte C-Star, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 6, 9, "Hergebruikte Hillblock, ingegoten met beton", 2300, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Zuilen),
                new TopLayerType(27, 7, 9, "Hergebruikte Verkalit", 2300, 20, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Zuilen),
                
                new TopLayerType(28, 0, 0, "Natuursteen, gezet", 2500, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 0, 1, "Natuursteen, gezet, en ingegoten met gietasfalt", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 0, 2, "Natuursteen, gezet, en ingegoten met beton", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 1, 0, "Vilvoordse", 2500, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.NoorseSteen),
                new TopLayerType(28, 1, 1, "Vilvoordse, ingegoten met gietasfalt", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 1, 2, "Vilvoordse, ingegoten met beton", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 2, 0, "Lessinische", 2500, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.NoorseSteen),
                new TopLayerType(28, 2, 1, "Lessinische, ingegoten met gietasfalt", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 2, 2, "Lessinische, ingegoten met beton", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 3, 0, "Doornikse", 2600, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 3, 1, "Doornikse, ingegoten met gietasfalt", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 3, 2, "Doornikse, ingegoten met beton", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 4, 0, "Petit graniet", 2600, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 4, 1, "Petit graniet, ingegoten met gietasfalt", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 4, 2, "Petit graniet, ingegoten met beton", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 5, 0, "Graniet", 2600, 70, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 5, 1, "Graniet, ingegoten met gietasfalt", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 5, 2, "Graniet, ingegoten met beton", 2600, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.Blokken),
                new TopLayerType(28, 6, 0, "Noorse steen", 2500, 100, KarakteristiekeOpeningsGrootteType.Static, RevetmentLayoutType.NoorseSteen),
                new TopLayerType(28, 6, 1, "Noorse steen, ingegoten met gietasfalt", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.NoorseSteen),
                new TopLayerType(28, 6, 2, "Noorse steen, ingegoten met beton", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.NotApplicable, RevetmentLayoutType.NoorseSteen),
                new TopLayerType(29, 0, 0, "Koperslakblokken", 2500, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),

                //30
                new TopLayerType(30, 0, 0, "Klei onder zand", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                //31
                new TopLayerType(31, 0, 0, "Bestorting van natuursteenmassa", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                
                new TopLayerType(32, 0, 0, "Klinkers, beton of gebakken.", 1900, Double.NaN, KarakteristiekeOpeningsGrootteType.Dynamic, RevetmentLayoutType.Blokken),
                //33
                new TopLayerType(33, 0, 0, "Zand", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
                //34
                new TopLayerType(34, 0, 0, "Steenfundering, gebonden", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),

                // 56
                new TopLayerType(56, 0, 0, "Kade, keermuur, kistdam", Double.NaN, Double.NaN, KarakteristiekeOpeningsGrootteType.Undefined, RevetmentLayoutType.Geen),
            };
        }

        #endregion

        /// <summary>
        /// Overridden so display code shows the type's name instead of the class name.
        /// </summary>
        public override string ToString()
        {
            // Returns only the name, without the code; on an instance from the parameterless
            // constructor whose Name was never set, this is null.
            return Name;
        }

        #region Equality members

        /// <summary>
        /// Value equality by the three-part code, matching GetHashCode, so instances can be
        /// compared with catalogue entries and used as keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null never equals an instance.
            if (ReferenceEquals(null, obj)) return false;
            // Same reference short-circuits before any type or field check.
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance even when the numbers match.
            if (obj.GetType() != GetType()) return false;
            // After the checks above, the cast cannot fail, and the protected overload compares
            // only the three numbers.
            return Equals((TopLayerType)obj);
        }

        /// <summary>
        /// Combines only the three numbers, so instances that Equals treats as equal always share a
        /// hash, and changes to the publicly settable properties leave the hash unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplying by 397 can overflow for large numbers; unchecked makes it wrap instead
            // of throwing in a checked build.
            unchecked
            {
                // Example for (27,1,0): 27 * 397 = 10719, XOR 1 = 10718, times 397 = 4255046, XOR
                // 0 = 4255046.
                int result = primaryId;
                result = (result * 397) ^ secondaryId;
                result = (result * 397) ^ tertiaryId;
                return result;
            }
        }
        /// <summary>
        /// Creates a detached copy whose later edits through the public setters do not reach the
        /// source or the shared catalogue entry.
        /// </summary>
        public object Clone()
        {
            // Writes the backing fields directly in an object initializer, so no setter and no
            // SetAndNotify runs for the copy. The copy equals the source under Equals and has the
            // same hash code.
            return new TopLayerType { primaryId = this.primaryId, secondaryId = this.secondaryId, tertiaryId = this.tertiaryId, name = this.name, soortelijkeMassa = this.soortelijkeMassa,
                                      openingsGrootteType = this.openingsGrootteType, karakteristiekeOpeningsGrootteMm = this.karakteristiekeOpeningsGrootteMm, revetmentLayout = this.revetmentLayout};
        }

        /// <summary>
        /// Compares only the three numbers; name, mass, opening size and layout are ignored. The
        /// argument must not be null, since it is dereferenced directly. The shown caller,
        /// Equals(object), rejects null and mismatched types before calling.
        /// </summary>
        protected bool Equals(TopLayerType other)
        {
            // All three numbers must match, so for example (27,1,0) and (27,1,9) are different
            // types.
            return primaryId == other.primaryId && secondaryId == other.secondaryId && tertiaryId == other.tertiaryId;
        }

        #endregion
    }
}
