using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Geographic;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Language;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The hydraulic boundaries of this schematization
    /// </summary>
    [LabelAttribute("HydraulicBoundary")]
    public class HydraulicBoundary : IGeographicPoint, IVisibleEnabled, IName, IComparable<HydraulicBoundary>, IComparable
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public HydraulicBoundary()
        {
            // Every fetch added to the list goes through AddFetch, which points its StartPoint
            // back at this boundary. Only this constructor sets that hook.
            windHydraulicBoundaries.AddMethod = AddFetch;
        }

        /// <summary>
        /// ctor with the given ID
        /// </summary>
        public HydraulicBoundary(int id) : this()
        {
            // This constructor chains to the parameterless one, so AddMethod is set there and
            // fetches added to a boundary made this way get their StartPoint set.
            this.id = id;
        }
        #endregion

        #region properties

        /// <summary>
        /// The unique Id of this boundary
        /// </summary>
        [PropertyOrder(0, 0)]
        [LabelAttribute("Id")]
        [ReadOnly(true)]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }      
       
        /// <summary>
        /// The region that this hydraulicboundary belongs to
        /// </summary>
        [LabelAttribute("RegionId")]
        [ReadOnly(true)]
        [PropertyOrder(1)]
        [Group]
        public Region Region
        {
            get
            {
                return region;
            }
            set
            {
                region = value;
            }
        }

        /// <summary>
        /// Note: only required for specific types of hydraulic boundary locations (see MechanismSupport)
        /// </summary>
        [Format("F2")]
        [Label("Waterlevel setup height")]
        [Description("Waterlevel setup height")]
        [PropertyOrder(3)]
        [Browsable(false)]
        [Minimum(-1000000.0, true, 0.000001)]
        [Maximum(1000000.0, true, 0.000001)]
        [Unit(UnitType.Meter)]
        public double WaterLevelSetupHeight
        {
            get { return waterLevelSetupHeight; }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaterLevelSetupHeight");
                waterLevelSetupHeight = value;
                DataEventPublisher.AfterChange(this, "WaterLevelSetupHeight");
            }
        }

        /// <summary>
        /// Note: only required for specific types of hydraulic boundary locations (see MechanismSupport)
        /// </summary>
        [ReadOnly(true)]
        [Format("F2")]
        [Label("Swell period")]
        [Description("Swell period")]
        [PropertyOrder(4, 0)]
        [Unit(UnitType.WaveSpectralPeriod)]
        [Browsable(false)]
        public double SwellPeriod
        {
            get { return swellPeriod; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SwellPeriod");
                swellPeriod = value;
                DataEventPublisher.AfterChange(this, "SwellPeriod");
            }
        }

        /// <summary>
        /// Note: only required for specific types of hydraulic boundary locations (see MechanismSupport)
        /// </summary>
        [Label("Swell height")]
        [Format("F2")]
        [Unit(UnitType.Meter)]
        [Description("Swell height")]
        [PropertyOrder(4, 1)]      
        [ReadOnly(true)]
        [Browsable(false)]
        public double SwellHeight
        {
            get { return swellHeight; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SwellHeight");
                swellHeight = value;
                DataEventPublisher.AfterChange(this, "SwellHeight");
            }
        }

        /// <summary>
        /// The list of <see cref="WindHydraulicBoundary"/>s of this <see cref="HydraulicBoundary"/>
        /// </summary>
        [Mechanism(Mechanism.WaveImpactAsphaltCover, Mechanism.BlockRevetment, Mechanism.GrassCover)]
        [Category("WindParameters")]
        [ReadOnly(true)]
        [PropertyOrder(10, 0)]
        [Browsable(false)]
        public IList<WindHydraulicBoundary> WindHydraulicBoundaries
        {
            get
            {
                // Fetches are built lazily, on the first read that finds the list empty. While
                // data events are stopped they are not built, so an empty list is returned. If the
                // region has no wind directions, every read tries again and still finds nothing.
                if (!DataEventPublisher.IsDataEventPublishStopped && windHydraulicBoundaries.Count == 0)
                {
                    //Lazy generation of wind profiles
                    GenerateWindDirections();
                }
                return windHydraulicBoundaries;
            }
        }

        /// <summary>
        /// The x coordinate of this boundary
        /// </summary>
        [Description("X")]
        [Format("N2")]
        [ReadOnly(true)]
        [Unit(UnitType.Meter)]
        [PropertyOrder(2, 0)]
        [Label("X")]
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                // Moves smaller than EPSILON (0.001 m) are ignored, so no change events fire. For
                // example, setting X from 10.0 to 10.0005 leaves X at 10.0.
                if (Math.Abs(value - x) > EPSILON)
                {
                    DataEventPublisher.BeforeChange(this, "X");
                    x = value;
                    DataEventPublisher.AfterChange(this, "X");
                }
            }
        }

        /// <summary>
        /// The y coordinate of this boundary
        /// </summary>
        [Format("N2")]
        [PropertyOrder(2,1)]
        [Label("Y")]
        [ReadOnly(true)]
        [Unit(UnitType.Meter)]
        [Description("Y")]
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                if (Math.Abs(value - y) > EPSILON)
                {
                    DataEventPublisher.BeforeChange(this, "Y");
                    y = value;
                    DataEventPublisher.AfterChange(this, "Y");
                }
            }
        }

        /// <summary>
        /// The name of this boundary
        /// </summary>
        [Label("Name")]
        [PropertyOrder(0, 1)]
        [Data]
        [ReadOnly(true)]
        public string Name { get { return name; } set { name = value; } }
        #endregion

        #region public methods
        /// <summary>
        /// regenerate the list of Wind profiles
        /// </summary>
        public void GenerateWindDirections()
        {
            // Directions are appended without clearing the list first. Calling this on a filled
            // list adds one more fetch per region direction, giving duplicate angles.
            for (int i = 0; i < Region.WindDirections.Count; i++)
            {
                // The new fetch takes only the direction of the region's wind direction. Later
                // changes to the region's directions are not followed.
                windHydraulicBoundaries.Add(new WindHydraulicBoundary(Region.WindDirections[i].Direction));
            }
        }

        /// <summary>
        /// Gets the <see cref="WindHydraulicBoundary"/> with the chosen wind direction. 
        /// </summary>
        /// <param name="angle">The requested wind direction</param>
        /// <returns>The <see cref="WindHydraulicBoundary"/> or null if not found</returns>
        public WindHydraulicBoundary GetWindHydraulicBoundary(double angle)
        {
            // Only angles of 360 or more are brought back into range, so 370 becomes 10 and 720
            // becomes 0. Negative angles are left as they are and will not match a stored angle in
            // the 0 to 360 range.
            while (angle >= 360.0)
            {
                angle = angle - 360.0;
            }
            // Reading the property can trigger the lazy generation of fetches.
            foreach (WindHydraulicBoundary hb in WindHydraulicBoundaries)
            {
                // The match tolerance is 0.01 degrees, and the first match is returned. If angles
                // are duplicated, the later fetches with that angle are never found.
                if (Math.Abs(hb.Angle - angle) < 0.01)
                {
                    return hb;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts only the fetches whose FetchLength is set, where NaN marks a missing length.
        /// Reading WindHydraulicBoundaries may generate the fetches first.
        /// </summary>
        public int GetFetchesCount()
        {
            int numberOfFetches = 0;
            foreach(WindHydraulicBoundary hb in WindHydraulicBoundaries)
            {
                if (!double.IsNaN(hb.FetchLength))
                {
                    numberOfFetches++;
                }
            }
            return numberOfFetches;
        }

        /// <summary>
        /// Text to display in DataTree etc
        /// </summary>
        public override string ToString()
        {
            // A boundary with no name, sitting at 0,0 within EPSILON, is treated as blank and
            // shows as an empty string. Its id is not shown.
            if (string.IsNullOrEmpty(name) && Math.Abs(X - 0.0) < EPSILON && Math.Abs(Y - 0.0) < EPSILON)
            {
                return string.Empty;
            }

            // For example, id 5 named "A" shows as "5 (A)". A boundary with an empty name but
            // non-zero coordinates shows as "5 ()".
            return id + " (" + name + ")";
        }

        /// <summary>
        /// Default comparison for objects of this type is that they are compared on <see cref="Id"/> value.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj is HydraulicBoundary)
                return CompareTo((HydraulicBoundary)obj);
            // Any object that is not a HydraulicBoundary, including null, compares as equal.
            return 0;
        }

        /// <summary>
        /// Typed comparison: default comparison for objects of this type is that they are compared on <see cref="Id"/> value.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(HydraulicBoundary other)
        {
            // A null other throws here. Boundaries with the same Id compare as equal.
            return Id.CompareTo(other.Id);
        }
        #endregion

        #region Private fields and methods

        private readonly DelegatedList<WindHydraulicBoundary> windHydraulicBoundaries = new DelegatedList<WindHydraulicBoundary>();

        private const double EPSILON = 0.001;

        private int id;
        private string name = String.Empty;
        /// <summary>
        /// Each boundary starts with its own new Region rather than null, so Region.WindDirections
        /// and Region.NeedsFetches can be read before a region is assigned.
        /// </summary>
        private Region region = new Region();
        private double waterLevelSetupHeight;
        private double swellHeight;
        private double swellPeriod;
        private double x;
        private double y;

        /// <summary>
        /// Checks if a property is visible
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool IsVisible(string property)
        {
            // check if mechanism triggers visible=true
            if (!MechanismSupport.IsMechanismVisible(typeof(DikeLocation), property))
            {
                return false;
            }

            //check properties active for domains
            switch (property)
            {
                case "WindHydraulicBoundaries":
                    // The fetch list is shown only when the boundary's region says it needs
                    // fetches.
                    return Region.NeedsFetches;                 
                case "WaterLevelSetupHeight":
                    // The setup height and the swell values are always hidden here, whatever the
                    // mechanism check above allows.
                    return false;
                case "SwellPeriod":
                    return false;
                case "SwellHeight":
                    return false;                
            }
            
            return true;            
        }

        /// <summary>
        /// Checks if a property is enabled
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool IsEnabled(string property)
        {
            return true;           
        }

        private void AddFetch(WindHydraulicBoundary fetch)
        {
            // This runs for every fetch added through the list, linking the fetch back to its
            // owning boundary.
            fetch.StartPoint = this;
        }   
        #endregion
    }
}
