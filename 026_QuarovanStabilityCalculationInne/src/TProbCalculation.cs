/*
 * Runs the FORM4 routine of TDForm4 when IsForm is set, and turns that routine's numeric error
 * codes into messages. Callers set ZFunction and the flags, then call StartCalculation. It creates
 * a solver, hands it ZFunction as GG and forwards every array and ref output to FORM4. On code
 * 300000 the ref outputs Beta, x and u are replaced by the solver's MinBeta, MinEX and MinU.
 * GetFormError maps the ierror returned there to a text from Strings.
 */
using System;
using System.IO;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;

namespace Quarovan.Stability.Calculation.Inner
{
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------

    public class TProbCalculation
    {
        private bool FIsDars;
        private bool FIsFOSM;
        private bool FIsForm;
        private bool FIsMonteCarlo;
        private bool FIsTestDump;
        private double[] FMeasurementTimes;
        private TPredictionEvent[] FOnPrediction;
        private TProbProgessEvent FOnProbProgress;

        // Probabilistic analysis with measurements
        private TMatrix FParameterCovarianceUpdate = null;
        private double FStdReading;
        private string FTestFileName = string.Empty;
        //-----------------------------------------------------------------------
        public TZfunctiePointerType ZFunction;
        public TZfunctieBoundPointerType ZFunctionBound;

        //-----------------------------------------------------------------------
        public TProbCalculation()
        {
        }

        public bool IsTestDump { get { return FIsTestDump; } set { FIsTestDump = value; } }
        public string TestFileName { get { return FTestFileName; } set { FTestFileName = value; } }
        public double[] MeasurementTimes { get { return FMeasurementTimes; } set { FMeasurementTimes = value; } }
        public TMatrix ParameterCovarianceUpdate { get { return FParameterCovarianceUpdate; } set { FParameterCovarianceUpdate = value; } }
        public double StdReading { get { return FStdReading; } set { FStdReading = value; } }

        //-----------------------------------------------------------------------
        public bool IsMonteCarlo { get { return FIsMonteCarlo; } set { FIsMonteCarlo = value; } }
        public bool IsForm { get { return FIsForm; } set { FIsForm = value; } }
        public bool IsFOSM { get { return FIsFOSM; } set { FIsFOSM = value; } }
        public bool IsDars { get { return FIsDars; } set { FIsDars = value; } }
        public TPredictionEvent[] OnPrediction { get { return FOnPrediction; } set { FOnPrediction = value; } }
        public TProbProgessEvent OnProbProgress { get { return FOnProbProgress; } set { FOnProbProgress = value; } }

        //----------------------------------------------------------------------
        public void StartCalculation(int NTot, int[] Verdeling, double[] Ex, double[] Sx,
            ref double[][] Vp, ref double[][] Covariantie, int NumCor, double[][] Eivec, int NumEivec, ref double StuurPar,
            ref double Beta, ref double[] x, ref double[] u, ref double[] zes, ref int ierror, ref int izs)
        {
            try
            {
                // Only IsForm selects work here; when it is false the method returns and every ref
                // argument keeps the value the caller passed.
                if (IsForm)
                {
                    // A new TDForm4 is made on each call, so the Min values read after FORM4 come
                    // from this run alone.
                    TDForm4 lDForm = new TDForm4();
                    // The delegate reference is copied into GG, so the solver gets whatever
                    // ZFunction holds at call time, and reassigning ZFunction later does not reach
                    // this instance.
                    lDForm.GG = ZFunction;

                    try
                    {
                        // FORM4 fills Beta, x, u, zes, ierror and izs. Vp and Covariantie are also
                        // passed by ref, so it may replace them too.
                        lDForm.FORM4(NTot, Verdeling, Ex, Sx, ref Vp, ref Covariantie, NumCor, Eivec, NumEivec,
                               ref StuurPar, ref Beta, ref x, ref u, ref zes, ref ierror, ref izs);
                    }
                    catch (Exception E)
                    {
                        String S = E.Message;
                        throw E;
                    }

                    // For code 300000, the no-convergence code in GetFormError, ierror is left as
                    // it is, but Beta, x and u are overwritten with the solver's Min values.
                    if (ierror == 300000)
                    {
                        Beta = lDForm.MinBeta;
                        // Clone gives the caller new arrays, so x and u do not share storage with
                        // the solver's MinEX and MinU.
                        x = (double[])lDForm.MinEX.Clone();
                        u = (double[])lDForm.MinU.Clone();
                    }
                }
            }
            catch (Exception E)
            {
                String S = E.Message;
                throw E;
            }
        }

        public void StartUncertaintyBoundCalculation(int NTot, int[] Verdeling, double[] Ex, double[] Sx,
            ref double[] Vp, ref double[] Covariantie, int NumCor, double[] Eivec, int NumEivec, ref double StuurPar,
            ref double Beta, ref double[] x, ref double[] u, ref TBoundCalculationRec[] ABoundValues,
            ref TExceedingRec[] AExceeding, ref TExceedingRec[] AExceedingBound, ref int ierror, ref int Izs, ref Stream lfs)
        {
        }

        /// <summary>
        /// Maps a FORM4 error code to a message read from a Strings array at index Strings.GLI.
        /// Codes not listed below, including 0, give the unknown-error text. For example, 122000
        /// returns the sMeanOutsideDef entry and 300000 the sNoConvergenceReached entry.
        /// </summary>
        public string GetFormError(int IError)
        {
            string S = "";
            // Fout records whether any listed code matched; the codes tested are all distinct, so
            // at most one branch sets S.
            bool Fout = false;
            Fout = false;
            if (IError == 1)
            {
                S = Strings.sAllPartZero[Strings.GLI];
                Fout = true;
            }

            if (IError == 111000)
            {
                S = Strings.sUnKownDistribution[Strings.GLI];
                Fout = true;
            }

            if (IError == 112000)
            {
                S = Strings.sNegStdev[Strings.GLI];
                Fout = true;
            }

            // 113000 gives the same message as 112000.
            if (IError == 113000)
            {
                S = Strings.sNegStdev[Strings.GLI];
                Fout = true;
            }

            // Any of these four codes gives one shared message.
            if ((IError == 121000) || (IError == 122000) || (IError == 123000) || (IError == 124000))
            {
                S = Strings.sMeanOutsideDef[Strings.GLI];
                Fout = true;
            }

            if (IError == 131000)
            {
                S = Strings.sAllDistDeterministic[Strings.GLI];
                Fout = true;
            }

            if (IError == 143000)
            {
                S = Strings.sMAtrixtoosmall[Strings.GLI];
                Fout = true;
            }

            if (IError == 145000)
            {
                S = Strings.sCovMAtrixUndefined[Strings.GLI];
                Fout = true;
            }

            if (IError == 300000)
            {
                S = Strings.sNoConvergenceReached[Strings.GLI];
                Fout = true;
            }

            if (Fout == false)
            {
                S = Strings.sUnKownFormError[Strings.GLI];
            }

            return S;
        }
    }
}
