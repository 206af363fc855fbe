/*
 * Holds the outcome of one reliability computation: the index Beta, the failure and non-failure
 * probabilities derived from it, and one StochastRealization per stochastic variable.
 * SetContribution is the entry point for the per-variable data; it finds or creates the entry
 * through a lazily built dictionary, derives U and X from the current Beta, and then recomputes
 * the influence factors. Results added to ReliabilityResults get their Index stamped by a delegate
 * hooked up in the constructor, and IsVisible hides identifiers and child realizations that carry
 * no data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Probabilistic
{
    public class Realization :  IVisibleEnabled
    {
        /// <summary>
        /// Contains the alpha's	
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public List<StochastRealization> Alphas { get; } = new List<StochastRealization>();

        [Label("Identifier")]
        [ReadOnly(true)]
        public string Identifier { get; set; } = "";

        [XmlOmit(double.NaN)]
        [Format("G5")]
        [ReadOnly(true)]
        public double NumericIdentifier { get; set; } = double.NaN;

        /// <summary>
        /// Built on the first SetContribution call from whatever Alphas holds at that moment, then
        /// kept in step by SetContribution itself.
        /// </summary>
        private Dictionary<Stochast, StochastRealization> lookupAlpha;
        private readonly DelegatedList<ReliabilityResult> reliabilityResults= new DelegatedList< ReliabilityResult> ();

        public Realization()
        {
            // Wires the list so each added ReliabilityResult is numbered by AddReliabilityResult.
            reliabilityResults.AddMethod = AddReliabilityResult;
        }
        
        [Label(nameof(Reliability))]
        [Format("g3")]
        [PropertyOrder(1, 1)]
        [Unit(UnitType.ProbabilityPerYear, ProbabilityPerYearUnit.Fraction)]
        [ReadOnly(true)]
        public double Beta { get; set; }

        [Format("g3", true)]
        [Unit(UnitType.None)]
        public double ReliabilityIndex => Beta;

        [Format("g3", true)]
        [Unit(UnitType.Probability)]
        [PropertyOrder(1, 2)]
        public double ProbabilityFailure => Reliability.GetPQFromU(Beta).q;

        [Format("g3", true)]
        [Unit(UnitType.Probability)]
        [PropertyOrder(1, 3)]
        public double ProbabilityNonFailure => Reliability.GetPQFromU(Beta).p;

        /// <summary>
        /// Contains all the reliability results.
        /// </summary>
        [ReadOnly(true)]
        [XmlOmit(0)]
        public virtual IList<ReliabilityResult> ReliabilityResults => reliabilityResults;

        /// <summary>
        /// Contains all contributing realizations
        /// </summary>
        [ReadOnly(true)]
        [Child(true,true)]
        [Browsable(false)]
        [XmlIgnore]
        public virtual List<Realization> ContributingRealizations { get; } = new List<Realization>();

        /// <summary>
        /// Beta must already hold its final value, because U is taken from it here and is not
        /// recomputed if Beta changes later.
        /// </summary>
        public void SetContribution(Stochast stochast, double alpha, double x = double.NaN, bool compute = true)
        {
            if (lookupAlpha == null)
            {
                lookupAlpha = new Dictionary<Stochast, StochastRealization>();

                foreach (StochastRealization realization in Alphas)
                {
                    lookupAlpha[realization.Stochast] = realization;
                }
            }

            if (!lookupAlpha.ContainsKey(stochast))
            {
                var realization = new StochastRealization {Stochast = stochast};
                lookupAlpha[stochast] = realization;
                Alphas.Add(realization);
            }

            StochastRealization sr = lookupAlpha[stochast];
            sr.Alpha = alpha;
            // For example, Beta 3 and alpha 0.6 give U = -1.8.
            sr.U = -Beta*alpha;
            if (compute)
            {
                sr.X = stochast.GetXFromU(sr.U);
            }
            else
            {
                // When compute is false the caller's x is stored as given, which is NaN if none
                // was passed.
                sr.X = x;
            }

            UpdateInfluenceFactors();
        }

        public override string ToString()
        {
            return Beta.ToString();
        }

        #region IVisibleEnabled Members

        public virtual bool IsVisible(string property)
        {
            switch (property)
            {
                case "Identifier":
                    return !string.IsNullOrWhiteSpace(Identifier);
                case "NumericIdentifier":
                    return !double.IsNaN(NumericIdentifier);
                case "ContributingRealizations":
                    return ContributingRealizations.Count > 0;
                default:
                    return true;
            }
        }

        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        private void AddReliabilityResult(ReliabilityResult reliabilityResult)
        {
            // The index is the list's Count at the time the delegate runs.
            reliabilityResult.Index = reliabilityResults.Count;
        }

        /// <summary>
        /// Computes the influence factors based on the alphas.
        /// </summary>
        private void UpdateInfluenceFactors()
        {
            // abs(alpha)
            double absAlpha = 0;
            for (int j = 0; j < Alphas.Count; j++)
            {
                absAlpha += (Alphas[j].Alpha) * (Alphas[j].Alpha);
            }

            // A zero sum, as when every alpha is zero or Alphas is empty, leaves the existing
            // influence factors unchanged instead of dividing by zero.
            if (absAlpha > 0)
            {
                for (int i = 0; i < Alphas.Count; i++)
                {
                    // Each factor is alpha squared over the sum of squares, so alphas 0.6 and 0.8
                    // give 0.36 and 0.64, and the factors add up to 1.
                    Alphas[i].InfluenceFactor = (Alphas[i].Alpha) * (Alphas[i].Alpha) / absAlpha;
                }
            }
        } 
    }
}
