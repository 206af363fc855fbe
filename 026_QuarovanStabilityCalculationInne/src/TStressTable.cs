using System;
using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// TStressTable
    /// </summary>
    public class TStressTable
    {
        /// <summary>
        /// Number of points in the tables
        /// </summary>
        private int FNPoints;

        /// <summary>
        /// Number of tests considered in the tables
        /// </summary>
        private int FNTests;

        /// <summary>
        /// Stress values
        /// </summary>
        private List<double> FSigma = new List<double>();

        /// <summary>
        /// Name of the stress table
        /// </summary>
        private string FStressTableName = string.Empty;

        /// <summary>
        /// Shear stress values
        /// </summary>
        private List<double> FTau = new List<double>();

        /// <summary>
        /// Average shear stress values
        /// </summary>
        private List<double> FTauAvg = new List<double>();

        /// <summary>
        /// Shear stress karakteristic values
        /// </summary>
        private List<double> FTauKar = new List<double>();


        /// <summary>
        /// Initializes a new instance of the <see cref="TStressTable"/> class.
        /// </summary>
        public TStressTable()
        {
            // The constructor leaves all four lists empty with zero points, so every lookup below
            // needs the setters to have filled them first.
            this.InitStressTable();
        }

        /// <summary>
        /// Gets or sets the name of the stress table.
        /// </summary>
        /// <value>The name of the stress table.</value>
        public string StressTableName
        {
            get
            {
                return this.FStressTableName;
            }
            set
            {
                this.SetStressTableName(value);
            }
        }

        /// <summary>
        /// Gets or sets the N points.
        /// </summary>
        /// <value>The N points.</value>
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

        /// <summary>
        /// Gets or sets the N tests.
        /// </summary>
        /// <value>The N tests.</value>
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

        /// <summary>
        /// Gets the tau from stress.
        /// </summary>
        /// <param name="AStress">A stress.</param>
        /// <returns>Ag</returns>
        public double GetTauFromStress(double AStress)
        {
            double result;
            int PointBelow = 1;
            // The search starts at index 1 so that PointBelow - 1 is always a valid lower bound;
            // it needs at least two points, and stops at the last point so the index never runs
            // past the table.
            while ((AStress > this.FSigma[PointBelow]) && (PointBelow < this.FNPoints - 1))
            {
                PointBelow++;
            }

            // Only true when the stress lies beyond the last sigma, so the curve is held flat
            // there instead of being extrapolated.
            if (AStress > this.FSigma[PointBelow])
            {
                // return last one
                result = this.FTau[PointBelow];
            }
            else
            {
                // Linear interpolation between the two bracketing points. With sigma 0 and 10, tau
                // 2 and 7 and a stress of 4, the gradient is 0.5 and the result is 2 + 0.5 * 4 =
                // 4.
                double AGrad = (this.FTau[PointBelow] - this.FTau[PointBelow - 1]) /
                                    (this.FSigma[PointBelow] - this.FSigma[PointBelow - 1]);
                result = this.FTau[PointBelow - 1] + (AGrad * (AStress - this.FSigma[PointBelow - 1]));
            }

            return result;
        }

        /// <summary>
        /// Gets the normal coef of variation.
        /// </summary>
        /// <param name="AStress">A stress.</param>
        /// <returns>Ag</returns>
        public double GetNormalCoefOfVariation(double AStress)
        {
            double result;
            double tauAvg = this.GetTauAverageFromStress(AStress);
            double tauKar = this.GetTauKarakFromStress(AStress);

            // 1.64 is used as the one-sided normal factor linking average and characteristic
            // values, so (avg - kar) / 1.64 gives a standard deviation. With avg 10 and kar 8.36
            // this is 1, and the ratio returned is 0.1.
            result = (tauAvg - tauKar) / 1.64;
            // A zero average at this stress divides by zero, and the result is not checked.
            result = result / tauAvg;
            return result;
        }

        /// <summary>
        /// Gets the log normal coef of variation.
        /// </summary>
        /// <param name="AStress">A stress.</param>
        /// <returns>Ag</returns>
        public double GetLogNormalCoefOfVariation(double AStress)
        {
            double result = 0.0;

            double c;
            double discriminant;
            double sqrtD;
            double disc = -1.0;
            double AVC;
            const double A = -0.5;
            const double B = -1.64;
            double AVarhd;
            double tauAvg = this.GetTauAverageFromStress(AStress);
            double tauKar = this.GetTauKarakFromStress(AStress);
            // A zero characteristic value would make the logarithm infinite, so zero is returned
            // instead.
            if (tauKar == 0.0)
            {
                result = 0.0;
            }
            else
            {
                // This solves -0.5 s^2 - 1.64 s + ln(avg/kar) = 0 for the log standard deviation
                // s, and the root found is squared into a log-variance.
                c = Math.Log(tauAvg / tauKar);

                discriminant = (B * B) - (4.0 * A * c);

                if (discriminant > 0.00001)
                {
                    // Of the two roots this picks the one with the minus sign; both A and the
                    // denominator are negative.
                    disc = (-B - Math.Sqrt(discriminant)) / (2.0 * A);
                }
                else if (Math.Abs(discriminant) < 0.00001)
                {
                    // A discriminant near zero gives one double root.
                    disc = -B / (2.0 * A);
                }
                else if (discriminant < -0.00001)
                {
                    // A clearly negative discriminant has no real root; disc stays at -1, so the
                    // block below is skipped and zero is returned.
                    result = 0.0;
                }

                if (disc >= 0.0)
                {
                    AVarhd = disc * disc;
                    // sqrt(exp(s^2) - 1) turns the log standard deviation into the coefficient of
                    // variation of the lognormal distribution.
                    sqrtD = Math.Exp(AVarhd) - 1;
                    AVC = Math.Sqrt(sqrtD);
                    result = AVC;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets tau with specific index [Af,INdex}.
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <returns>Af</returns>
        public double GetTau(int AIndex)
        {
            double result;
            if ((AIndex >= 0) && (AIndex < this.FTau.Count))
            {
                result = this.FTau[AIndex];
            }
            else
            {
                // Out-of-range indices give -1 rather than throwing, so callers cannot tell this
                // apart from a stored -1.
                result = -1.0;
            }

            return result;
        }

        /// <summary>
        /// Gets tau average with specific index [Af,INdex}.
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <returns>Af</returns>
        public double GetTauAverage(int AIndex)
        {
            double result;
            if ((AIndex >= 0) && (AIndex < this.FTauAvg.Count))
            {
                result = this.FTauAvg[AIndex];
            }
            else
            {
                result = -1.0;
            }

            return result;
        }

        /// <summary>
        /// Gets tau karakteristik with specific index [Af,INdex}.
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <returns>Af</returns>
        public double GetTauKarakteristik(int AIndex)
        {
            double result;
            if ((AIndex >= 0) && (AIndex < this.FTauKar.Count))
            {
                result = this.FTauKar[AIndex];
            }
            else
            {
                result = -1.0;
            }

            return result;
        }

        /// <summary>
        /// Gets sigma with specific index [Af,INdex}.
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <returns>Af</returns>
        public double GetSigma(int AIndex)
        {
            double result;
            if ((AIndex >= 0) && (AIndex < this.FSigma.Count))
            {
                result = this.FSigma[AIndex];
            }
            else
            {
                result = -1.0;
            }

            return result;
        }

        /// <summary>
        /// Sets tau [AIndex, AValue].
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <param name="AValue">A value.</param>
        public void SetTau(int AIndex, double AValue)
        {
            if ((AIndex >= 0) && (AIndex < this.FTau.Count))
            {
                this.FTau[AIndex] = AValue;
            }
            else if (AIndex <= this.FTau.Count)
            {
                // Every setter overwrites the shared point count, so the count follows whichever
                // list was extended last.
                this.FNPoints = AIndex + 1;
                this.FTau.Add(AValue);
            }
        }

        /// <summary>
        /// Sets tau karakteristik [AIndex, AValue].
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <param name="AValue">A value.</param>
        public void SetTauKarakteristik(int AIndex, double AValue)
        {
            if ((AIndex >= 0) && (AIndex < this.FTauKar.Count))
            {
                this.FTauKar[AIndex] = AValue;
            }
            else if (AIndex <= this.FTauKar.Count)
            {
                this.FNPoints = AIndex + 1;
                this.FTauKar.Add(AValue);
            }
        }

        /// <summary>
        /// Sets tau average [AIndex, AValue].
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <param name="AValue">A value.</param>
        public void SetTauAverage(int AIndex, double AValue)
        {
            if ((AIndex >= 0) && (AIndex < this.FTauAvg.Count))
            {
                this.FTauAvg[AIndex] = AValue;
            }
            else if (AIndex <= this.FTauAvg.Count)
            {
                this.FNPoints = AIndex + 1;
                this.FTauAvg.Add(AValue);
            }
        }

        /// <summary>
        /// Sets the sigma [AIndex, AValue].
        /// </summary>
        /// <param name="AIndex">Index.</param>
        /// <param name="AValue">A value.</param>
        public void SetSigma(int AIndex, double AValue)
        {
            if ((AIndex >= 0) && (AIndex < this.FSigma.Count))
            {
                this.FSigma[AIndex] = AValue;
            }
            else if (AIndex <= this.FSigma.Count)
            {
                this.FNPoints = AIndex + 1;
                this.FSigma.Add(AValue);
            }
        }

        /// <summary>
        /// Calculates Pseudo shear for value specified [ANumpoint,APSefoFac]. 
        /// </summary>
        /// <param name="ANumPoint">Number of point.</param>
        /// <param name="APseudoFac">Pseudo factor.</param>
        /// <returns>Af</returns>
        public double Tau_Pseudo(int ANumPoint, double APseudoFac)
        {
            double result;
            // With a zero pseudo factor, or a characteristic value of about zero (which would be a
            // divisor), the plain tau is returned unchanged.
            if ((Math.Abs(APseudoFac) < 1e-006) || (this.FTauKar[ANumPoint] < 0.00001))
            {
                result = this.FTau[ANumPoint];
            }
            else
            {
                // The pseudo factor moves between average (factor 0) and characteristic (factor
                // 1), and the result scales tau by that value over kar. With avg 10, kar 8, tau 6
                // and factor 0.5, this is 9 * 6 / 8 = 6.75.
                double AInterpol = APseudoFac * (this.FTauAvg[ANumPoint] - this.FTauKar[ANumPoint]);
                AInterpol = this.FTauAvg[ANumPoint] - AInterpol;
                result = (AInterpol * this.FTau[ANumPoint]) / this.FTauKar[ANumPoint];
            }

            return result;
        }

        /// <summary>
        /// Calculates the specified [AEffStress,APoint].
        /// </summary>
        /// <param name="AEffStress">A eff stress.</param>
        /// <param name="APoint">A point.</param>
        /// <returns>Af</returns>
        public double Delta(double AEffStress, int APoint)
        {
            double result;
            double ASigmaLoc;
            // Points past the last index use the spread between average and characteristic at the
            // final point, with no slope.
            if (APoint > this.FNPoints - 1)
            {
                // point above heighest
                result = this.FTauAvg[this.FNPoints - 1] - this.FTauKar[this.FNPoints - 1];
            }
            else
            {
                // APoint must be at least 1 here, or the lower index goes out of range.
                double delta1 = this.FTauAvg[APoint - 1] - this.FTauKar[APoint - 1];
                double delta2 = this.FTauAvg[APoint] - this.FTauKar[APoint];
                double slope = (delta2 - delta1) / (this.FSigma[APoint] - this.FSigma[APoint - 1]);
                // The offset is taken from the upper point, so the line is extrapolated from
                // delta2 instead of the lower point.
                ASigmaLoc = AEffStress - this.FSigma[APoint];
                result = delta2 + (slope * ASigmaLoc);
            }

            return result;
        }

        /// <summary>
        /// Gets the coh phi [ASalfa,APseudoFac,out ACoh,out APhi, out APoint].
        /// </summary>
        /// <param name="ASalfa">A salfa.</param>
        /// <param name="APseudoFac">A pseudo fac.</param>
        /// <param name="ACoh">A coh.</param>
        /// <param name="APhi">A phi.</param>
        /// <param name="APoint">A point.</param>
        public void GetCohPhi(double ASalfa, double APseudoFac, ref double ACoh, ref double APhi, ref int APoint)
        {
            // determine in what point to start with in finding tan phi and Kohesion
            APoint = 1;

            // stresses
            while ((ASalfa > this.FSigma[APoint]) && (APoint < this.FNPoints - 1))
            {
                APoint = APoint + 1;
            }

            // A stress above the whole table gives a purely cohesive strength at the last point,
            // with phi equal to zero.
            if (ASalfa > this.FSigma[APoint])
            {
                ACoh = this.Tau_Pseudo(this.FNPoints - 1, APseudoFac);
                APhi = 0.0;
            }
            else
            {
                double AGrad = (this.Tau_Pseudo(APoint, APseudoFac) - this.Tau_Pseudo(APoint - 1, APseudoFac)) /
                                (this.FSigma[APoint] - this.FSigma[APoint - 1]);
                // The angle is returned in degrees, and the cohesion is the intercept of the
                // segment line at zero stress.
                APhi = Math.Atan(AGrad) * (180.0 / Math.PI);
                ACoh = this.Tau_Pseudo(APoint, APseudoFac) - (AGrad * this.FSigma[APoint]);
            }
        }

        /// <summary>
        /// Gets the coh phi design [ASalfa, out ACoh, out APhi, AFactor, out APoint].
        /// </summary>
        /// <param name="ASalfa">A salfa.</param>
        /// <param name="ACoh">A coh.</param>
        /// <param name="APhi">A phi.</param>
        /// <param name="AFactor">A factor.</param>
        /// <param name="APoint">A point.</param>
        public void GetCohPhiDesign(double ASalfa, ref double ACoh, ref double APhi, double AFactor, ref int APoint)
        {
            // determine in what point to start with in finding tan phi and Kohesion
            APoint = 1;

            // stresses
            while ((ASalfa > this.FSigma[APoint]) && (APoint < this.FNPoints - 1))
            {
                APoint = APoint + 1;
            }

            if (ASalfa > this.FSigma[APoint])
            {
                // Unlike GetCohPhi this uses the point the search stopped on, which is the last
                // point only because the loop stops there.
                ACoh = AFactor * this.FTau[APoint];
                APhi = 0.0;
            }
            else
            {
                // The factor scales both the slope and the tau value, so the cohesion intercept is
                // also scaled by the factor.
                double AGrad = AFactor * (this.FTau[APoint] - this.FTau[APoint - 1]) /
                                        (this.FSigma[APoint] - this.FSigma[APoint - 1]);
                APhi = Math.Atan(AGrad) * (180.0 / Math.PI);
                ACoh = (AFactor * this.FTau[APoint]) - (AGrad * this.FSigma[APoint]);
            }
        }

        /// <summary>
        /// Gets the coh phi avg [ASalfa, out ACoh, out APhi, AFactor, out APoint].
        /// </summary>
        /// <param name="ASalfa">A salfa.</param>
        /// <param name="ACoh">A coh.</param>
        /// <param name="APhi">A phi.</param>
        /// <param name="AFactor">A factor.</param>
        /// <param name="APoint">A point.</param>
        public void GetCohPhiAvg(double ASalfa, ref double ACoh, ref double APhi, double AFactor, ref int APoint)
        {
            // determine in what point to start with in finding tan phi and Kohesion
            APoint = 1;

            // stresses
            while ((ASalfa > this.FSigma[APoint]) && (APoint < this.FNPoints - 1))
            {
                APoint = APoint + 1;
            }

            if (ASalfa > this.FSigma[APoint])
            {
                ACoh = AFactor * this.FTauAvg[APoint];
                APhi = 0.0;
            }
            else
            {
                double AGrad = AFactor * (this.FTauAvg[APoint] - this.FTauAvg[APoint - 1]) /
                                        (this.FSigma[APoint] - this.FSigma[APoint - 1]);
                APhi = Math.Atan(AGrad) * (180.0 / Math.PI);
                ACoh = (AFactor * this.FTauAvg[APoint]) - (AGrad * this.FSigma[APoint]);
            }
        }

        /// <summary>
        /// Determines whether this instance is valid [APseudo].
        /// </summary>
        /// <param name="APseudo">if set to <c>true</c> [A pseudo].</param>
        /// <returns>Af</returns>
        public string IsValid(bool APseudo)
        {
            string result;
            string AMsg = "";
            bool sigas;
            bool sigkar;
            bool sigavg;
            bool asd;

            // sigma values only false if points are smaller than last one
            sigas = true;
            sigkar = true;
            sigavg = true;
            asd = true;

            // All four lists must have exactly FNPoints entries. Because the setters overwrite the
            // count, lists of unequal length are caught here.
            bool Valid = (this.FSigma.Count == this.FNPoints) && (this.FTau.Count == this.FNPoints) &&
                               (this.FTauKar.Count == this.FNPoints) && (this.FTauAvg.Count == this.FNPoints);

            if (!Valid)
            {
                AMsg = AMsg + "Dimensions in stresstable are not equal " + '\r';
            }

            // GetSigma returns -1 when the list is empty, so an empty table is also reported as
            // having a non-zero first sigma.
            if (Math.Abs(this.GetSigma(0)) >= 0.001)
            {
                AMsg = AMsg + "First sigma value is not zero " + '\r';
            }

            // The loop indexes the lists up to FNPoints - 1, so it only runs when the dimensions
            // are equal.
            for (int i = 1; Valid && i <= this.FNPoints - 1; i++)
            {
                // Tau may stay level within a tolerance of -0.001, but sigma has to rise by more
                // than 0.001 between points.
                sigas = sigas && ((this.FTau[i] - this.FTau[i - 1]) > -0.001);
                if (APseudo)
                {
                    sigkar = sigkar && ((this.FTauKar[i] - this.FTauKar[i - 1]) > -0.001);
                    sigavg = sigavg && ((this.FTauAvg[i] - this.FTauAvg[i - 1]) > -0.001);
                }

                asd = asd && ((this.FSigma[i] - this.FSigma[i - 1]) > 0.001);
            }

            if (!sigas)
            {
                AMsg = AMsg + "Values Tau are not increasing " + '\r';
            }

            if (APseudo)
            {
                if (!(sigkar && sigavg))
                {
                    AMsg = AMsg + "Values Tau karacteristic and /or average are not increasing " + '\r';
                }
            }

            if (!asd)
            {
                AMsg = AMsg + "Values Sigma are not increasing " + '\r';
            }

            if (this.FNPoints == 1)
            {
                AMsg = AMsg + "Table has only 1 point " + '\r';
            }

            // An empty string means the table is valid; otherwise the messages are joined
            // together, each ending in a carriage return.
            result = AMsg;
            return result;
        }

        /// <summary>
        /// Gets the tau average from stress [AStress].
        /// </summary>
        /// <param name="AStress">A stress.</param>
        /// <returns>Ag</returns>
        private double GetTauAverageFromStress(double AStress)
        {
            double result;
            int pointBelow = 1;
            while ((AStress > this.FSigma[pointBelow]) && (pointBelow < this.FNPoints - 1))
            {
                pointBelow++;
            }

            if (AStress > this.FSigma[pointBelow])
            {
                // return last one
                result = this.FTauAvg[pointBelow];
            }
            else
            {
                double grad = (this.FTauAvg[pointBelow] - this.FTauAvg[pointBelow - 1]) /
                              (this.FSigma[pointBelow] - this.FSigma[pointBelow - 1]);
                result = this.FTauAvg[pointBelow - 1] + (grad * (AStress - this.FSigma[pointBelow - 1]));
            }

            return result;
        }

        /// <summary>
        /// Gets the tau karak from stress [AStress].
        /// </summary>
        /// <param name="AStress">A stress.</param>
        /// <returns>Ag</returns>
        private double GetTauKarakFromStress(double AStress)
        {
            double result;
            int pointBelow = 1;
            while ((AStress > this.FSigma[pointBelow]) && (pointBelow < this.FNPoints - 1))
            {
                pointBelow++;
            }

            if (AStress > this.FSigma[pointBelow])
            {
                result = this.FTauKar[pointBelow];
            }
            else
            {
                double grad = (this.FTauKar[pointBelow] - this.FTauKar[pointBelow - 1]) /
                                    (this.FSigma[pointBelow] - this.FSigma[pointBelow - 1]);
                result = this.FTauKar[pointBelow - 1] + (grad * (AStress - this.FSigma[pointBelow - 1]));
            }

            return result;
        }

        /// <summary>
        /// Sets the name of the stress table.
        /// </summary>
        /// <param name="AName">A name.</param>
        private void SetStressTableName(string AName)
        {
            this.FStressTableName = AName;
        }

        /// <summary>
        /// Initializes the stress table.
        /// </summary>
        private void InitStressTable()
        {
            this.FNPoints = 0;
            this.FStressTableName = "";
            this.FNTests = 0;
        }
    }
}
