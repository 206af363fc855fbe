namespace Quarovan.Geotechnics
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Quarovan.Geometry;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Geotechnics.Soils;

    /// <summary>
    /// SoilLayer2D is a soil layer in a 2-dimensional soil profile.
    /// This class is only a wrapper class. It leaves the actual geometrical operations to
    /// <see cref="GeometrySurface"/> class.
    /// </summary>
    [Serializable]
    public class SoilLayer2D: SoilLayer
    {
        // Fields -------------------------------------------------------------
        private GeometrySurface geometrySurface;
        private SoilProfile2D soilProfile;
        // Properties ---------------------------------------------------------

        [XmlIgnore]
        [Browsable(false)]
        public GeometryObject GeometricObject
        {
            get
            {
                return geometrySurface;
            }
            set
            {
                // Events are raised only on an actual change; setting the same instance again
                // publishes nothing.
                if (geometrySurface != value)
                {
                    // BeforeChange and AfterChange bracket the assignment so listeners see the old
                    // value first and then the new one.
                    DataEventPublisher.BeforeChange(this, "GeometricObject");
                    // A value that is not a GeometrySurface is stored as null, so afterwards this
                    // property and GeometrySurface both return null.
                    geometrySurface = value as GeometrySurface;
                    DataEventPublisher.AfterChange(this, "GeometricObject");
                }
            }
        }
        /// <summary>
        /// This method gets or sets the GeometrySurface of the field.
        /// </summary>
        /// <value><placeholder>The GeometrySurface of the field.</placeholder></value>
        [Browsable(true)]
        [DisplayName("Geometry Surface")]
        public GeometrySurface GeometrySurface
        {
            get { return geometrySurface; }
            set
            {
                if (geometrySurface != value)
                {
                    DataEventPublisher.BeforeChange(this, "GeometrySurface");
                    geometrySurface = value;
                    DataEventPublisher.AfterChange(this, "GeometrySurface");
                }
            }
        }
        /// <summary>
        /// This property always returns null.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<GeometryObject> GeometricObjects
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Points description of the soil layer in a string representation.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Label("Points")]
        public string PointsDescription
        {
            get
            {
                // With no surface or no outer loop the description is an empty string rather than
                // null.
                string pointsDescription = "";
                if (geometrySurface != null)
                {
                    if (geometrySurface.OuterLoop != null)
                    {
                        // The outer loop is cast to GeometryPointString; an outer loop of another
                        // type would throw here.
                        pointsDescription = ((Geometry.GeometryPointString)GeometrySurface.OuterLoop).PointsDescription;
                    }
                }
                return pointsDescription;
            }
        }

        /// <summary>
        /// Gets or sets the soil profile.
        /// </summary>
        /// <value>The soil profile.</value>
        [XmlIgnore]
        [Browsable(false)]
        public SoilProfile2D SoilProfile
        {
            get
            {
                return soilProfile;
            }
            set
            {
                soilProfile = value;
            }
        }

        /// <summary>
        /// The name always comes from the assigned soil, so the setter ignores any value; with no
        /// soil the fixed text "No soil assigned" is shown.
        /// </summary>
        [ReadOnly(true)]
        [Label("Name")]
        [PropertyOrder(0)]
        [Impact(Impact.Computation)]
        public override string Name
        {
            get
            {
                if (this.Soil == null)
                {
                    return "No soil assigned";
                }
                return this.Soil.Name;
            }
            set
            {

            }
        }

        // Methods ------------------------------------------------------------
        /// <summary>
        /// This method is used to get the geometry bounds of the soil layer.
        /// </summary>
        /// <returns>The geometry bounds of the soil layer.</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // Without a surface the bounds fall back to the base layer's bounds.
            if (GeometrySurface != null)
            {
                return GeometrySurface.GetGeometryBounds();
            }
            return base.GetGeometryBounds();
        }
        /// <summary>
        /// This method gets the geometry object.
        /// </summary>
        /// <returns>The geometry object.</returns>
        public override GeometryObject GetGeometryObject()
        {
            return GeometricObject;
        }
        /// <summary>
        /// This method gets the values contained by list of the object properties
        /// </summary>
        /// <param name="property">the property to be selected</param>
        /// <returns>
        /// A list containing all valid values for the property of this object
        /// </returns>
        public override ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "Soil":
                    Soil soil = null;
                    // Both surface-profile kinds expose DikeEmbankmentMaterial separately, so each
                    // is checked; other profiles supply no embankment soil.
                    if (this.SoilProfile is SoilSurfaceProfile)
                    {
                        soil = ((SoilSurfaceProfile)SoilProfile).DikeEmbankmentMaterial;
                    }
                    else if (this.SoilProfile is SoilSurfaceProfile2D)
                    {
                        soil = ((SoilSurfaceProfile2D)SoilProfile).DikeEmbankmentMaterial;
                    }
                    var soils = base.GetDomain(property);
                    if (soil != null)
                    {
                        // The base list is copied into a new ArrayList so the collection returned
                        // by the base is left unchanged.
                        var extendedSoils = new ArrayList(soils);
                        // If the embankment soil is already in the base list it now appears twice,
                        // once at index 0.
                        extendedSoils.Insert(0, soil); // in case of dike use first the dike soil, keep orginal list order for the other soils
                        return extendedSoils;
                    }
                    return soils;
                default:
                    return base.GetDomain(property);
            }
        }
    }
}
