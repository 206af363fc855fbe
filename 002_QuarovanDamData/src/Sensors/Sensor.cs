using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// A sensor (e.g. a piezometer) of a dike: where it is (RD coordinates, the distance along
    /// the profile and the depth), what it measures and the PL-lines its reading is used for.
    /// </summary>
    public class Sensor
    {
        /// <summary>
        /// The id of a sensor that has not been given one (it is transient).
        /// </summary>
        public const int TransientId = -1;

        private List<PLLineType> plLineMappings = new List<PLLineType>();

        public int ID { get; set; } = TransientId;
        public string Name { get; set; }

        [Unit(UnitType.Length)]
        [Format("F3")]
        public double XRd { get; set; }

        [Unit(UnitType.Length)]
        [Format("F3")]
        public double YRd { get; set; }

        [Unit(UnitType.Length)]
        public double Depth { get; set; }

        /// <summary>
        /// The distance along the profile of the location, from its first point.
        /// </summary>
        [Unit(UnitType.Length)]
        public double RelativeLocation { get; set; }

        public SensorType Type { get; set; }

        [Browsable(false)]
        public PLLineType[] PLLineMappings
        {
            get => plLineMappings.ToArray();
            set => plLineMappings = value?.Distinct().ToList() ?? new List<PLLineType>();
        }

        /// <summary>
        /// The PL-lines of the sensor as the table shows them, e.g. "PL1; PL3".
        /// </summary>
        [XmlIgnore]
        [Translation("PLLineMappings")]
        public string PLLines => string.Join("; ", plLineMappings);

        public void Add(PLLineType plLineType)
        {
            if (!plLineMappings.Contains(plLineType))
            {
                plLineMappings.Add(plLineType);
            }
        }

        public bool IsTransient()
        {
            return ID == TransientId;
        }

        /// <summary>
        /// A sensor is valid with an id and a name.
        /// </summary>
        public bool IsValid()
        {
            return !IsTransient() && !string.IsNullOrWhiteSpace(Name);
        }

        public string Serialize()
        {
            return XmlText.Serialize(this);
        }

        public static Sensor Deserialize(string xml)
        {
            return XmlText.Deserialize<Sensor>(xml);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
