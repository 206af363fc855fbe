/*
 * Holds the outcome of one stability evaluation: active and passive circle centres and radii, the
 * stability factor, moment and force components, a zone number and the slice array. Every value is
 * a plain field behind a get/set property, with no validation or derived values, so whatever a
 * caller writes is read back unchanged. The slice array is created by SetSliceDimension and read
 * back through Slices or GetSlices, which both give out the same array reference.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    public class TUpliftResult
    {
        /// <summary>
        /// The fields are protected, so a derived class can change a value directly without its
        /// property; both routes use the same storage.
        /// </summary>
        protected double FActiveDMoment;
        protected double FActiveRMoment;
        protected TCalculationTypeSet FCalcMethod;
        protected double FDrivingMoment;
        protected double FEndsectionMom;
        protected double FHorQuakeMom;
        protected double FLoadMoment;
        protected double FNailMoment;
        protected double FPassiveDMoment;
        protected double FPassiveRMoment;
        protected double FPassiveRadius;
        protected double FRadius;
        protected double FResistingMom;
        protected double FResistingMomUniterated;
        /// <summary>
        /// Null until SetSliceDimension runs or Slices is assigned.
        /// </summary>
        protected Tslice[] FSlices;
        protected double FSoilMoment;
        protected double FStabilityFactor;
        protected double FTextileMoment;
        protected double FWatermoment;
        protected double FXCenterPoint;
        protected double FXPassiveCentre;
        protected double FZCenterPoint;
        protected double FZPassiveCentre;
        protected int FZoneNr;

        public TUpliftResult()
        {
        }

        #region public properties

        public TCalculationTypeSet CalcMethod { get { return FCalcMethod; } set { FCalcMethod = value; } }

        public Tslice[] Slices { get { return FSlices; } set { FSlices = value; } }
        
        public double XCenterPoint { get { return FXCenterPoint; } set { FXCenterPoint = value; } }
        public double ZCenterPoint { get { return FZCenterPoint; } set { FZCenterPoint = value; } }
        public double Radius { get { return FRadius; } set { FRadius = value; } }

        public double XPassiveCentre { get { return FXPassiveCentre; } set { FXPassiveCentre = value; } }
        public double ZPassiveCentre { get { return FZPassiveCentre; } set { FZPassiveCentre = value; } }
        public double PassiveRadius { get { return FPassiveRadius; } set { FPassiveRadius = value; } }

        public double StabilityFactor { get { return FStabilityFactor; } set { FStabilityFactor = value; } }
        
        public double SoilMoment { get { return FSoilMoment; } set { FSoilMoment = value; } }
        public double Watermoment { get { return FWatermoment; } set { FWatermoment = value; } }
        public double ResistingMomUniterated { get { return FResistingMomUniterated; } set { FResistingMomUniterated = value; } }
        public double ResistingMom { get { return FResistingMom; } set { FResistingMom = value; } }
        public double TextileMoment { get { return FTextileMoment; } set { FTextileMoment = value; } }
        public double NailMoment { get { return FNailMoment; } set { FNailMoment = value; } }

        public double DrivingMoment { get { return FDrivingMoment; } set { FDrivingMoment = value; } }
        public double EndsectionMom { get { return FEndsectionMom; } set { FEndsectionMom = value; } }
        public double LoadMoment { get { return FLoadMoment; } set { FLoadMoment = value; } }
        public double HorQuakeMom { get { return FHorQuakeMom; } set { FHorQuakeMom = value; } }

        public int ZoneNr { get { return FZoneNr; } set { FZoneNr = value; } }
        public double ActiveDMoment { get { return FActiveDMoment; } set { FActiveDMoment = value; } }
        public double PassiveDMoment { get { return FPassiveDMoment; } set { FPassiveDMoment = value; } }
        public double ActiveRMoment { get { return FActiveRMoment; } set { FActiveRMoment = value; } }
        public double PassiveRMoment { get { return FPassiveRMoment; } set { FPassiveRMoment = value; } }

        /// <summary>
        /// These forces are auto-properties with no named backing field, so unlike the moments
        /// above they are reached only through the property, derived classes included.
        /// </summary>
        public double HorizontalForce { get; set; }
        public double PassiveForce { get; set; }
        public double ActiveForce { get; set; }

        /// <summary>
        /// The values ending in 0 are stored apart from the ones above; nothing here copies or
        /// links one set into the other.
        /// </summary>
        public double HorizontalForce0 { get; set; }
        public double PassiveForce0 { get; set; }
        public double ActiveForce0 { get; set; }


        #endregion

        
        /// <summary>
        /// Replaces any existing array with a new one of ASliceCount default entries, so earlier
        /// slices are dropped; zero gives an empty array and a negative count makes the array
        /// creation throw.
        /// </summary>
        public void SetSliceDimension(int ASliceCount)
        {
            FSlices = new Tslice[ASliceCount];
        }
 

        /// <summary>
        /// Returns the same reference as Slices, not a copy, so writes into the returned array
        /// change this result's slices; null if no array was set.
        /// </summary>
        public Tslice[] GetSlices()
        {
            Tslice[] retValue = Slices;
            return retValue;
        }
    }
}
