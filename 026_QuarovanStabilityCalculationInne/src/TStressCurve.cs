/*
 * A value-type record of a zone's stress data: a table name, point and test counts, and the Sigma,
 * Tau, TauAvg and TauKar arrays. Each property reads or writes its backing field directly, with no
 * checks, so NPoints and NTests are not tied to any array length. Copying the struct copies the
 * counts and the name, but the arrays are references, so every copy shares the same arrays. A
 * default instance has null arrays and a null name.
 */
namespace Quarovan.Stability.Calculation.Inner
{

    /// <summary>
    /// Deze structure beschrijft spanningen van een zone
    /// </summary>
    public struct TStressCurve
    {
        private int FNPoints;
        private int FNTests;
        private double[] FSigma;
        private string FStressTableName;
        private double[] FTau;
        private double[] FTauAvg;
        private double[] FTauKar;

        public int NTests
        {
            get
            {
                return this.FNTests;
            }
            set
            {
                this.FNTests = value;
            }
        }

        public string StressTableName
        {
            get
            {
                return this.FStressTableName;
            }
            set
            {
                this.FStressTableName = value;
            }
        }

        public int NPoints
        {
            get
            {
                return this.FNPoints;
            }
            set
            {
                this.FNPoints = value;
            }
        }

        public double[] Sigma
        {
            get
            {
                return this.FSigma;
            }
            set
            {
                this.FSigma = value;
            }
        }

        public double[] Tau
        {
            get
            {
                return this.FTau;
            }
            set
            {
                this.FTau = value;
            }
        }

        public double[] TauAvg
        {
            get
            {
                return this.FTauAvg;
            }
            set
            {
                this.FTauAvg = value;
            }
        }

        public double[] TauKar
        {
            get
            {
                return this.FTauKar;
            }
            set
            {
                this.FTauKar = value;
            }
        }
    }
}
