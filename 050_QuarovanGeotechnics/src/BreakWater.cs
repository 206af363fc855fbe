/*
 * Holds a breakwater's type, crest dimensions, slope angles, name and list of geographic points,
 * and reports edits to the shared DataEventPublisher. Most property setters go through
 * DataEventPublisherHelper.SetAndNotify2, while the string form of the type brackets its
 * assignment with BeforeChange and AfterChange calls. The constructor subscribes to two static
 * publisher events, so that edits to the points list, or to any point in it, are republished as a
 * change of this breakwater. Dispose removes those subscriptions; until it is called, the static
 * events keep the instance referenced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Quarovan.Geographic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Breakwater definition
    /// </summary>
    public class BreakWater : IName, IGeographicString, IDisposable
    {
        private BreakWaterType breakWaterType;
        private double crestHeight;
        private double crestWidth;
        private double insideTaludAngle;
        private string name;
        private double outsideTaludAngle;

        /// <summary>
        /// Starts as an empty list so that Points and the event handlers can query it before any
        /// assignment.
        /// </summary>
        private IList<IGeographicPoint> breakwaterPoints = new List<IGeographicPoint>();

        public BreakWater()
        {
            // Name starts empty rather than null, so ToString returns an empty string for an
            // unnamed breakwater.
            name = string.Empty;

            // These subscriptions stay in place until Dispose removes them, and the handlers run
            // for changes made anywhere through the publisher.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        [Browsable(false)]
        [Data]
        [Translation("BreakWaterType")]
        public string BreakWaterString
        {
            get { return breakWaterType.ToString(); }
            set
            {
                // The member name taken from the lambda is passed to both BeforeChange and
                // AfterChange to identify the changed property.
                string info = StaticReflection.GetMemberName<BreakWater>(this, bw => bw.BreakWaterString);

                DataEventPublisher.BeforeChange(this, info);

                // Three fixed strings map directly to enum members, and any other value goes
                // through enum parsing. For example, setting "caissons" stores Caisson, after
                // which the getter returns "Caisson" rather than the input string.
                switch (value)
                {
                    case "dammen":
                        breakWaterType = BreakWaterType.RubbleMound;
                        break;
                    case "caissons":
                        breakWaterType = BreakWaterType.Caisson;
                        break;
                    case "verticale wanden":
                        breakWaterType = BreakWaterType.Wall;
                        break;
                    default:
                        var breakwaterTypeFromString = EnumSupport.StringToEnum(value, (typeof(BreakWaterType)));
                        // An unrecognized value throws after BeforeChange has already been
                        // published but before AfterChange. The stored type stays unchanged.
                        if (null == breakwaterTypeFromString)
                        {
                            throw new ArgumentException("value " + value + " is not recoqnized as a breakwatertype");
                        }
                        breakWaterType = (BreakWaterType)breakwaterTypeFromString;
                        break;
                }

                DataEventPublisher.AfterChange(this, info);
            }
        }

        [Unit(UnitType.None)]
        [Label("BreakWaterType")]
        [Description("BreakWaterType")]
        [PropertyOrder(1)]
        [Data]
        public BreakWaterType BreakWaterType
        {
            get { return breakWaterType; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out breakWaterType, value,
                                                       bw => bw.BreakWaterType, true, true);
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [PropertyOrder(2)]
        public double CrestHeight
        {
            get { return crestHeight; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out crestHeight, value,
                                                       bw => bw.CrestHeight, true, true);
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [PropertyOrder(3)]
        public double CrestWidth
        {
            get { return crestWidth; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out crestWidth, value,
                                                       bw => bw.CrestWidth, true, true);
            }
        }

        [Unit(UnitType.Angle)]
        [Format("F2")]
        [PropertyOrder(4)]
        public double InsideTaludAngle
        {
            get { return insideTaludAngle; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out insideTaludAngle, value,
                                                       bw => bw.InsideTaludAngle, true, true);
            }
        }

        [Unit(UnitType.Angle)]
        [Format("F2")]
        [PropertyOrder(5)]
        public double OutsideTaludAngle
        {
            get { return outsideTaludAngle; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out outsideTaludAngle, value,
                                                       bw => bw.OutsideTaludAngle, true, true);
            }
        }

        [Unit(UnitType.None)]
        public IList<IGeographicPoint> Points
        {
            get { return breakwaterPoints; }
            set
            {
                // Replacing the list changes which list OnDataListModified compares against, so
                // later edits to the old list are no longer relayed.
                DataEventPublisherHelper.SetAndNotify2(this, out breakwaterPoints, value,
                                                       bw => bw.Points, true, true);
            }
        }

        [Browsable(false)]
        public IGeographicPoint GeographicPoint {
            // This is a plain auto-property with no notification, unlike the other settable
            // properties.
            get; set;
        }

        [Label("Name")]
        [Description("Name")]
        [PropertyOrder(0, 0)]
        [Data]
        public string Name
        {
            get { return name; }
            set
            {
                // A null value is ignored silently, and a name equal to the current one returns
                // early, so no change is published.
                if (value == null || (name != null && name.Equals(value)))
                {
                    return;
                }

                DataEventPublisherHelper.SetAndNotify2(this, out name, value,
                                                       bw => bw.Name, true, true);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            var groundPoint = sender as IGeographicPoint;
            // Points are matched by reference. A change to any point held in Points is republished
            // as a change of this whole breakwater, without a member name.
            if (groundPoint != null && Points.Any(p => p == groundPoint))
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Only modifications of the exact list instance currently held in Points are relayed.
            // Other lists with equal contents do not match.
            if (sender == Points)
            {
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
