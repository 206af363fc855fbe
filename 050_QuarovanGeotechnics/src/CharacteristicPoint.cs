using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Geotechnics.Mechanisms;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="CharacteristicPoint"/> defines a special point of interest at a surface line trajectory.
    /// </summary>
    public class CharacteristicPoint : GeometryPoint, IDomain
    {
        /// <summary>
        /// Expressions are built once per type so that each setter call does not rebuild a lambda
        /// tree to name the changed property.
        /// </summary>
        private static readonly Expression<Func<CharacteristicPoint, object>> expressionPointSet = cp => cp.PointSet;
        private static readonly Expression<Func<CharacteristicPoint, object>> expressionCharacteristicPointType = cp => cp.CharacteristicPointType;
        private static readonly string geometryPointPropertyName =
            StaticReflection.GetMemberName<CharacteristicPoint>(cp => cp.GeometryPoint);

        /// <summary>
        /// A new point counts as lying on the surface line until told otherwise.
        /// </summary>
        private bool isPointOnSurfaceLine = true;
        private CharacteristicPointType characteristicPointType;
        private GeometryPoint geometryPoint;
        private CharacteristicPointSet pointSet;
        
        /// <summary>
        /// Creates a new instance of <see cref="CharacteristicPoint"/>.
        /// </summary>
        public CharacteristicPoint() {}

        /// <summary>
        /// Creates a new instance of <see cref="CharacteristicPoint"/>.
        /// </summary>
        /// <param name="set">PointSet where point is located in</param>
        /// <param name="point">Location of point</param>
        public CharacteristicPoint(CharacteristicPointSet set, GeometryPoint point) : this()
        {
            pointSet = set;
            // Goes through SetGeometryPoint and not the field, so that the change subscription is
            // wired from the start; this constructor raises no change notification.
            SetGeometryPoint(point);
        }

        /// <summary>
        /// Gets or sets the point type.
        /// </summary>
        [LabelAttribute("Characteristic point")]
        [PropertyOrderAttribute(0, 1)]
        public CharacteristicPointType CharacteristicPointType
        {
            get
            {
                return characteristicPointType;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out characteristicPointType, value, expressionCharacteristicPointType, true, true);
            }
        }

        /// <summary>
        /// Gets or sets the parent surfaceline.
        /// </summary>
        /// <remarks>Only exists for backwards compatibility; Do not use this property.</remarks>
        [System.Obsolete("Only exists for backwards compatibility; Do not use this property.")]
        [Browsable(false)]
        public virtual BaseSurfaceLine SurfaceLine { get; set; }

        
        /// <summary>
        /// Gets or sets the geometry point.
        /// </summary>
        [Browsable(false)]
        public GeometryPoint GeometryPoint
        {
            get
            {
                return geometryPoint;
            }
            set
            {
                // BeforeChange and AfterChange wrap the swap so listeners see a single change of
                // GeometryPoint, not the X, Y and Z changes it implies.
                DataEventPublisher.BeforeChange(this, geometryPointPropertyName);
                SetGeometryPoint(value);
                DataEventPublisher.AfterChange(this, geometryPointPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CharacteristicPoint"/> is on a surfaceline.
        /// </summary>
        [LabelAttribute("Is point on surfaceline")]
        [Browsable(false)]
        [Description("Is point on surfaceline")]
        public bool IsPointOnSurfaceLine
        {
            get
            {
                return isPointOnSurfaceLine;
            }
            set
            {
                isPointOnSurfaceLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the point set.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public CharacteristicPointSet PointSet
        {
            get
            {
                return pointSet;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out pointSet, value, expressionPointSet, true, true);
            }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [Browsable(false)]
        [ImpactAttribute(Impact.None)]
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the x-coordinate.
        /// </summary>
        [Format("F3")]
        [XmlIgnore]
        [TranslationAttribute("L")]
        [Clearable]
        public override double X
        {
            get
            {
                // Throws NullReferenceException when no geometry point is set, while the setter
                // silently ignores the value in that state.
                return GeometryPoint.X;
            }
            set
            {
                // The coordinate lives in the wrapped geometry point; the override stores nothing
                // of its own, and a null point makes the assignment a no-op.
                if(GeometryPoint != null) GeometryPoint.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate.
        /// </summary>
        [Format("F3")]
        [XmlIgnore]
        [Clearable]
        public override double Y
        {
            get
            {
                return GeometryPoint.Y;
            }
            set
            {
                if(GeometryPoint != null) GeometryPoint.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the z-coordinate.
        /// </summary>
        [Format("F3")]
        [XmlIgnore]
        [Clearable]
        public override double Z
        {
            get
            {
                return GeometryPoint.Z;
            }
            set
            {
                if(GeometryPoint != null) GeometryPoint.Z = value;
            }
        }
        
        /// <summary>
        /// Gets the color for a given  <see cref="CharacteristicPointType"/>.
        /// </summary>
        /// <param name="characteristicPointType">The <see cref="CharacteristicPointType"/> for which to retrieve the
        /// <see cref="Color"/>.</param>
        /// <returns>The <see cref="Color"/> belonging to the <see cref="CharacteristicPointType"/>.</returns>
        public static Color GetColor(CharacteristicPointType characteristicPointType)
        {
            // Looks up the enum member by name, so the value must be a single named member; a
            // flags combination or an undefined number has no field and fails in
            // Attribute.IsDefined.
            FieldInfo characteristicType = typeof (CharacteristicPointType).GetField(characteristicPointType.ToString());
            if(Attribute.IsDefined(characteristicType,typeof(ColorAttribute)))
            {
                var colorAttribute = (ColorAttribute)Attribute.GetCustomAttribute(characteristicType, typeof(ColorAttribute));
                return Color.FromKnownColor(colorAttribute.Color);
            }
            // Point types without a ColorAttribute fall back to dark gray.
            return Color.DarkGray;
        }

        public override bool IsEnabled(string property)
        {   
            // The point type is never editable once the point exists.
            if (Equals(property, StaticReflection.GetMemberName<CharacteristicPoint>(this, cp => cp.CharacteristicPointType)))
            {
                return false;
            }

            // Z is editable only if the point set requires the geometry to contain the point; with
            // no point set the base rule applies.
            if (Equals(property, StaticReflection.GetMemberName<CharacteristicPoint>(this, cp => cp.Z) ) 
                && pointSet != null && !(pointSet.GeometryMustContainPoint))
            {
                return false;
            }

            return base.IsEnabled(property);
        }

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), CharacteristicPointType.ToString());
        }

        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                // Offers only the point types whose mechanism is visible; any other property has
                // no fixed domain and yields null.
                case "CharacteristicPointType":
                    return Enum.GetValues(typeof(CharacteristicPointType))
                               .Cast<CharacteristicPointType>()
                               .Where(pointType => MechanismSupport.IsMechanismVisible(pointType))
                               .ToList();
            }

            return null;
        }

        #region Private Methods

        private void SetGeometryPoint(GeometryPoint point)
        {
            // Unsubscribes from the old point first, so a replaced point no longer forwards its
            // changes to this one and is not kept alive by the handler.
            if (geometryPoint != null)
            {
                geometryPoint.AfterChange -= DataEventPublisher_OnAfterChange;
            }

            geometryPoint = point;

            if (geometryPoint != null)
            {
                geometryPoint.AfterChange += DataEventPublisher_OnAfterChange;
            }
        }

        /// <summary>
        /// Re-raises a geometry point change as a change of this point with the same property
        /// names; events from a point that has since been replaced are ignored.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender == geometryPoint)
            {
                DataEventPublisher.AfterChange(this, e.Properties);
            }
        }

        #endregion
    }
}
