/*
 * Lets a waternet line pick its head line from its owning Waternet's selectable head lines, and
 * locks its points and head line for editing while that Waternet is generated. The Waternet
 * back-reference is not serialized, and every domain and enabled check reads it, so it must be
 * assigned before those are called. The head line is written as an AssociatedHeadLine XML element.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Category("Object Data")]
    public class WaternetLine : GeometryPointString, IVisibleEnabled, IDomain, IVisibleEnabledProvider
    {
        private GeometryPointString headLine;

        public WaternetLine()
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public Waternet Waternet { get; set; }

        [XmlElement("AssociatedHeadLine")]
        public GeometryPointString HeadLine
        {
            get
            {
                return headLine;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HeadLine");
                headLine = value;
                DataEventPublisher.AfterChange(this, "HeadLine");
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryObject> GeometricObjects
        {
            get
            {
                return null;
            }
        }

        public ICollection GetDomain(string property)
        {
            if (property == "HeadLine")
            {
                // Only HeadLine has a pick list; any other property gets null.
                return this.Waternet.SelectableHeadlines;
            }
            return null;
        }

        public bool IsEnabled(object source, string property)
        {
            GeometryPoint point = source as GeometryPoint;
            // Sources other than geometry points, including null, stay enabled.
            if (point == null)
            {
                return true;
            }
            // A point's coordinates are locked once the Waternet is generated; its other
            // properties stay enabled.
            if ((property == "X" || property == "Y" || property == "Z") && this.Waternet.IsGenerated)
            {
                return false;
            }
            return true;
        }

        public bool IsVisible(object source, string property)
        {
            return true;
        }

        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "Points":
                    // Points and HeadLine share the same rule; any other property falls through to
                    // enabled.
                    return !this.Waternet.IsGenerated;
                case "HeadLine":
                    return !this.Waternet.IsGenerated;
            }
            return true;
        }

        public bool IsVisible(string property)
        {
            return true;
        }
    }
}
