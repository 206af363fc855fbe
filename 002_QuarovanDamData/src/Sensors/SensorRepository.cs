using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The sensors of a location (those of the group of its sensor data, which is made when the
    /// location has none); ids and names are unique.
    /// </summary>
    public class SensorRepository
    {
        private readonly Group group;

        public SensorRepository(Location location)
        {
            Location = location;
            if (location.SensorData == null)
            {
                location.AddNewSensorData();
            }
            group = location.SensorData.Group ?? (location.SensorData.Group = new Group());
        }

        public Location Location { get; }

        public IEnumerable<Sensor> Sensors => group.Selection;

        /// <exception cref="ArgumentException">A sensor with the same id or name is there already.</exception>
        public void Add(Sensor sensor)
        {
            if (Sensors.Any(s => s.ID == sensor.ID || s.Name == sensor.Name))
            {
                throw new ArgumentException(string.Format("Sensor {0} ({1}) has the id or name of a sensor of location {2}", sensor.Name, sensor.ID, Location.Name));
            }
            group.Add(sensor);
        }

        public void Add(IEnumerable<Sensor> sensors)
        {
            foreach (var sensor in sensors)
            {
                Add(sensor);
            }
        }

        /// <summary>
        /// Adds a sensor with the next free id, named after it.
        /// </summary>
        public Sensor AddNew()
        {
            var id = Sensors.Any() ? Sensors.Max(s => s.ID) + 1 : 0;
            var sensor = new Sensor { ID = id, Name = "Sensor " + id };
            Add(sensor);
            return sensor;
        }

        public string Serialize()
        {
            return XmlText.Serialize(new Stored { LocationName = Location.Name, Sensors = Sensors.ToArray() });
        }

        public static SensorRepository Deserialize(string xml)
        {
            var stored = XmlText.Deserialize<Stored>(xml);
            var repository = new SensorRepository(new Location(stored.LocationName));
            repository.Add(stored.Sensors ?? new Sensor[0]);
            return repository;
        }

        /// <summary>
        /// The repository as written.
        /// </summary>
        public class Stored
        {
            public string LocationName { get; set; }
            public Sensor[] Sensors { get; set; }
        }
    }
}
