using System;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System.Xml.Serialization;

namespace Quarovan.Geometry
{
    /// <summary>
    /// Represents a (X,Y,Z) point, using horizontal and vertical coordinates
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlObjectType("GeometryPoint")]
    [Description("GeometryPoint")]
    public class GeometryPoint : GeometryObject, IVisibleEnabled, IComparable
    {
        /// <summary>
        /// Raised after coordinate changes when SendAfterEvents is set, and after every Description
        /// change.
        /// </summary>
        public event EventHandler<PublishEventArgs> AfterChange;

        #region Data members

        protected double x;
        protected double y;
        protected double z;

        private object owner; 

        #endregion

        /// <summary>
        /// Default tolerance for LocationEquals, matching the three decimals of the F3 format.
        /// </summary>
        public const double Precision = 0.001;

        #region Constructors

        public GeometryPoint() : this(0, 0,0)
        {
        }

        public GeometryPoint(GeometryPoint aPoint) : this(aPoint.X, aPoint.Y, aPoint.Z)
        {
        }

        /// <summary>
        /// Fields are written before SendEvents is turned on, and SetName bypasses notification, so
        /// construction raises no events.
        /// </summary>
        public GeometryPoint(double aX, double aY, double aZ)
        {
            this.x = aX;
            this.y = aY;
            this.z = aZ;
            SetName(" ");
            this.SendEvents = true;
        }

        #endregion

        /// <summary>
        /// Static method to facilitate the construction of a GeometryPoint using X,Y coordinates (Z coordinate will be set to zero)
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        /// <returns>New GeometryPoint</returns>
        public static GeometryPoint CreateNewXYPoint(double x, double y)
        {
            return new GeometryPoint(x, y, 0);
        }

        /// <summary>
        /// Static method to facilitate the construction of a GeometryPoint using X,Z coordinates (Y coordinate will be set to zero)
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="z">Z coordinate</param>
        /// <returns>New GeometryPoint</returns>
        public static GeometryPoint CreateNewXZPoint(double x, double z)
        {
            return new GeometryPoint(x, 0, z);
        }

        #region IVisibleEnabled

        public virtual bool IsVisible(string property)
        {
            return true;
        }

        public virtual bool IsEnabled(string property)
        {
            // Enabled unless the owner is an IVisibleEnabledProvider, in which case the owner
            // decides.
            return !(this.owner is IVisibleEnabledProvider) || ((IVisibleEnabledProvider)this.owner).IsEnabled(this, property);
        }

        #endregion

        /// <summary>
        /// Description of this GeometryPoint
        /// </summary>
        [PropertyOrder(2, 1)]
        [Label("Description")]
        [Description("Description")]
        [Browsable(false)]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                if (value != base.Description)
                {
                    base.Description = value;
                    // The base setter already notifies; this adds the local AfterChange event,
                    // which ignores the SendAfterEvents flag.
                    OnAfterChange("Description");
                }
            }
        }

        /// <summary>
        /// Flag to indicate whether this object is sending change events.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool SendEvents
        {
            // Reads true only when both flags are set; writing sets both.
            get { return this.SendBeforeEvents && this.SendAfterEvents; }
            set { this.SendBeforeEvents = this.SendAfterEvents = value; }
        }

        /// <summary>
        /// Flag to indicate whether this object is sending BeforeChange events.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool SendBeforeEvents { get; set; }

        /// <summary>
        /// Flag to indicate whether this object is sending AfterChange events.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool SendAfterEvents { get; set; }

        #region X-Y-Z implementation

        /// <summary>
        /// Horizontal primary coordinate
        /// </summary>
        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 1)]
        [Description("Horizontal primary coordinate")]
        [Format("F3")]
        public virtual double X
        {
            get { return this.x; }
            set
            {
                // Exact comparison through Double.Equals with no Precision tolerance: any
                // difference, however small, raises events, while assigning NaN over NaN raises
                // none.
                if (Equals(value, this.x))
                {
                    return;
                }

                // BeforeChange must go out while the old value is still in place; the before and
                // after flags act independently.
                if (this.SendBeforeEvents)
                {
                    DataEventPublisher.BeforeChange(this, "X");
                }

                this.x = value;

                if (this.SendAfterEvents)
                {
                    SendAfterChangeEvents("X");
                }
            }
        }

        /// <summary>
        /// Horizontal secondary coordinate
        /// </summary>
        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(3)]
        [Description("Horizontal secondary coordinate")]
        [Format("F3")]
        [Browsable(false)]
        public virtual double Y
        {
            get { return this.y; }
            set
            {
                if (Equals(value, this.y))
                {
                    return;
                }

                if (this.SendBeforeEvents)
                {
                    DataEventPublisher.BeforeChange(this, "Y");
                }

                this.y = value;

                if (this.SendAfterEvents)
                {
                    SendAfterChangeEvents("Y");
                }
            }
        }

        /// <summary>
        /// Vertical coordinate
        /// </summary>
        [Unit(UnitType.Length)]
        [Minimum(-1e6)]
        [Maximum(1e6)]
        [PropertyOrder(1, 3)]
        [Description("Vertical coordinate")]
        [Format("F3")]
        public virtual double Z
        {
            get { return this.z; }
            set
            {
                if (Equals(value, this.z))
                {
                    return;
                }

                if (this.SendBeforeEvents)
                {
                    DataEventPublisher.BeforeChange(this, "Z");
                }

                this.z = value;

                if (this.SendAfterEvents)
                {
                    SendAfterChangeEvents("Z");
                }
            }
        }

        #endregion

        /// <summary>
        /// Return the owner of this GeometryPoint
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        /// <summary>
        /// Returns if a point of location is the same as a given other point.
        /// </summary>
        /// <param name="other">Other point to compare to.</param>
        /// <returns>Returns true, if the points have the same location (within some precision), false otherwise.</returns>
        public bool LocationEquals(GeometryPoint other)
        {
            return LocationEquals(other, Precision);
        }

        /// <summary>
        /// Returns if a point of location is the same as a given other point.
        /// </summary>
        /// <param name="other">Other point to compare to.</param>
        /// <param name="precision">The precision that is allowed to be ignored, i.e. the distance between two points that is assumed to be zero.</param>
        /// <returns>Returns true, if the points have the same location (within some precision), false otherwise.</returns>
        public bool LocationEquals(GeometryPoint other, double precision)
        {
            // A null point never matches, and the same instance always does.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Each axis is compared against precision on its own, so the tolerance is a box, not a
            // sphere: offsets of 0.0009 on all three axes still match at a distance of about
            // 0.00156.
            return this.X.AlmostEquals(other.X, precision) 
                && this.Y.AlmostEquals(other.Y, precision) 
                && this.Z.AlmostEquals(other.Z, precision);
        }

        /// <summary>
        /// Overwrites all coordinates of this GeometryPoint with the input values.
        /// </summary>
        /// <param name="aPoint"></param>
        public void Assign(GeometryPoint aPoint)
        {
            SetXYZ(aPoint.X, aPoint.Y, aPoint.Z);
        }

        /// <summary>
        /// Translates this GeometryPoint by the provided vector
        /// </summary>
        public void Translate(Vector3D aVect)
        {
            // Each axis setter raises its own events, or none for a zero component, and the
            // whole-object event follows regardless of SendEvents.
            this.X += aVect.X;
            this.Y += aVect.Y;
            this.Z += aVect.Z;
            DataEventPublisher.AfterObjectChange(this);
        }

        /// <summary>
        /// Converts this point to a <see cref="Point3D"/> object (for maths etc).
        /// </summary>
        /// <returns>The Point3D equivalent of this point.</returns> 
        public Point3D GetPoint3D()
        {
            return new Point3D(X, Y, Z);
        }

        /// <summary>
        /// Returns the distance between this and an external point (using only X and Z coordinates)
        /// </summary>
        /// <param name="externalPoint">External GeometryPoint object</param>
        /// <returns>Euclidian distance</returns>
        public double DistanceXZ(GeometryPoint externalPoint)
        {
            return DistanceXZ(externalPoint.X, externalPoint.Z);
        }

        /// <summary>
        /// Returns the distance between this and an external point (using only X and Z coordinates)
        /// </summary>
        /// <param name="xCoor">External point X coordinate</param>
        /// <param name="zCoor">External point Z coordinate</param>
        /// <returns>Euclidian distance</returns>
        public double DistanceXZ(double xCoor, double zCoor)
        {
            var xd = X - xCoor;
            var zd = Z - zCoor;
            // Y is ignored: (0,0,0) to (3,9,4) gives 5.
            return Math.Sqrt(xd * xd + zd * zd);
        }

        /// <summary>
        /// Gets a <see cref="Point2D"/> (x,z) for use in maths routines.
        /// </summary>
        /// <returns>The pointXz representation of this point.</returns>
        [Browsable(false)]
        public Point2D GetPointXz()
        {
            return new Point2D(X, Z);
        }

        /// <summary>
        /// Sets our a new location for this geometry point.
        /// </summary>
        /// <param name="newX">New X position.</param>
        /// <param name="newY">New Y position.</param>
        /// <param name="newZ">New Z position.</param>
        public void SetXYZ(double newX, double newY, double newZ)
        {
            // Axes are set one by one, each with its own events, so listeners can observe a partly
            // moved point, such as a new X with the old Z.
            X = newX;
            Y = newY;
            Z = newZ;
        }

        public virtual object Clone()
        {
            // Copies coordinates only; the clone gets the single-space name, an empty description,
            // no owner and no handlers.
            return new GeometryPoint(this);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            // Degenerate bounds on X and Z only; Y is ignored.
            return new GeometryBounds(X, X, Z, Z);
        }

        public override string ToString()
        {
            var xCoor = UnitsManager.GetUserValue(UnitType.Length, X);
            var zCoor = UnitsManager.GetUserValue(UnitType.Length, Z);

            // Shows X and Z only, in user units with three decimals.
            return "(" + xCoor.ToString("F3") + ";" + zCoor.ToString("F3") + ")";
        }

        public int CompareTo(object obj)
        {
            if (obj is GeometryPoint)
            {
                // Orders by X alone, so points with equal X compare as equal whatever their Z.
                // Other objects fall back to comparing their ToString text.
                return this.X.CompareTo(((GeometryPoint)obj).X);
            }
            return this.ToString().CompareTo(obj.ToString());
        }

        private void SendAfterChangeEvents(string propertyName)
        {
            // The shared publisher hears of the change before local AfterChange subscribers do.
            DataEventPublisher.AfterChange(this, propertyName);
            OnAfterChange(propertyName);
        }

        private void OnAfterChange(string propertyName)
        {
            // Copying to a local keeps the handler from turning null between the check and the
            // call if the last subscriber leaves.
            var handler = AfterChange;

            if (handler != null)
            {
                // Event arguments are only created when someone is subscribed.
                var args = DataEventPublisher.CreateEvent(this, Quarovan.Standard.EventPublisher.Enum.EventType.Changed, propertyName).Arguments;
                handler(this, args);
            }
        }
    }
}
