/*
 * A geometry point carrying a pre-consolidation stress value. X and Z are overridden only to
 * attach translation, old XML name and unit attributes, while the values stay in the base point.
 */
using System.Xml.Serialization;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// PreConsolidateStress, a geotechnics library class which represent pre-consolidate stress.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.PreConsolidationStress")]
    public class PreConsolidationStress: GeometryPoint
    {
        public PreConsolidationStress()
        {
            // NaN marks a stress value that has not been set.
            StressValue = double.NaN;
        }

        public override string Name { get; set; }

        [Translation("XCoordYieldStress")]
        [XmlOldName("XCoord")]
        [Unit(UnitType.Meter)]
        public override double X
        {
            get
            {
                return base.X;
            }
            set
            {
                base.X = value;
            }
        }

        [Translation("ZCoordYieldStress")]
        [XmlOldName("ZCoord")]
        [Unit(UnitType.MLvMeter)]
        public override double Z
        {
            get
            {
                return base.Z;
            }
            set
            {
                base.Z = value;
            }
        }

        /// <summary>
        /// Gets or sets StressValue
        /// </summary>
        [Unit(Common.Standard.UnitType.KiloNewtonPerSquarMeter)]
        [XmlIgnore]
        public double StressValue { get; set; }

       public override object Clone()
        {
            // Copies Name, StressValue, X and Z into a new instance. StressValue is marked
            // XmlIgnore, so XmlSerializer does not write it.
            return new PreConsolidationStress () { Name=Name, StressValue=StressValue, X=this.X, Z=this.Z};;
        }
    }
}
