/*
 * Holds one soil's named parameters as a mutable value type. Each public property reads or writes
 * exactly one private backing field with no checks, conversion or derived state, so a set value
 * comes back unchanged and no call order is needed.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// As a struct, assigning or passing a Soil copies its fields, so setting a property on a copy
    /// taken from a list or another property leaves the stored Soil unchanged; read it, change it,
    /// then write it back.
    /// </summary>
    public struct Soil
    {
        /// <summary>
        /// In default(Soil), Name is null and every double property is zero, so code reading an
        /// unset Soil must handle a null Name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.fName;
            }

            set
            {
                this.fName = value;
            }
        }

        /// <summary>
        /// Setters accept any double, including negative values, NaN and infinity; any range check
        /// must happen in the caller.
        /// </summary>
        public double GamDry
        {
            get
            {
                return this.fGamDry;
            }

            set
            {
                this.fGamDry = value;
            }
        }

        public double GamWet
        {
            get
            {
                return this.fGamWet;
            }

            set
            {
                this.fGamWet = value;
            }
        }

        public ShearStrengthModel MaterialStrength
        {
            get
            {
                return this.fMaterialStrength;
            }

            set
            {
                this.fMaterialStrength = value;
            }
        }

        public double Cohesion
        {
            get
            {
                return this.fCohesion;
            }

            set
            {
                this.fCohesion = value;
            }
        }

        public double Phi
        {
            get
            {
                return this.fPhi;
            }

            set
            {
                this.fPhi = value;
            }
        }

        public double RatioCuPc
        {
            get
            {
                return this.fRatioCuPc;
            }

            set
            {
                this.fRatioCuPc = value;
            }
        }

        public double POP
        {
            get
            {
                return this.FPOP;
            }

            set
            {
                this.FPOP = value;
            }
        }

        public double CuBottom
        {
            get
            {
                return this.FCuBottom;
            }

            set
            {
                this.FCuBottom = value;
            }
        }

        public double CuGradient
        {
            get
            {
                return this.FCuGradient;
            }

            set
            {
                this.FCuGradient = value;
            }
        }

        public TStressCurve StressCurve
        {
            get
            {
                return this.FStressCurve;
            }

            set
            {
                this.FStressCurve = value;
            }
        }

        /// <summary>
        /// Each backing field is touched only by its own property's accessors.
        /// </summary>
        private string fName;

        private double fGamDry;

        private double fGamWet;

        private ShearStrengthModel fMaterialStrength;

        private double fCohesion;

        private double fPhi;

        private double fRatioCuPc;

        private double FPOP;

        private double FCuBottom;

        private double FCuGradient;

        private TStressCurve FStressCurve;
    }
}
