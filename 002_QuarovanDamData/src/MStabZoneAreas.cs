/*
 * Holds dike table size, dike top and rest profile x-coordinates and two zone safety factors as
 * plain doubles. Assign copies all seven values from another instance, and Clone builds a new
 * instance through Assign, so a new property must be added to Assign to survive copying.
 */
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    public class MStabZoneAreas : IAssignable<MStabZoneAreas>, ICloneable<MStabZoneAreas>
    {
        public double DikeTableHeight { get; set; }
        public double DikeTableWidth { get; set; }
        public double XCoordinateDikeTopAtRiver { get; set; }
        public double XCoordinateDikeTopAtPolder { get; set; }
        public double XCoordinateStartRestProfile { get; set; }
        public double SafetyFactorZone1A { get; set; }
        public double SafetyFactorZone1B { get; set; }

        #region IAssignable<MStabZoneAreas> Members

        /// <summary>
        /// A null argument throws NullReferenceException on the first property read.
        /// </summary>
        public void Assign(MStabZoneAreas mstabZoneAreas)
        {
            DikeTableHeight = mstabZoneAreas.DikeTableHeight;
            DikeTableWidth = mstabZoneAreas.DikeTableWidth;
            XCoordinateDikeTopAtRiver = mstabZoneAreas.XCoordinateDikeTopAtRiver;
            XCoordinateDikeTopAtPolder = mstabZoneAreas.XCoordinateDikeTopAtPolder;
            XCoordinateStartRestProfile = mstabZoneAreas.XCoordinateStartRestProfile;
            SafetyFactorZone1A = mstabZoneAreas.SafetyFactorZone1A;
            SafetyFactorZone1B = mstabZoneAreas.SafetyFactorZone1B;
        }

        public MStabZoneAreas Clone()
        {
            // Since every property is a double, the clone shares no state with the source.
            var result = new MStabZoneAreas();
            result.Assign(this);

            return result;
        }

        #endregion
    }
}
