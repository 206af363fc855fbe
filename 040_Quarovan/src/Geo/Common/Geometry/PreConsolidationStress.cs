using Quarovan.Geo.Common.Standard;
using System.Xml.Serialization;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Class for the pre consolidation stress location and value
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.PreConsolidationStress")]
    public class PreConsolidationStress : GeometryPoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreConsolidationStress"/> class.
        /// </summary>
        public PreConsolidationStress()

        {
            // NaN marks a stress value not yet set; StressValue is not serialised, so it is NaN
            // again after loading.
            StressValue = double.NaN;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string Name { get; set; }


        /// <summary>
        /// Gets or sets the x
        /// </summary>
        [Translation("XCoordYieldStress")]
        [XmlOldName("XCoord")]
        [Unit(UnitType.Length)]
        public override double X
        {
            get { return base.X; }
            set { base.X = value;}
        }

        /// <summary>
        /// Gets or sets the z
        /// </summary>
        [Translation("ZCoordYieldStress")]
        [XmlOldName("ZCoord")]
        [Unit(UnitType.Depth)]
        public override double Z
        {
            get { return base.Z; }
            set { base.Z = value; }
        }

        /// <summary>
        /// Gets or sets the value of the stress
        /// </summary>
        [Unit(UnitType.Pressure)]
        [XmlIgnore]
        public double StressValue { get; set; }

        /// <summary>
        /// Returns a copy (deep clone) of the current instance
        /// </summary>
        /// <returns>
        /// A copy (deep clone) of the current instance
        /// </returns>
        public override object Clone()
        {
            // The copy is made through the overridden setters, so only the name, stress and
            // coordinates are copied.
            return new PreConsolidationStress { Name = Name, StressValue = StressValue, X = X, Z = Z };
        }
    }
}
