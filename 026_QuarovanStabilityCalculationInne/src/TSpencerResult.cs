/*
 * Holds the outcome of one stability evaluation as settable values: calculation type, stability
 * factor, centre point, radius, zone number, several moment totals and the slice array. Nothing
 * here computes; each property only reads or writes its field, so the values are whatever the
 * filling code stored. The fields are protected, so derived classes can also set them directly.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    public class TSpencerResult
    {
        protected TCalculationTypeSet FCalcMethod;
        protected double FDrivingMoment;
        protected double FEndsectionMom;
        protected double FHorQuakeMom;
        protected double FLoadMoment;
        protected double FNailMoment;
        protected double FRadius;
        protected double FResistingMom;
        protected double FResistingMomUniterated;
        protected Tslice[] FSlices;
        protected double FSoilMoment;
        protected double FStabilityFactor;
        protected double FTextileMoment;
        protected double FWatermoment;
        protected double FXCenterPoint;
        protected double FZCenterPoint;
        protected int FZoneNr;

        public TSpencerResult()
        {
        }

        public TCalculationTypeSet CalcMethod
        {
            get
            {
                return this.FCalcMethod;
            }
            set
            {
                this.FCalcMethod = value;
            }
        }

        public double DrivingMoment
        {
            get
            {
                return this.FDrivingMoment;
            }
            set
            {
                this.FDrivingMoment = value;
            }
        }

        public double EndsectionMom
        {
            get
            {
                return this.FEndsectionMom;
            }
            set
            {
                this.FEndsectionMom = value;
            }
        }

        public double HorQuakeMom
        {
            get
            {
                return this.FHorQuakeMom;
            }
            set
            {
                this.FHorQuakeMom = value;
            }
        }

        public double LoadMoment
        {
            get
            {
                return this.FLoadMoment;
            }
            set
            {
                this.FLoadMoment = value;
            }
        }

        public double NailMoment
        {
            get
            {
                return this.FNailMoment;
            }
            set
            {
                this.FNailMoment = value;
            }
        }

        public double Radius
        {
            get
            {
                return this.FRadius;
            }
            set
            {
                this.FRadius = value;
            }
        }

        public double ResistingMom
        {
            get
            {
                return this.FResistingMom;
            }
            set
            {
                this.FResistingMom = value;
            }
        }

        public double ResistingMomUniterated
        {
            get
            {
                return this.FResistingMomUniterated;
            }
            set
            {
                this.FResistingMomUniterated = value;
            }
        }

        /// <summary>
        /// Stores and returns the array reference itself, so element changes made through it affect
        /// the slices held here.
        /// </summary>
        public Tslice[] Slices
        {
            get
            {
                return this.FSlices;
            }
            set
            {
                this.FSlices = value;
            }
        }

        public double SoilMoment
        {
            get
            {
                return this.FSoilMoment;
            }
            set
            {
                this.FSoilMoment = value;
            }
        }

        /// <summary>
        /// A stored value only; unlike TSpencerPlane.SafetyFactor, reading it runs no calculation.
        /// </summary>
        public double StabilityFactor
        {
            get
            {
                return this.FStabilityFactor;
            }
            set
            {
                this.FStabilityFactor = value;
            }
        }

        public double TextileMoment
        {
            get
            {
                return this.FTextileMoment;
            }
            set
            {
                this.FTextileMoment = value;
            }
        }

        public double Watermoment
        {
            get
            {
                return this.FWatermoment;
            }
            set
            {
                this.FWatermoment = value;
            }
        }

        public double XCenterPoint
        {
            get
            {
                return this.FXCenterPoint;
            }
            set
            {
                this.FXCenterPoint = value;
            }
        }

        public double ZCenterPoint
        {
            get
            {
                return this.FZCenterPoint;
            }
            set
            {
                this.FZCenterPoint = value;
            }
        }

        public int ZoneNr
        {
            get
            {
                return this.FZoneNr;
            }
            set
            {
                this.FZoneNr = value;
            }
        }

        /// <summary>
        /// Replaces the slice array with a new one of ASliceCount default entries, dropping any
        /// slices held before; a negative count makes the array creation throw.
        /// </summary>
        public void SetSliceDimension(int ASliceCount)
        {
            this.FSlices = new Tslice[ASliceCount];
        }

        /// <summary>
        /// Returns the same array as Slices, not a copy.
        /// </summary>
        public Tslice[] GetSlices()
        {
            return this.Slices;
        }
    }
}
