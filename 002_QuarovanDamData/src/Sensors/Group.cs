using System.Collections.Generic;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// A group of sensors that a sensor location reads together.
    /// </summary>
    public class Group
    {
        public int ID { get; set; } = -1;
        public List<Sensor> Sensors { get; } = new List<Sensor>();

        /// <summary>
        /// The sensors a user may pick from for this group.
        /// </summary>
        public List<Sensor> PickSensors { get; set; } = new List<Sensor>();

        public override string ToString()
        {
            return ID.ToString();
        }
    }
}
