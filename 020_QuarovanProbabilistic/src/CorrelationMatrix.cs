using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Class containing the correlation values between a list of stochasts.
    /// Each stochast has a <see cref="StochastCorrelation"/> holding its correlation values with all stochasts.
    /// When the user makes changes to a stochastcorrelation, the correlationmatrix needs to be 
    /// updated (both index i and index j should change due to symmetry)
    /// stchast   U    V    W
    ///  U       1.0  0.5  0.3
    ///  V       0.5  1    0.4 
    ///  W       0.3  0.4  1.0
    /// </summary>
    public class CorrelationMatrix : IRepairer
    {
        /// <summary>
        /// Position in this list fixes the row and column index of each stochast in the matrix; the
        /// setter replaces the reference rather than copying the list.
        /// </summary>
        private List<Stochast> stochasts = new List<Stochast>();
        /// <summary>
        /// Cache of list positions; rebuilt when its count no longer matches the list, so a reorder
        /// that keeps the count leaves it stale until the next full update.
        /// </summary>
        private readonly Dictionary<Stochast, int> stochastIndices = new Dictionary<Stochast, int>();

        /// <summary>
        /// Creates a new instance of <see cref="CorrelationMatrix"/>.
        /// </summary>
        public CorrelationMatrix()
        {
            // Routing adds through this delegate lets every correlation added to the list get its
            // Matrix back-reference set here.
            StochastCorrelations.AddMethod = AddStochastCorrelation;
            // Subscribes to a global publisher; edits to the stochast list made elsewhere reach
            // this matrix only through this event.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Gets or sets the list of <see cref="Stochast"/>s so that 
        /// a feasible correlation matrix can be generated. The order 
        /// of the <see cref="Stochast"/>s in this list will be the 
        /// order of the correlation matrix.
        /// </summary>
        [ReadOnly(true)]
        public List<Stochast> Stochasts
        {
            get { return stochasts; }
            set
            {
                // Setting the same list instance again skips the rebuild; in-place edits to that
                // list are picked up by the data-modified event instead.
                if (stochasts != value)
                {
                    stochasts = value;
                    UpdateCorrelationMatrix();
                }
            }
        }

        /// <summary>
        /// list of correlations between the stochasts used in this model for the current partial model
        /// The list is used together with the list of stochasts used in reliability models
        /// </summary>
        [ReadOnly(true)]
        [ValidateAttribute]
        public DelegatedList<StochastCorrelation> StochastCorrelations { get; } = new DelegatedList<StochastCorrelation>();

        /// <summary>
        /// The matrix this one is a part of: stochasts added here take their correlation from it
        /// (0 when it does not hold both stochasts).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public CorrelationMatrix IndexMatrix { get; set; }

        private double GetIndexedCorrelation(Stochast stochast1, Stochast stochast2)
        {
            var row = IndexMatrix?.StochastCorrelations.FirstOrDefault(c => c.Stochast == stochast1);
            return row != null && row.CorrelationValues.TryGetValue(stochast2, out var value) ? value : 0;
        }

        /// <summary>
        /// Gets the index of the <paramref name="stochastKey"/> in this correlation matrix.
        /// </summary>
        /// <param name="stochastKey">Stochast to get the index of</param>
        /// <returns>Index of the <paramref name="stochastKey"/> or -1.</returns>
        public int GetIndex(Stochast stochastKey)
        {
            // A count mismatch means stochasts were added or removed since the last rebuild, so
            // the cache is rebuilt before lookup.
            if (stochastIndices.Count != stochasts.Count)
            {
                UpdateStochastIndices();
            }

            if (stochastIndices.ContainsKey(stochastKey))
            {
                return stochastIndices[stochastKey];
            }

            // Callers must handle -1 for a stochast that is not in this matrix, including a null
            // list entry never indexed.
            return -1;
        }

        #region Apply Correlation

        /// <summary>
        /// Applies the correlation in the form of a matrix
        /// </summary>
        /// <param name="stochasts">list of <see cref="Stochast"/></param>
        /// <param name="x">List of x-values for each <see cref="Stochast"/></param>
        /// <param name="matrix">
        /// Correlation matrix 
        /// (has to be symmetric! so that matrix[i][j] = matrix[j][i])
        /// (every stochast of each parameter needs to be in the parameters list
        /// or in the matrix with a 1.0 in the correlation value)
        /// </param>
        /// <returns>Transformed x</returns>
        public static double[] ApplyCorrelation(Stochast[] stochasts, double[] x, double[,] matrix)
        {
            // Both arrays are sized from x, so stochasts and the matrix must have at least
            // x.Length entries.
            var u = new double[x.Length];
            var y = new double[x.Length];

            for (var i = 0; i < x.Length; i++)
            {
                // Each value goes to standard normal space first so the matrix acts on u-values,
                // not raw x-values.
                u[i] = stochasts[i].GetUFromX(x[i]);
            }

            // The matrix multiplies the u-vector directly; an identity matrix gives back u
            // unchanged, so y equals x up to round-off.
            u = Matrix.Multiply(matrix, u);

            for (var i = 0; i < x.Length; i++)
            {
                // Back-transform per stochast, so each output keeps its own marginal distribution.
                y[i] = stochasts[i].GetXFromU(u[i]);
            }
            return y;
        }

        /// <summary>
        /// Applies the correlation in the form of a matrix
        /// </summary>
        /// <param name="lsfParameters">List of <see cref="StochastRealization"/>s for which the correlation has to be applied.</param>
        /// <param name="matrix">
        /// Correlation matrix 
        /// (has to be symmetric! so that matrix[i][j] = matrix[j][i])
        /// (every stochast of each parameter needs to be in the parameters list
        /// or in the matrix with a 1.0 in the correlation value)
        /// </param>
        /// <remarks>Size of the matrix needs to be equal to the number of stochasts.</remarks>
        public static void ApplyCorrelation(List<StochastRealization> lsfParameters, double[,] matrix)
        {
            // The stochast order here follows the realization order, so the matrix rows must
            // follow the same order.
            var stochasts = new Stochast[lsfParameters.Count];
            for (int i = 0; i < stochasts.Length; i++)
            {
                stochasts[i] = lsfParameters[i].Stochast;
            }
            ApplyCorrelation(lsfParameters, stochasts, matrix);
        }

        /// <summary>
        /// Applies the correlation in the form of a matrix
        /// </summary>
        /// <param name="lsfParameters">List of <see cref="StochastRealization"/>s for which the correlation has to be applied.</param>
        /// <param name="stochasts">Stochasts used to determine the correlation values out of the <see cref="StochastCorrelation"/>s, used for the matrix.</param>
        /// <param name="matrix">
        /// Correlation matrix 
        /// (has to be symmetric! so that Matrix[i,j] = Matrix[j,i])
        /// (every stochast of each parameter needs to be in the parameters list
        /// or in the matrix with a 1.0 in the correlation value)
        /// </param>
        /// <remarks>Size of matrix needs to be equal to the number of stochasts.</remarks>
        public static void ApplyCorrelation(List<StochastRealization> lsfParameters, Stochast[] stochasts, double[,] matrix)
        {
            var x = new double[lsfParameters.Count];
            for (var i = 0; i < x.Length; i++)
            {
                x[i] = lsfParameters[i].X;
            }
            // Values are read in full before any are written back, so each output uses the
            // original inputs, not already-correlated ones.
            var y = ApplyCorrelation(stochasts, x, matrix);

            for (var i = 0; i < x.Length; i++)
            {
                lsfParameters[i].X = y[i];
            }
        }

        #endregion

        /// <summary>
        /// Repairs this <see cref="CorrelationMatrix"/>.
        /// </summary>
        /// <param name="subject">Subject (X) to apply repair on</param>
        /// <param name="property"> Property that had the error</param>
        /// <param name="id">Id of type of repair</param>
        public void Repair(object subject, string property, string id)
        {
            // The subject is the pair built in Validate: index 0 owns the correlation row, index 1
            // is the other stochast.
            var stochasts = (Stochast[])subject;
            // Null if the first stochast has no correlation row; SetValue would then throw.
            StochastCorrelation stochastCorrelation = StochastCorrelations.FirstOrDefault(p => p.Stochast == stochasts[0]);

            switch (id)
            {
                // Clamps a value below -1 to the lower bound.
                case "Low":
                    stochastCorrelation.SetValue(stochasts[1], -1);
                    break;
                // Clamps a value above 1 to the upper bound.
                case "High":
                    stochastCorrelation.SetValue(stochasts[1], 1);
                    break;
            }
        }

        /// <summary>
        /// Gets a message, which gives detailed repair information.
        /// </summary>
        /// <param name="subject">Subject (X) to apply repair on</param>
        /// <param name="property"> Property that had the error</param>
        /// <param name="id">Id of type of repair</param>
        /// <returns>Description message string</returns>
        public string GetRepairDescription(object subject, string property, string id)
        {
            switch (id)
            {
                case "Low":
                    return LocalizationManager.GetTranslatedText(typeof(IRepairer), "AssignMinimumValue");
                case "High":
                    return LocalizationManager.GetTranslatedText(typeof(IRepairer), "AssignMaximumValue");
                default:
                    // Unknown repair ids get an empty description, matching Repair, which does
                    // nothing for them.
                    return "";
            }
        }

        #region EventPublisher

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Reference comparison: only changes to this exact list instance trigger a rebuild.
            if (sender == stochasts)
            {
                UpdateCorrelationMatrix();
            }
        }

        #endregion

        /// <summary>
        /// Adds a stochast correlation to this <see cref="CorrelationMatrix"/>.
        /// </summary>
        /// <param name="stochastCorrelation">The stochast correlation to add.</param>
        private void AddStochastCorrelation(StochastCorrelation stochastCorrelation)
        {
            // Gives each correlation a back-reference so it can reach the shared matrix.
            stochastCorrelation.Matrix = this;
        }

        /// <summary>
        /// Make sure the correlationmatrix contains all necessary stochasts.
        /// </summary>
        private void UpdateCorrelationMatrix()
        {
            // A null list empties the correlations and notifies listeners only if there was
            // something to clear.
            if (stochasts == null)
            {
                if (StochastCorrelations.Count > 0)
                {
                    StochastCorrelations.Clear();
                    DataEventPublisher.DataListModified(StochastCorrelations);
                }

                return;
            }
            //check for net added stochasts
            if (stochasts.Count == StochastCorrelations.Count && stochasts.All(p => StochastCorrelations.Any(q => q.Stochast == p)))
            {
                return;
            }
            List<Stochast> addedStochast = stochasts.Where(p => StochastCorrelations.All(q => q.Stochast != p)).ToList();
            // Removed stochasts are collected before the list is changed, since adding and
            // removing below would alter what these queries see.
            List<Stochast> removedStochasts = StochastCorrelations.Where(p => !stochasts.Contains(p.Stochast)).Select(q => q.Stochast).ToList();

            List<StochastCorrelation> removedStochastCorrelation = StochastCorrelations.Where(p => removedStochasts.Contains(p.Stochast)).ToList();
            foreach (Stochast add in addedStochast)
            {
                // New rows start empty; their entries for existing stochasts are not filled by the
                // loop below, which only writes added keys.
                StochastCorrelations.Add(new StochastCorrelation(add));
            }

            foreach (StochastCorrelation remove in removedStochastCorrelation)
            {
                StochastCorrelations.Remove(remove);
            }

            //Correctly manage the correlation for the new and removed stochasts
            foreach (StochastCorrelation correlation in StochastCorrelations)
            {
                foreach (Stochast removeStochast in removedStochasts)
                {
                    // Drops columns for removed stochasts in every remaining row so keys stay
                    // within the current stochast set.
                    correlation.CorrelationValues.Remove(removeStochast);
                }

                foreach (Stochast addStochast in addedStochast)
                {
                    // A new stochast starts with 1 against itself and 0 against the others, i.e.
                    // uncorrelated.
                    correlation.CorrelationValues[addStochast] = addStochast == correlation.Stochast ? 1 : GetIndexedCorrelation(correlation.Stochast, addStochast);
                }
            }
            // Indices are rebuilt after the correlation rows change so GetIndex matches the new
            // list order.
            UpdateStochastIndices();
            DataEventPublisher.DataListModified(StochastCorrelations);
        }

        private void UpdateStochastIndices()
        {
            stochastIndices.Clear();
            for (var i = 0; i < stochasts.Count; i++)
            {
                stochastIndices[stochasts[i]] = i;
            }
        }

        #region Validation
        /// <summary>
        /// Validates this <see cref="CorrelationMatrix"/>.
        /// </summary>
        /// <returns>Validation results</returns>
        [Validate]
        private ValidationResult[] Validate()
        {
            var resultList = new List<ValidationResult>();
            foreach (StochastCorrelation stochastCorrelation in StochastCorrelations)
            {
                foreach (Stochast correlationStochast in stochastCorrelation.CorrelationValues.Keys)
                {
                    // Valid correlations lie in [-1, 1]; each bound has its own repair id, used by
                    // Repair.
                    if (stochastCorrelation.CorrelationValues[correlationStochast] < -1.0)
                    {
                        resultList.Add(new ValidationResult(ValidationResultType.Error,
                            string.Format(LocalizationManager.GetTranslatedText(GetType(), "CorrelationValueTooLow"), stochastCorrelation.Stochast.Name, correlationStochast.Name),
                            "Low", new[] { stochastCorrelation.Stochast, correlationStochast }, this));
                    }
                    else if (stochastCorrelation.CorrelationValues[correlationStochast] > 1.0)
                    {
                        // Values exactly at -1 or 1 pass; only values strictly outside are
                        // reported.
                        resultList.Add(new ValidationResult(ValidationResultType.Error,
                            string.Format(LocalizationManager.GetTranslatedText(GetType(), "CorrelationValueTooHigh"), stochastCorrelation.Stochast.Name, correlationStochast.Name),
                            "High", new[] { stochastCorrelation.Stochast, correlationStochast }, this));
                    }
                }
            }
            return resultList.ToArray();
        }

        #endregion
    }
}
