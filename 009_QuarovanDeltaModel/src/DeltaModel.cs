using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Language;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The deltaModel
    /// </summary>
    public class DeltaModel : IDomain, IVisibleEnabled
    {
        public DeltaModel()
        {
            // Every list made by RegisterList is stored in ListDictionary under its element type.
            // GetListForType and ClearAllLists work only on lists registered this way.
            Regions = RegisterList<Region>();
            AsphaltRegions = RegisterList<AsphaltRegion>();
            BlockRevetmentRegions = RegisterList<BlockRevetmentRegion>();
            DikeLines = RegisterList<DikeLine>();
            CharacteristicLines = RegisterList<CharacteristicLine>();
            CharacteristicPoints = RegisterList<CharacteristicPoint>();
            SoilProfiles1D = RegisterList<SoilProfile1D>();
            SoilProfiles2D = RegisterList<SoilProfile2D>();
            SoilSegments = RegisterList<SoilSegment>();
            CPTs = RegisterList<ConePenetrationTestData>();
            CPTLookup1Ds = RegisterList<ConePenetrationTestLookup1D>();
            CPTLookup2Ds = RegisterList<ConePenetrationTestLookup2D>();
            Borings = RegisterList<Boring>();
            BoringLookup1Ds = RegisterList<BoringLookup1D>();
            BoringLookup2Ds = RegisterList<BoringLookup2D>();
            AsphaltZones = RegisterList<AsphaltZone>();
            RoughnessZones = RegisterList<RoughnessZone>();
            Structures = RegisterList<Structure>();
            BreakWaters = RegisterList<BreakWater>();
            PiezometricHeads = RegisterList<PiezometricHeads>();
            WaveZones = RegisterList<WaveZone>();
            SurfaceLines = RegisterList<LocalizedGeometryPointString>();
            SchematizedSurfaceLines = RegisterList<SurfaceLine2>();

            // Only the inner Soils list is registered. If the Soils property is later set to a new
            // SoilList, its list is not in the dictionary, and clearing or looking up Soil will
            // reach the old list.
            Soils = new SoilList { Soils = RegisterList<Soil>() };
            HydraulicBoundaries = RegisterList<HydraulicBoundary>();
            BlockRevetmentCrossSections = RegisterList<BlockRevetmentCrossSection>();

            //Support for old geometries.
            this.ListDictionary[typeof(TimeGeometryPointString)] = SurfaceLines;
        }

        /// <summary>
        /// For each DeltaModel Type a list is defined with all the corresponding schematization instances
        /// </summary>
        private readonly IDictionary<Type, IList> ListDictionary =
            new Dictionary<Type, IList>();

        /// <summary>
        /// The modelarea(s)
        /// </summary>
        public List<Region> Regions { get; private set; }

        /// <summary>
        /// Dictates which stability treatments are set for the asphalt revetments, per revetment area
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.GrassCover)]
        public List<AsphaltRegion> AsphaltRegions { get; private set; }

        /// <summary>
        /// Dictates which stability treatments are set for the block revetments, per revetment area
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.BlockRevetment)]
        public List<BlockRevetmentRegion> BlockRevetmentRegions { get; private set; }

        public List<DikeLine> DikeLines { get; private set; }

        /// <summary>
        /// The list of all the characteristic lines
        /// </summary>
        public List<CharacteristicLine> CharacteristicLines { get; private set; }

        /// <summary>
        /// The list of all the characteristic points
        /// </summary>
        public List<CharacteristicPoint> CharacteristicPoints { get; private set; }

        /// <summary>
        /// List with the 1D soil profiles
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.Piping, Mechanism.Microstability, Mechanism.StabilityPlLine)]
        public List<SoilProfile1D> SoilProfiles1D { get; private set; }

        /// <summary>
        /// List with the 2D soil profiles
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.Piping, Mechanism.Microstability)]
        public List<SoilProfile2D> SoilProfiles2D { get; private set; }

        /// <summary>
        /// List with the soil segments
        /// </summary>
        public List<SoilSegment> SoilSegments { get; private set; }

        /// <summary>
        /// List with the CPT's
        /// </summary>
        public List<ConePenetrationTestData> CPTs { get; private set; }

        public List<ConePenetrationTestLookup1D> CPTLookup1Ds { get; private set; }

        public List<ConePenetrationTestLookup2D> CPTLookup2Ds { get; private set; }

        public List<Boring> Borings { get; private set; }

        public List<BoringLookup1D> BoringLookup1Ds { get; private set; }
        public List<BoringLookup2D> BoringLookup2Ds { get; private set; }

        /// <summary>
        /// List with the roughness zones
        /// </summary>
        [XmlOldNameAttribute("Revetments")]
        [Mechanism(Mechanism.UpliftVan)]
        public List<RoughnessZone> RoughnessZones { get; private set; }

        /// <summary>
        /// List with the asphalt zones
        /// </summary>
        [Mechanism(Mechanism.UpliftVan)]
        public List<AsphaltZone> AsphaltZones { get; private set; }

        /// <summary>
        /// List with the structures
        /// </summary>
        [Mechanism(Mechanism.UpliftVan)]
        [ReadOnly(true)]
        public List<Structure> Structures { get; private set; }

        /// <summary>
        /// List with the breakwaters
        /// </summary>
        [Mechanism(Mechanism.WaveImpactAsphaltCover)]
        public List<BreakWater> BreakWaters { get; private set; }

        /// <summary>
        /// List with the piezometric heads
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.Piping, Mechanism.Microstability)]
        public List<PiezometricHeads> PiezometricHeads { get; private set; }

        /// <summary>
        /// List with the wave zones
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.WaveImpactAsphaltCover, Mechanism.BlockRevetment)]
        public List<WaveZone> WaveZones { get; private set; }

        /// <summary>
        /// List with the surface lines
        /// </summary>
        public List<LocalizedGeometryPointString> SurfaceLines { get; private set; }

        /// <summary>
        /// List with the schematized surface lines
        /// </summary>
        public List<SurfaceLine2> SchematizedSurfaceLines { get; private set; }

        /// <summary>
        /// The soil list
        /// </summary>
        [LabelAttribute("SoilTypes")]
        [Mechanism(Mechanism.UpliftVan, Mechanism.Piping, Mechanism.Microstability)]
        public SoilList Soils { get; set; }
        
        [Mechanism(Mechanism.AssessmentLevel, Mechanism.WaveImpactAsphaltCover, 
            Mechanism.BlockRevetment, Mechanism.GrassCover, Mechanism.HorizontalBalance)]
        [Browsable(false)]
        [ReadOnly(true)]
        public List<HydraulicBoundary> HydraulicBoundaries { get; private set; }

        [Mechanism(Mechanism.UpliftVan)]
        [Browsable(false)]
        [ReadOnly(true)]
        public List<BlockRevetmentCrossSection> BlockRevetmentCrossSections { get; private set; }

        /// <summary>
        /// The default embankment soil type used in assessment of the dike 
        /// </summary>
        [Mechanism(Mechanism.UpliftVan, Mechanism.Piping, Mechanism.Microstability)]
        public Soil DefaultDikeEmbankmentMaterial { get; set; }

        /// <summary>
        /// Determine the actual list to which Id generation should be applied for a certain type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IList GetListForType(Type type)
        {
            IList list;
            // If the type was never registered, TryGetValue leaves the list null. The lookup
            // matches the exact type only, so a base type or a subtype is not found.
            ListDictionary.TryGetValue(type, out list);
            if (list == null)
                throw new ArgumentException("no list available for type " + type);
            return list;
        }

        /// <summary>
        /// Updates the lists with any stochast variables they may contain
        /// </summary>
        public void UpdateListsWithStochasts()
        {
            // Only these five lists are announced as modified. Lists left out of this array get no
            // event from this method.
            IList[] datalists = { Soils.Soils, PiezometricHeads, Structures, BreakWaters, RoughnessZones };
            foreach (IList ilist in datalists)
            {
                DataEventPublisher.DataListModified(ilist);
            }
        }

        /// <summary>
        /// Removes all data from the model
        /// </summary>
        public virtual void ClearAllLists()
        {
            // Clears the registered lists in place. The property references stay the same, so
            // anyone holding a list sees it empty.
            foreach (var list in ListDictionary.Values)
            {
                list.Clear();
                DataEventPublisher.DataListModified(list);
            }
        }

        /// <summary>
        /// Returns a valid collecton of options for a certain property name
        /// </summary>
        /// <param name="property"></param>
        public ICollection GetDomain(string property)
        {
            // Property names that are not listed here return null. Callers must handle that case.
            switch (property)
            {
                case "Region":
                    return Regions;
                case "Soil":
                    // This returns the SoilList's current inner list, which can differ from the
                    // registered one if Soils has been replaced.
                    return Soils.Soils;
                case "SoilProfile":
                    return SoilProfiles1D;
                case "SurfaceLine":
                    return SurfaceLines;
                case "PiezometricHead":
                case "PiezometricHead3":
                case "PiezometricHead4":
                    return PiezometricHeads;
                case "BreakWater":
                case "BreakWaters":
                    return BreakWaters;
                case "Structure":
                case "Structures":
                    return Structures;
                case "RevetmentZone":
                case "RevetmentZones":
                    return RoughnessZones;

                case "HydraulicBoundaries":
                    return HydraulicBoundaries;
            }
            return null;
        }

        /// <summary>
        /// Determines whether or not a specific properties is Enabled
        /// </summary>
        /// <param name="propertyName">The propertyname</param>
        /// <returns>boolean value whether or not the property is enabled</returns>
        public bool IsEnabled(string propertyName)
        {
            return true; // no disabled properties
        }

        /// <summary>
        /// Determines whether or not a specific propertie is visible
        /// </summary>
        /// <param name="property">The propertyname</param>
        /// <returns>boolean value whether or not the property is visisble</returns>
        public bool IsVisible(string property)
        {
            return MechanismSupport.IsMechanismVisible(typeof(DeltaModel), property);
        }
        
        [Validate]
        public ValidationResult[] ValidateDeltaModel()
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // A model must have at least one hydraulic boundary. With none, one error is reported;
            // otherwise the result is an empty array.
            if (HydraulicBoundaries.Count == 0)
            {
                results.Add(BuildErrorValidationResultForThis("NoHydraulicBoundariesMessage"));
            }
            return results.ToArray();
        }

        private ValidationResult BuildErrorValidationResultForThis(string message)
        {
            // The message key is translated before use, and the model itself is attached as the
            // subject of the result.
            return new ValidationResult(ValidationResultType.Error, TranslateHelper.Translate(this, message), this);
        }

        private List<T> RegisterList<T>()
        {
            var list = new List<T>();
            // A second registration for the same type replaces the dictionary entry. After that,
            // the earlier list is no longer reached by lookups or clearing.
            ListDictionary[typeof(T)] = list;
            return list;
        }

    }
}
