using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Class <c>Region</c> represents a teritorial region
    /// </summary>
    public class Region : IIdentifier, IName, IComparable<Region>, IComparable
    {
        private int identifier;
        private string name = "";
        private readonly List<WindDirection> windDirections = new List<WindDirection>();

        /// <summary>
        /// For storing the database name where it came from
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlIgnore]
        public string DatabasePath { get; set; } = "";
        
        /// <summary>
        /// States whether the Region needs fetches to complete missing data
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlIgnore]
        public bool NeedsFetches { get; set; } = true;

        public Region() { }

        public Region(int id) { Id = id; }

        public List<WindDirection> WindDirections
        {
            get
            {
                // The default set is generated lazily on first read, but not while data event
                // publishing is stopped, so a read during a bulk load or undo sees the list as it
                // stands, possibly empty.
                if (!DataEventPublisher.IsDataEventPublishStopped && windDirections.Count == 0)
                {
                    GenerateDefaultWindDirections();
                }
                return windDirections;
            }
        }

        /// <summary>
        /// Gets and sets the Region ID
        /// </summary>
        [ReadOnly(true)]
        [PropertyOrder(0, 1)]
        public int Id
        {
            get { return identifier; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Id");
                identifier = value;
                DataEventPublisher.AfterChange(this, "Id");
            }
        }

        /// <summary>
        /// Gets and sets the name with which the Region should be recognizable.
        /// </summary>
        [ReadOnly(true)]
        [PropertyOrder(1, 1)]
        public string Name
        {
            get { return name; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        /// <summary>
        /// Generates this <see cref="Region"/>'s <see cref="WindDirection"/>s
        /// in steps of 22.5 degrees
        /// </summary>
        public void GenerateDefaultWindDirections()
        {
            // The bound sits just under 360 so rounding never adds a duplicate of 0; the loop
            // yields 16 directions: 0, 22.5, 45 ... 337.5.
            for (double wind = 0; wind < 359.99999; wind += 22.5)
            {
                // Appends without clearing, so calling this on a populated list adds a second set
                // of 16 entries.
                windDirections.Add(new WindDirection { Direction = wind });
            }
        }

        public override string ToString() => Name;

        #region IComparable

        /// <summary>
        /// Any object that is not a Region compares as equal (0), including null.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Region)
            {
                return CompareTo((Region)obj);
            }
            return 0;
        }

        public int CompareTo(Region other)
        {
            // Orders by Id only; two regions with the same Id and different names compare as
            // equal. A null other throws.
            return Id.CompareTo(other.Id);
        }

        #endregion
    }
}
