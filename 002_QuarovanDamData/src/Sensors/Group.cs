using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// A group of sensors: the sensors used together at a sensor location.
    /// </summary>
    public class Group : IDomain
    {
        private List<Sensor> sensors = new List<Sensor>();

        public int ID { get; set; } = Sensor.TransientId;

        [Browsable(false)]
        public Sensor[] SensorArray
        {
            get => sensors.ToArray();
            set => sensors = value?.ToList() ?? new List<Sensor>();
        }

        /// <summary>
        /// The sensors of the group.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<Sensor> Selection => sensors;

        /// <summary>
        /// The sensors of the group as the table shows them, by name; a sensor chosen there (one
        /// of <see cref="PickSensors"/>) is added to the group, or taken out when it is in it.
        /// </summary>
        [XmlIgnore]
        [Domain]
        public object Sensors
        {
            get => string.Join("; ", sensors);
            set
            {
                if (value is Sensor sensor && !sensors.Remove(sensor))
                {
                    sensors.Add(sensor);
                }
            }
        }

        /// <summary>
        /// The sensors the group can choose from (those of the project).
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<Sensor> PickSensors { get; set; } = new List<Sensor>();

        public void Add(Sensor sensor)
        {
            if (!sensors.Contains(sensor))
            {
                sensors.Add(sensor);
            }
        }

        /// <summary>
        /// The sensors of <see cref="PickSensors"/> for the group's sensors; null for other properties.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            return property == nameof(Sensors) ? PickSensors : null;
        }

        public string Serialize()
        {
            return XmlText.Serialize(this);
        }

        public static Group Deserialize(string xml)
        {
            return XmlText.Deserialize<Group>(xml);
        }

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}
