/*
 * Holds the outcome of one slip circle calculation: method, centre, radius, stability factor, the
 * separate moment totals, zone number, per-slice data and geotextile results. The class only
 * stores what callers set through its properties. It calculates nothing and keeps no relation
 * between the moments and the stability factor. TCircleResults has only an empty constructor.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using System.Collections.Generic;

    public class TCircleResult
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

        /// <summary>
        /// Set either directly through Slices or by SetSliceDimension; it is null until one of them
        /// runs.
        /// </summary>
        protected Tslice[] FSlices;

        protected double FSoilMoment;

        protected double FStabilityFactor;

        protected double FTextileMoment;

        protected double FWatermoment;

        protected double FXCenterPoint;

        protected double FZCenterPoint;

        protected int FZoneNr;

        /// <summary>
        /// Leaves all numbers at zero, CalcMethod at its default value and both collections null.
        /// </summary>
        public TCircleResult()
        {
        }

        public TCalculationTypeSet CalcMethod
        {
            get { return FCalcMethod; }
            set { FCalcMethod = value; }
        }

        public Tslice[] Slices
        {
            get { return FSlices; }
            set { FSlices = value; }
        }

        public double XCenterPoint
        {
            get { return FXCenterPoint; }
            set { FXCenterPoint = value; }
        }

        public double ZCenterPoint
        {
            get { return FZCenterPoint; }
            set { FZCenterPoint = value; }
        }

        public double Radius
        {
            get { return FRadius; }
            set { FRadius = value; }
        }

        public double StabilityFactor
        {
            get { return FStabilityFactor; }
            set { FStabilityFactor = value; }
        }

        public double SoilMoment
        {
            get { return FSoilMoment; }
            set { FSoilMoment = value; }
        }

        public double Watermoment
        {
            get { return FWatermoment; }
            set { FWatermoment = value; }
        }

        public double ResistingMomUniterated
        {
            get { return FResistingMomUniterated; }
            set { FResistingMomUniterated = value; }
        }

        public double ResistingMom
        {
            get { return FResistingMom; }
            set { FResistingMom = value; }
        }

        public double TextileMoment
        {
            get { return FTextileMoment; }
            set { FTextileMoment = value; }
        }

        public double NailMoment
        {
            get { return FNailMoment; }
            set { FNailMoment = value; }
        }

        public double DrivingMoment
        {
            get { return FDrivingMoment; }
            set { FDrivingMoment = value; }
        }

        public double EndsectionMom
        {
            get { return FEndsectionMom; }
            set { FEndsectionMom = value; }
        }

        public double LoadMoment
        {
            get { return FLoadMoment; }
            set { FLoadMoment = value; }
        }

        public double HorQuakeMom
        {
            get { return FHorQuakeMom; }
            set { FHorQuakeMom = value; }
        }

        public int ZoneNr
        {
            get { return FZoneNr; }
            set { FZoneNr = value; }
        }

        /// <summary>
        /// An auto-property without an initializer, so it is null until a caller assigns a list.
        /// </summary>
        public List<TGeotextiles> GeotextileResults { get; set; }

        /// <summary>
        /// Replaces any earlier slice array with a new one of ASliceCount entries, each at the
        /// default value of Tslice. A negative count makes the array creation throw.
        /// </summary>
        public void SetSliceDimension(int ASliceCount)
        {
            FSlices = new Tslice[ASliceCount];
        }

        /// <summary>
        /// Returns the same array that Slices holds, not a copy, so changing an entry through it
        /// changes this result.
        /// </summary>
        public Tslice[] GetSlices()
        {
            Tslice[] Result = Slices;
            return Result;
        }
    }

    public class TCircleResults
    {
        public TCircleResults()
        {

        }
    }
}
