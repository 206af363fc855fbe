using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The slip circle grids and tangent lines of Bishop and Uplift-Van. Specification is the
    /// calculation specification the definition is shown for.
    /// </summary>
    public class SlipCircleDefinition : IAssignable<SlipCircleDefinition>, ICloneable<SlipCircleDefinition>
    {
        public GridSizeDetermination UpliftVanGridSizeDetermination { get; set; } = GridSizeDetermination.Automatic;
        public GridSizeDetermination BishopSearchAreaDetermination { get; set; } = GridSizeDetermination.Automatic;
        [Unit(UnitType.Length)] public double BishopTangentLinesDistance { get; set; } = 0.25;
        public TangentLinesDefinition UpliftVanTangentLinesDefinition { get; set; } = TangentLinesDefinition.OnBoundaryLines;
        [Unit(UnitType.Length)] public double UpliftVanTangentLinesDistance { get; set; } = 0.25;
        /// <summary>
        /// Each grid starts at 3 by 3 points spaced 1 apart, so a default grid spans 2 by 2 (two
        /// gaps of 1 in each direction).
        /// </summary>
        public int UpliftVanLeftGridVerticalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double UpliftVanLeftGridVerticalPointDistance { get; set; } = 1;
        public int UpliftVanLeftGridHorizontalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double UpliftVanLeftGridHorizontalPointDistance { get; set; } = 1;
        public int UpliftVanRightGridVerticalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double UpliftVanRightGridVerticalPointDistance { get; set; } = 1;
        public int UpliftVanRightGridHorizontalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double UpliftVanRightGridHorizontalPointDistance { get; set; } = 1;
        public int BishopGridVerticalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double BishopGridVerticalPointDistance { get; set; } = 1;
        public int BishopGridHorizontalPointCount { get; set; } = 3;
        [Unit(UnitType.Length)] public double BishopGridHorizontalPointDistance { get; set; } = 1;

        [XmlIgnore]
        public DamProjectCalculationSpecification Specification { get; set; }

        public void Assign(SlipCircleDefinition source)
        {
            // Reflection walks every public property, so a newly added settable property is copied
            // without changing this method; properties without a setter are skipped by CanWrite.
            foreach (var property in typeof(SlipCircleDefinition).GetProperties())
            {
                // Specification is not copied, so the target keeps its own and a clone starts with
                // none.
                if (property.CanWrite && property.Name != nameof(Specification))
                {
                    property.SetValue(this, property.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// A clone carries all settings but no Specification.
        /// </summary>
        public SlipCircleDefinition Clone()
        {
            var clone = new SlipCircleDefinition();
            clone.Assign(this);
            return clone;
        }
    }
}
