/*
 * Wraps a GeometryPoint so a point on a surface line can carry a CharacteristicPointType and a
 * reference to its owning CharacteristicPointSet. Coordinates are not stored here: X, Y and Z read
 * and write through to the wrapped point. Changes raised by that point are republished with this
 * object as sender, which is how the owning set learns that a characteristic point moved. The type
 * and set references are assigned with before/after notifications, and SetGeometryPoint moves the
 * event subscription whenever the wrapped point is swapped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// Class that implements a surface line characteristic point.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPoint")]
    public class CharacteristicPoint : GeometryPoint, IDomain
    {
        /// <summary>
        /// Property selectors built once and passed to SetAndNotify2 by the PointSet and
        /// CharacteristicPointType setters; the GeometryPoint name is resolved once for the manual
        /// BeforeChange/AfterChange calls.
        /// </summary>
        private static readonly Expression<Func<CharacteristicPoint, object>> expressionPointSet = cp => cp.PointSet;
        private static readonly Expression<Func<CharacteristicPoint, object>> expressionCharacteristicPointType = cp => cp.CharacteristicPointType;
        private static readonly string geometryPointPropertyName = StaticReflection.GetMemberName<CharacteristicPoint>(cp => cp.GeometryPoint);

        private CharacteristicPointType characteristicPointType;
        private GeometryPoint geometryPoint;
        private CharacteristicPointSet pointSet;

        [Browsable(false)]
        [Label("Is point on surfaceline")]
        [Description("Is point on surfaceline")]
        public bool IsPointOnSurfaceLine { get; set; } = true;

        public CharacteristicPoint() { }

        /// <summary>
        /// Assigns the set straight to the field and attaches the point through SetGeometryPoint,
        /// so unlike the property setters this raises no change events.
        /// </summary>
        public CharacteristicPoint(CharacteristicPointSet set, GeometryPoint point) : this()
        {
            pointSet = set;
            SetGeometryPoint(point);
        }

        [Browsable(false)]
        [Impact(Impact.None)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Translation("L")]
        [XmlIgnore]
        [Clearable]
        [Format("F3")]
        public override double X
        {
            // Getters read the wrapped point directly, while the setters drop the value when no
            // point is attached; Y and Z follow the same pattern.
            get { return GeometryPoint.X; }
            set
            {
                if (GeometryPoint != null)
                {
                    GeometryPoint.X = value;
                }
            }
        }

        [XmlIgnore]
        [Clearable]
        [Format("F3")]
        public override double Y
        {
            get { return GeometryPoint.Y; }
            set
            {
                if (GeometryPoint != null)
                {
                    GeometryPoint.Y = value;
                }
            }
        }

        [XmlIgnore]
        [Clearable]
        [Format("F3")]
        public override double Z
        {
            get { return GeometryPoint.Z; }
            set
            {
                if (GeometryPoint != null)
                {
                    GeometryPoint.Z = value;
                }
            }
        }

        [Label("Characteristic point")]
        [PropertyOrder(0,1)]
        public CharacteristicPointType CharacteristicPointType
        {
            get
            {
                return characteristicPointType;
            }
            set
            {
                // CharacteristicPointSet relies on the before and after notifications published
                // here to capture the old type and re-key its type cache.
                DataEventPublisherHelper.SetAndNotify2(this, out characteristicPointType, value, expressionCharacteristicPointType, true, true);
            }
        }

        [Browsable(false)]
        [Obsolete("Only exists for backwards compatibility; Do not use this property.")]
        public virtual BaseSurfaceLine SurfaceLine { get; set; }

        #region Access to geometry point

        [Browsable(false)]
        public GeometryPoint GeometryPoint
        {
            get
            {
                return geometryPoint;
            }
            set
            {
                // The before/after pair brackets the swap so listeners see one GeometryPoint
                // change; the owning set uses the after event to register this point's type
                // against the new geometry point.
                DataEventPublisher.BeforeChange(this, geometryPointPropertyName);
                SetGeometryPoint(value);
                DataEventPublisher.AfterChange(this, geometryPointPropertyName);
            }
        }

        #endregion

        [XmlIgnore]
        [Browsable(false)]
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
        /// Gets the color corresponding to the provided <paramref name="characteristicPointType"/> from the field's <see cref="ColorAttribute"/>.
        /// </summary>
        public static Color GetColor(CharacteristicPointType characteristicPointType)
        {
            // Reads the ColorAttribute on the enum field named by the value and converts its known
            // color; values without the attribute fall back to DarkGray.
            FieldInfo fieldInfo = typeof(CharacteristicPointType).GetField(characteristicPointType.ToString());
            return Attribute.IsDefined(fieldInfo, typeof(ColorAttribute))
                ? Color.FromKnownColor(((ColorAttribute) Attribute.GetCustomAttribute(fieldInfo, typeof(ColorAttribute))).Color)
                : Color.DarkGray;
        }

        public override bool IsEnabled(string property)
        {
            // The type is never editable through this check; Z is also disabled inside a set whose
            // points need not lie on the geometry, because that set derives Z from the geometry at
            // X.
            if(Equals(property, StaticReflection.GetMemberName<CharacteristicPoint>(this, cp => cp.CharacteristicPointType)))
            {
                return false;
            }

            if (Equals(property, StaticReflection.GetMemberName<CharacteristicPoint>(this, cp => cp.Z)) &&
                pointSet != null && !pointSet.GeometryMustContainPoint)
            {
                return false;
            }

            return base.IsEnabled(property);
        }

        public override string ToString()
        {
            // Shows the localized name of the type, looked up by this class and the enum value
            // name, not the coordinates.
            return LocalizationManager.GetTranslatedText(GetType(), CharacteristicPointType.ToString());
        }

        public ICollection GetDomain(string property)
        {
            // Only CharacteristicPointType has a domain, made of the enum values
            // MechanismSupport.IsMechanismVisible accepts; any other property yields null.
            return property == "CharacteristicPointType"
                ? Enum.GetValues(typeof(CharacteristicPointType)).Cast<CharacteristicPointType>()
                    .Where(pointType => MechanismSupport.IsMechanismVisible(pointType)).ToList()
                : null;
        }

        private void SetGeometryPoint(GeometryPoint point)
        {
            // Unsubscribing first stops the previous point from forwarding its changes here; a
            // null point leaves no subscription.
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

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Events from any point other than the current one are ignored; matching ones are
            // republished with this object as sender and the same properties, so edits made
            // directly on the geometry point reach listeners of characteristic points.
            if (sender == geometryPoint)
            {
                DataEventPublisher.AfterChange(this, e.Properties);
            }
        }
    }
}
