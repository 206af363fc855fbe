using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A dike (dike ring) with its locations, surface lines, 1D soil profiles and soils.
    /// </summary>
    public class Dike : IDisposable
    {
        private string name;
        private string description;

        public Dike()
        {
            Name = "Dike";
            Description = "";
        }

        public string Name { get => name; set { DataEventPublisher.BeforeChange(this, nameof(Name)); name = value; DataEventPublisher.AfterChange(this, nameof(Name)); } }
        public string Description { get => description; set { DataEventPublisher.BeforeChange(this, nameof(Description)); description = value; DataEventPublisher.AfterChange(this, nameof(Description)); } }

        public List<Location> Locations { get; } = new List<Location>();
        public List<SurfaceLine2> SurfaceLines2 { get; } = new List<SurfaceLine2>();
        public List<SoilProfile1D> SoilProfiles { get; } = new List<SoilProfile1D>();
        public List<NonWaterRetainingObject> NonWaterRetainingObjects { get; } = new List<NonWaterRetainingObject>();

        /// <summary>
        /// The soils of the dike, as shown in the materials table.
        /// </summary>
        public List<DamSoil> DamSoils { get; } = new List<DamSoil>();
        public List<GaugePLLine> GaugePLLines { get; } = new List<GaugePLLine>();
        public List<Gauge> Gauges { get; } = new List<Gauge>();

        /// <summary>
        /// The background shapes of the dike's map (from the data set's background files).
        /// </summary>
        public List<BackgroundRepositoryFeature> BackgroundRepositoryFeatures { get; } = new List<BackgroundRepositoryFeature>();

        /// <summary>
        /// The folder (relative to the project) of the 2D soil geometry files.
        /// </summary>
        public string MapForSoilGeometries2D { get; set; }

        /// <summary>
        /// A soil list of the dike's soils, for the locations' material look-ups.
        /// </summary>
        public SoilList SoilList
        {
            get
            {
                var list = new SoilList();
                foreach (var soil in DamSoils)
                {
                    list.Add(soil);
                }
                return list;
            }
        }

        /// <summary>
        /// Gives the location the dike's soils, soil geometry folder and gauges.
        /// </summary>
        public void UpdateLocation(Location location)
        {
            location.SoilList = SoilList;
            location.MapForSoilGeometries2D = MapForSoilGeometries2D;
            location.GaugePLLines = GaugePLLines;
            location.Gauges = Gauges;
        }

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            foreach (var location in Locations)
            {
                location.Dispose();
            }
            foreach (var surfaceLine in SurfaceLines2)
            {
                surfaceLine.Dispose();
            }
        }
    }
}
