using System.Collections.Generic;
using Quarovan.Geographic;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    using System;
    using System.ComponentModel;
    using Quarovan.Standard.Attributes;
    using Standard;

    /// <summary>
    /// A WaterLevel is constant over a Linestring. It can occur anywhere in the world.
    /// </summary>
    public class WaterLevel : IName, IGeographicString
    {
        private double level;
        private string name;
        private IList<IGeographicPoint> points;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaterLevel"/> class.
        /// </summary>
        public WaterLevel()
        {
            // default values
            name = string.Empty;
            // Starts empty so callers can add points without checking for null.
            points = new List<IGeographicPoint>();
        }

        /// <summary>
        ///   Gets or sets the level.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F2")]
        [Label("Level")]
        [Description("Level")]
        [PropertyOrder(1)]
        public double Level
        {
            get
            {
                return level;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Level");
                level = value;
                DataEventPublisher.AfterChange(this, "Level");
            }
        }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        [Browsable(false)]
        public IList<IGeographicPoint> Points
        {
            get
            {
                return points;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Points");
                points = value;
                DataEventPublisher.AfterChange(this, "Points");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [Label("Name")]
        [Description("Name")]
        [PropertyOrder(0)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // This skips notifications when the name does not change; it throws if the current
                // name is null, which can only happen after null has been assigned.
                if (!name.Equals(value))
                {
                    DataEventPublisher.BeforeChange(this, "Name");
                    name = value;
                    DataEventPublisher.AfterChange(this, "Name");
                }
            }
        }
    }
}
