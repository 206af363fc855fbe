using System;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Direction and probability data by sectors for each site
    /// </summary>
    public class WindDirection : IComparable<WindDirection>
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        [Browsable(false)]
        public int Id { get; set; }

        /// <summary>
        /// Direction of the sector
        /// </summary>
        [ReadOnly(true)]
        [Unit(UnitType.Angle)]
        [Format("F1")]
        public double Direction { get; set; }

        /// <summary>
        /// Probability of the sector
        /// </summary>
        [ReadOnly(true)]
        [Unit(UnitType.None)]
        [Format("F3", true)]
        public double Probability { get; set; }

        #endregion

        /// <summary>
        /// Shows only the direction, with one decimal.
        /// </summary>
        public override string ToString()
        {
            return Direction.ToString("F1");
        }

        /// <summary>
        /// Sectors are ordered by direction alone, so sectors with equal directions compare as
        /// equal. other must not be null.
        /// </summary>
        public int CompareTo(WindDirection other)
        {
            return Direction.CompareTo(other.Direction);
        }
    }
}
