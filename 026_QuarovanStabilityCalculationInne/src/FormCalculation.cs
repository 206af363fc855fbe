/*
 * Holds a set of numeric constants and two static validity checks. Each check returns 0 when a
 * combination of code and value is accepted, and a fixed nonzero code otherwise. YPruefcheck picks
 * the allowed values of V from the range that Ic falls in. verwachtingCheck accepts some values of
 * V outright and others only after testing entry i of ex, sometimes against rows of vp.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    public class FormCalculation
    {
        public const double CEMIN = 7.94E-37;
        public const double CEMAX = 2.08E+36;
        public const double CEMAX4 = 1.2E+09;
        public const double COGEN = 2.18E-11;
        public const double COMPI = 3.1415926536;
        public const double CFIX2 = 0.01;
        public const double CFIX4 = 0.0001;
        public const double CEXP1 = 12.9;
        public const double CEXP2 = 83.1;
        public const double CEXP3 = 4.42;
        public const double CEMIN2 = 8.19E-19;
        public const double CEMIN3 = 9.26E-13;
        public const double CONE1 = 6.85;
        public const double COGE27 = 0.0009;
        public const double COGE3 = 0.000279;
        public const double COGE23 = 0.0000000781;
        public const double COGE8 = 0.00000000296;
        public const double COGE14 = 1.19E-15;

        /// <summary>
        /// Returns 0 when V is allowed for Ic and 111000 otherwise. Ic of 300 or 400 accepts only V
        /// of 2, 3 or 10; any other Ic below 700 accepts V from 1 to 10 inclusive; Ic of 700 or
        /// more accepts only 96 to 99. Example: Ic = 500, V = 10 gives 0. Ic = 300, V = 5 gives
        /// 111000 even though 5 lies in 1..10, because the 300/400 test is checked first.
        /// </summary>
        public static int YPruefcheck(int Ic, int V)
        {
            // Starts as the rejection code, so every path that does not set 0 returns it.
            int YPruefcheckRet = 111000;
            if ((Ic == 300) || (Ic == 400))
            {
                int stateVar = V;
                if (stateVar == 2)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else if (stateVar == 3)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else if (stateVar == 10)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else
                {
                    return YPruefcheckRet;
                }

            }
            else if (Ic < 700)
            {
                if ((V >= 1) && (V <= 10))
                {
                    YPruefcheckRet = 0;
                }

            }
            else
            {
                int stateVar = V;
                if (stateVar == 96)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else if (stateVar == 97)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else if (stateVar == 98)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }
                else if (stateVar == 99)
                {
                    YPruefcheckRet = 0;
                    return YPruefcheckRet;
                }

            }

            return YPruefcheckRet;
        }

        /// <summary>
        /// Returns 0 when V is accepted for item i and 113000 otherwise. The index i is one-based,
        /// since the code reads ex[i - 1] and vp[k][i - 1], so i must be at least 1, and vp needs
        /// at least four rows when V is 6 to 10. V of 1, 2, 4, 7 and 96 to 99 pass without reading
        /// the arrays, and any V not listed is rejected.
        /// </summary>
        public static int verwachtingCheck(int i, double[] ex, double[][] vp, int V)
        {
            int verwachtingCheckRet = 113000;
            int stateVar = V;
            if (stateVar == 1)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 2)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 3)
            {
                // V of 3 and 5 need a strictly positive ex value; zero or a negative value is
                // rejected.
                if (ex[i - 1] > 0)
                {
                    verwachtingCheckRet = 0;
                }

            }
            else if (stateVar == 4)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 5)
            {
                if (ex[i - 1] > 0)
                {
                    verwachtingCheckRet = 0;
                }

            }
            else if (stateVar == 6)
            {
                // V of 6 needs ex in the half-open range (vp[2], vp[3]]. With vp[2] = 1 and vp[3]
                // = 4, ex = 4 passes but ex = 1 fails.
                if ((ex[i - 1] > vp[2][i - 1]) && (ex[i - 1] <= vp[3][i - 1]))
                {
                    verwachtingCheckRet = 0;
                }

            }
            else if (stateVar == 7)
            {
                verwachtingCheckRet = 0;
            }
            else if ((stateVar == 8) || (stateVar == 9) || (stateVar == 10))
            {
                // V of 8, 9 and 10 need ex strictly above vp[2] only, with no upper bound.
                if (ex[i - 1] > vp[2][i - 1])
                {
                    verwachtingCheckRet = 0;
                }

            }
            else if (stateVar == 96)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 97)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 98)
            {
                verwachtingCheckRet = 0;
            }
            else if (stateVar == 99)
            {
                verwachtingCheckRet = 0;
            }

            return verwachtingCheckRet;
        }
    }
}
