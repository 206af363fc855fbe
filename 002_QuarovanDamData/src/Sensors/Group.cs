using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// A group of sensors: the sensors used together at a sensor location.
    /// </summary>
    public class Group
    {
        private List<Sensor> sensors = new List<Sensor>();

        public int ID { get; set; } = Sensor.TransientId;

        public Sensor[] SensorArray
        {
            get => sensors.ToArray();
            set => sensors = value?.ToList() ?? new List<Sensor>();
        }

        /// <summary>
        /// The sensors of the group.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Sensor> Selection => sensors;

        /// <summary>
        /// The sensors the group can choose from (those of the project).
        /// </summary>
        [XmlIgnore]
        public List<Sensor> PickSensors { get; set; } = new List<Sensor>();

        public void Add(Sensor sensor)
        {
            if (!sensors.Contains(sensor))
            {
                sensors.Add(sensor);
            }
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
