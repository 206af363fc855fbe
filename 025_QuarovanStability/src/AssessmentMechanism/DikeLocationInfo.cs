using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.DeltaModel;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.AssessmentMechanism
{
    /// <summary>
    /// The input of one assessment mechanism at a dike location: the dike location, its surface
    /// line and the schematized line, the soil profile (1D or 2D) under that line as a surface
    /// profile, the dike embankment material and the scenarios.
    /// </summary>
    public abstract class DikeLocationInfo : IVisibleEnabled, IDomain, IDisposable
    {
        protected Soil defaultDikeEmbankmentMaterial;
        protected SoilSurfaceProfile soilSurfaceProfile = new SoilSurfaceProfile();
        protected SoilSurfaceProfile2D soilSurfaceProfile2D = new SoilSurfaceProfile2D();

        private DikeLocation dikeLocation;
        private LocalizedGeometryPointString surfaceLine = new LocalizedGeometryPointString();
        private SurfaceLine2 schematizedSurfaceLine = new SurfaceLine2();
        private SoilProfile1D soilProfile;
        private SoilProfile2D soilProfile2D;

        public bool IsCombinedModel { get; set; }

        /// <summary>
        /// The failure probability the assessment allows at this location.
        /// </summary>
        public double AllowedFailureProbability { get; set; }

        public virtual DikeLocation DikeLocation
        {
            get { return dikeLocation; }
            set { this.SetAndNotify(out dikeLocation, value, d => d.DikeLocation); }
        }

        public LocalizedGeometryPointString SurfaceLine
        {
            get { return surfaceLine; }
            set { this.SetAndNotify(out surfaceLine, value, d => d.SurfaceLine); }
        }

        /// <summary>
        /// The line the surface profiles are cut off by.
        /// </summary>
        public virtual SurfaceLine2 SchematizedSurfaceLine
        {
            get { return schematizedSurfaceLine; }
            set
            {
                this.SetAndNotify(out schematizedSurfaceLine, value, d => d.SchematizedSurfaceLine);
                if (soilSurfaceProfile != null)
                {
                    soilSurfaceProfile.SurfaceLine2 = value;
                }
                if (soilSurfaceProfile2D != null)
                {
                    soilSurfaceProfile2D.SurfaceLine = value?.Geometry;
                }
            }
        }

        /// <summary>
        /// Fills what lies between the top of the profile and the surface line.
        /// </summary>
        public virtual Soil DefaultDikeEmbankmentMaterial
        {
            get { return defaultDikeEmbankmentMaterial; }
            set { this.SetAndNotify(out defaultDikeEmbankmentMaterial, value, d => d.DefaultDikeEmbankmentMaterial); }
        }

        /// <summary>
        /// Setting it makes a new surface profile of it under the schematized surface line.
        /// </summary>
        public virtual SoilProfile1D SoilProfile
        {
            get { return soilProfile; }
            set
            {
                this.SetAndNotify(out soilProfile, value, d => d.SoilProfile);
                SoilSurfaceProfile = new SoilSurfaceProfile
                {
                    SoilProfile = value,
                    SurfaceLine2 = SchematizedSurfaceLine,
                    DikeEmbankmentMaterial = DefaultDikeEmbankmentMaterial
                };
            }
        }

        public virtual SoilSurfaceProfile SoilSurfaceProfile
        {
            get { return soilSurfaceProfile; }
            protected set { this.SetAndNotify(out soilSurfaceProfile, value, d => d.SoilSurfaceProfile); }
        }

        /// <summary>
        /// Setting it makes a new surface profile of it under the schematized surface line.
        /// </summary>
        public virtual SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set
            {
                this.SetAndNotify(out soilProfile2D, value, d => d.SoilProfile2D);
                SoilSurfaceProfile2D = new SoilSurfaceProfile2D
                {
                    SoilProfile2D = value,
                    SurfaceLine = SchematizedSurfaceLine?.Geometry,
                    DikeEmbankmentMaterial = DefaultDikeEmbankmentMaterial
                };
            }
        }

        public virtual SoilSurfaceProfile2D SoilSurfaceProfile2D
        {
            get { return soilSurfaceProfile2D; }
            protected set { this.SetAndNotify(out soilSurfaceProfile2D, value, d => d.SoilSurfaceProfile2D); }
        }

        public abstract IList<AssessmentScenario> Scenarios { get; }

        public abstract AssessmentScenario CurrentScenario { get; set; }

        /// <summary>
        /// Takes the schematized surface line of the dike location again.
        /// </summary>
        public virtual void RevertSurfaceLine()
        {
            if (DikeLocation != null)
            {
                SchematizedSurfaceLine = DikeLocation.SchematizedSurfaceLine;
            }
        }

        public virtual void InitializeForCalculation()
        {
        }

        public virtual void FinalizeFromCalculation()
        {
        }

        public abstract void InitializeScenarios();

        public virtual List<Stochast> GetStochasts()
        {
            return new List<Stochast>();
        }

        public virtual bool IsVisible(string property)
        {
            return true;
        }

        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        public virtual ICollection GetDomain(string property)
        {
            return null;
        }

        public virtual void Dispose()
        {
            soilSurfaceProfile?.Dispose();
            soilSurfaceProfile2D?.Dispose();
        }
    }
}
