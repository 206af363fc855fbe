using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// ShearStressTable: for calculating the Nail Bearing Force
    /// </summary>
    public class TShearStressTable
    {
        /// <summary>
        /// NPoints is kept apart from the list lengths; SetDistance and SetSigma reset it to the
        /// last appended index plus one, and IsValid reports when the counts disagree.
        /// </summary>
        private int nPoints;
        private List<double> distance = new List<double>();

        private string shearStressTableName = string.Empty;
        private List<double> sigma = new List<double>();

        /// <summary>
        /// Constructor
        /// </summary>
        public TShearStressTable()
        {
            InitShearStressTable();
        }

        /// <summary>
        /// Get/Set name of ShearStressTable
        /// </summary>
        public string ShearStressTableName
        {
            get { return shearStressTableName; }
            set { shearStressTableName = value; }
        }

        /// <summary>
        /// Get/Set NPoints
        /// </summary>
        public int NPoints
        {
            get { return nPoints; }
            set { nPoints = value; }
        }

        /// <summary>
        /// Get the distance at a certain index
        /// </summary>
        /// <param name="aIndex">The index</param>
        /// <returns>The distance</returns>
        public double GetDistance(int aIndex)
        {
            double result;
            // An index outside the table returns -1 rather than throwing, so callers cannot tell a
            // stored -1 from a missing point.
            if ((aIndex >= 0) && (aIndex < distance.Count))
            {
                result = distance[aIndex];
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Get the sigma at a certain index
        /// </summary>
        /// <param name="aIndex">The index</param>
        /// <returns>The Sigma</returns>
        public double GetSigma(int aIndex)
        {
            double result;
            if ((aIndex >= 0) && (aIndex < sigma.Count))
            {
                result = sigma[aIndex];
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Set distance at a certain index
        /// </summary>
        /// <param name="aIndex">The index</param>
        /// <param name="aValue">The distance</param>
        public void SetDistance(int aIndex, double aValue)
        {
            // Writing at exactly Count appends; any larger index is silently ignored, so points
            // must be filled in order from index 0.
            if ((aIndex >= 0) && (aIndex < distance.Count))
            {
                distance[aIndex] = aValue;
            }
            else
            {
                if (aIndex <= distance.Count)
                {
                    // Either list appending moves nPoints, so after filling distance then sigma
                    // both must have the same length for the table to count as valid.
                    nPoints = aIndex + 1;
                    distance.Add(aValue);
                }
            }
        }

        /// <summary>
        /// Set Sigma at a certain index
        /// </summary>
        /// <param name="aIndex">The index</param>
        /// <param name="aValue">The distance</param>
        public void SetSigma(int aIndex, double aValue)
        {
            if ((aIndex >= 0) && (aIndex < sigma.Count))
            {
                sigma[aIndex] = aValue;
            }
            else
            {
                if (aIndex <= sigma.Count)
                {
                    nPoints = aIndex + 1;
                    sigma.Add(aValue);
                }
            }
        }

        /// <summary>
        /// Check whether the table is valid
        /// </summary>
        /// <param name="aPseudo">Pseudo?</param>
        /// <returns>Validation result</returns>
        public string IsValid(bool aPseudo)
        {
            // Returns an empty string when the table passes; otherwise each failed check adds one
            // message ending in a carriage return.
            string isValid = string.Empty;

            bool increasing = true;

            bool testResult = (this.sigma.Count == this.nPoints) && (this.distance.Count == this.nPoints);
            if (!testResult)
            {
                isValid = isValid + "Dimensions in shearstresstable are not equal " + (char)(13);
            }

            // On an empty table GetSigma(0) returns -1, so this check also fires when there are no
            // points.
            if (Math.Abs(this.GetSigma(0)) >= 0.001)
            {
                isValid = isValid + "First sigma value is not zero " + (char)(13);
            }

            // Each sigma must exceed the previous one by more than 0.001; equal or falling
            // neighbours fail the check.
            for (int i = 1; i <= Math.Min(nPoints, sigma.Count) - 1; i++)
            {
                // Indexes sigma directly up to the smaller of nPoints and sigma.Count, minus one.
                increasing = increasing && sigma[i] - sigma[i - 1] > 0.001;
            }
            if (!increasing)
            {
                isValid = isValid + "Values Sigma are not increasing " + (char)(13);
            }

            if (nPoints == 1)
            {
                isValid = isValid + "Table has only 1 point " + (char)(13);
            }
            return isValid;
        }

        /// <summary>
        /// Copy method
        /// </summary>
        /// <param name="copy">Curve to copy from</param>
        public void Copy(TShearStressTable copy)
        {
            if (copy == null)
                return;

            ShearStressTableName = copy.ShearStressTableName;
            NPoints = copy.NPoints;

            // The lists are replaced rather than cleared so that, when a table is copied from
            // itself, the source values are read from the old lists.
            this.sigma = new List<double>();
            this.distance = new List<double>();

            for (int i = 0; i < copy.NPoints; i++)
            {
                // Out-of-range points in the source read as -1 and are copied as that value.
                SetDistance(i, copy.GetDistance(i));
                SetSigma(i, copy.GetSigma(i));
            }
        }

        /// <summary>
        /// Retrieve Y coordinate at given x
        /// </summary>
        /// <param name="ax">The X coordinate</param>
        /// <returns>The Y coordinate at given x</returns>
        public double RetrieveYatX(double ax)
        {
            // Linear interpolation of sigma over distance; an empty table gives 0 and a single
            // point gives that point's sigma for any x.
            double result = 0;
            if (distance.Count > 1)
            {
                // Starts at 1 so the segment is always [i-1, i]; an x below the first distance is
                // extrapolated from the first segment.
                int i = 1;
                while (i < distance.Count - 1 && ax > this.distance[i])
                {
                    i = i + 1;
                }

                // Beyond the last distance the last sigma is held constant. Example: distances
                // 0,2,4 with sigma 0,10,20 give 15 at x=3 and 20 at x=6.
                if (ax > this.distance[i])
                {
                    result = this.sigma[i];
                }
                else
                {
                    result = Quarovan.Mathematics.Routines2D.LinInpolY(this.distance[i - 1], this.sigma[i - 1], this.distance[i], this.sigma[i], ax);
                }
            }
            else if (distance.Count == 1)
            {
                result = sigma[0];
            }
            return result;
        }

        /// <summary>
        /// Init the table
        /// </summary>
        private void InitShearStressTable()
        {
            nPoints = 0;
            shearStressTableName = "";
        }
    }
}
