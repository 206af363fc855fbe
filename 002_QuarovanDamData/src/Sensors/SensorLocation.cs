using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// The sensor data of a location: its group of sensors and, for each input of the PL-lines,
    /// where its value comes from. The water levels and the heads of PL3 and PL4 need a value
    /// (the location's or a sensor's); the PL1 offsets come from the location or are not used.
    /// </summary>
    public class SensorLocation : IDomain
    {
        private Group group;
        private int groupId = Sensor.TransientId;

        /// <summary>
        /// The groups a sensor location can choose from (those of the project shown).
        /// </summary>
        [Browsable(false)]
        public static Func<IEnumerable<Group>> GetGroups { get; set; } = () => new Group[0];

        [XmlIgnore]
        public Location Location { get; set; }

        /// <summary>
        /// The group of sensors; after reading a project it is found by its id among the groups
        /// of <see cref="GetGroups"/>, from which it is chosen.
        /// </summary>
        [XmlIgnore]
        [Domain]
        public Group Group
        {
            get => group ?? GetGroups?.Invoke()?.FirstOrDefault(g => g.ID == groupId);
            set
            {
                group = value;
                if (value != null)
                {
                    groupId = value.ID;
                }
            }
        }

        [Browsable(false)]
        public int GroupID
        {
            get => Group?.ID ?? groupId;
            set => groupId = value;
        }

        public DataSourceTypeSensors PL1WaterLevelAtRiver { get; set; }
        public DataSourceTypeSensors PL1WaterLevelAtPolder { get; set; }
        public DataSourceTypeSensors PL1PLLineOffsetBelowDikeTopAtRiver { get; set; }
        public DataSourceTypeSensors PL1PLLineOffsetBelowDikeTopAtPolder { get; set; }
        public DataSourceTypeSensors PL1PLLineOffsetBelowShoulderBaseInside { get; set; }
        public DataSourceTypeSensors PL1PLLineOffsetBelowDikeToeAtPolder { get; set; }
        public DataSourceTypeSensors PL3 { get; set; }
        public DataSourceTypeSensors PL4 { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<Sensor> Sensors => Group?.Selection ?? Enumerable.Empty<Sensor>();

        [XmlIgnore]
        public int SensorCount => Sensors.Count();

        [XmlIgnore]
        public SurfaceLine2 SurfaceLine => Location?.SurfaceLine2;

        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double PolderLevel => Location?.PolderLevel ?? double.NaN;

        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double? HeadPl3 => Location?.HeadPl3;

        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double? HeadPl4 => Location?.HeadPl4;

        /// <summary>
        /// The inputs that need a value: Ignore is not allowed for them.
        /// </summary>
        private IEnumerable<DataSourceTypeSensors> LevelInputs => new[] { PL1WaterLevelAtRiver, PL1WaterLevelAtPolder, PL3, PL4 };

        /// <summary>
        /// The PL1 offsets: a sensor is not allowed for them.
        /// </summary>
        private IEnumerable<DataSourceTypeSensors> OffsetInputs => new[]
        {
            PL1PLLineOffsetBelowDikeTopAtRiver, PL1PLLineOffsetBelowDikeTopAtPolder,
            PL1PLLineOffsetBelowShoulderBaseInside, PL1PLLineOffsetBelowDikeToeAtPolder
        };

        public bool IsValid()
        {
            return Location != null && Group != null &&
                   LevelInputs.All(s => s != DataSourceTypeSensors.Ignore) &&
                   OffsetInputs.All(s => s != DataSourceTypeSensors.Sensor);
        }

        /// <summary>
        /// The value of an input, as its source says: null when ignored (or a sensor where none
        /// is allowed, or no reading), the location's value, or the reading of the sensor.
        /// </summary>
        public double? GetValue(Expression<Func<SensorLocation, DataSourceTypeSensors>> input, IDictionary<Sensor, double> sensorValues, Sensor sensor)
        {
            var name = ((MemberExpression) input.Body).Member.Name;
            var source = input.Compile()(this);
            var isOffset = name.StartsWith("PL1PLLineOffset", StringComparison.Ordinal);
            switch (source)
            {
                case DataSourceTypeSensors.Location:
                    return GetLocationValue(name);
                case DataSourceTypeSensors.Sensor:
                    double value;
                    return !isOffset && sensor != null && sensorValues != null && sensorValues.TryGetValue(sensor, out value) ? value : (double?) null;
                default:
                    return null;
            }
        }

        private double? GetLocationValue(string input)
        {
            if (Location == null)
            {
                return null;
            }
            switch (input)
            {
                case nameof(PL1WaterLevelAtRiver): return Location.RiverLevel;
                case nameof(PL1WaterLevelAtPolder): return Location.PolderLevel;
                case nameof(PL1PLLineOffsetBelowDikeTopAtRiver): return Location.PlLineOffsetBelowDikeTopAtRiver;
                case nameof(PL1PLLineOffsetBelowDikeTopAtPolder): return Location.PlLineOffsetBelowDikeTopAtPolder;
                case nameof(PL1PLLineOffsetBelowShoulderBaseInside): return Location.PlLineOffsetBelowShoulderBaseInside;
                case nameof(PL1PLLineOffsetBelowDikeToeAtPolder): return Location.PlLineOffsetBelowDikeToeAtPolder;
                case nameof(PL3): return Location.HeadPl3;
                case nameof(PL4): return Location.HeadPl4;
                default: return null;
            }
        }

        /// <summary>
        /// The sensors that are used for the PL-line, by their distance along the profile.
        /// </summary>
        public IEnumerable<KeyValuePair<double, Sensor>> GetSensorsSortedByRelativeLocationAlongProfile(PLLineType plLineType)
        {
            return Sensors.Where(s => s.PLLineMappings.Contains(plLineType)).OrderBy(s => s.RelativeLocation)
                          .Select(s => new KeyValuePair<double, Sensor>(s.RelativeLocation, s));
        }

        /// <summary>
        /// The groups of <see cref="GetGroups"/> for the group; null for other properties.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            return property == nameof(Group) ? GetGroups?.Invoke()?.ToList() : null;
        }

        public string Serialize()
        {
            return XmlText.Serialize(this);
        }

        public static SensorLocation Deserialize(string xml)
        {
            return XmlText.Deserialize<SensorLocation>(xml);
        }

        public override string ToString()
        {
            return Location?.Name ?? "";
        }
    }
}
