using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Converter class to convert the <see cref="CorrelationMatrix"/> structure to a collection useful in the property grid.
    /// </summary>
    public class StochastCorrelation : IVisibleEnabled, IDomain, IDictionaryValue
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the converter.
        /// </summary>
        public StochastCorrelation() {}

        /// <summary>
        /// Creates a new instance of the converter for use in a <see cref="StochastSet"/>.
        /// </summary>
        /// <param name="stochast">The stochast in question.</param>
        public StochastCorrelation(Stochast stochast)
        {
            // Matrix is not set here. It must be assigned before GetValue, SetValue or GetDomain
            // is called, or those calls dereference null.
            Stochast = stochast;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the name of the stochast.
        /// </summary>
        [PropertyOrder(0)]
        [Translation("Stochast")]
        public string Name => Stochast.Name;

        /// <summary>
        /// Gets or sets the correlation matrix in which the value is to be changed.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [PropertyOrder(1)]
        public CorrelationMatrix Matrix { get; set; }

        /// <summary>
        /// Gets or sets the stochast in question.
        /// </summary>
        [Browsable(false)]
        public Stochast Stochast { get; set; }

        /// <inheritdoc />
        public object GetValue(object key)
        {
            // The key is cast directly to Stochast, so a key of any other type throws
            // InvalidCastException.
            return GetCorrelation(Stochast, (Stochast) key);
        }

        /// <inheritdoc />
        public void SetValue(object key, object value)
        {
            SetCorrelation(Stochast, (Stochast) key, (double) value);
        }

        #endregion

        #region Dynamic properties

        /// <summary>
        /// Gets the correlation values per stochast.
        /// </summary>
        [DynamicProperties]
        [XmlIgnore]
        [Format("G5")]
        public Dictionary<Stochast, double> CorrelationValues { get; } = new();

        #endregion

        #region IDomain

        /// <inheritdoc />
        public ICollection GetDomain(string property)
        {
            // Only CorrelationValues has a domain: the stochasts of the matrix. Every other
            // property gets null.
            if (property == nameof(CorrelationValues))
            {
                return Matrix.Stochasts;
            }

            return null;
        }

        #endregion

        #region IVisibleEnabled

        /// <inheritdoc />
        public bool IsVisible(string property)
        {
            return true;
        }

        /// <inheritdoc />
        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Returns the correlation between the two supplied stochasts.
        /// </summary>
        /// <param name="parameter1">A first stochast.</param>
        /// <param name="parameter2">A second stochast.</param>
        /// <returns>The correlation between the two given stochasts.</returns>
        private double GetCorrelation(Stochast parameter1, Stochast parameter2)
        {
            // A stochast always has correlation 1 with itself, and this holds before any matrix
            // lookup.
            if (parameter1 == parameter2)
            {
                return 1;
            }

            var index1 = Matrix.GetIndex(parameter1);
            var index2 = Matrix.GetIndex(parameter2);

            // If either stochast is not in the matrix, the pair is reported as uncorrelated.
            if (index1 == -1 || index2 == -1)
            {
                return 0;
            }

            // The first triag stores only the values of the second
            if (index1 < index2)
            {
                // Correlation arrays can be shorter than the matrix. A missing entry reads as 0,
                // not as an out-of-range index.
                if (parameter2.Correlation.Length > index1)
                {
                    return parameter2.Correlation[index1];
                }

                return 0;
            }

            // The second part stores only the values of the first
            if (parameter1.Correlation.Length > index2)
            {
                // With index1 > index2, the value lives in the array of the stochast with the
                // higher index. For example, the pair at indices 3 and 1 is read from
                // parameter1.Correlation[1].
                return parameter1.Correlation[index2];
            }

            return 0;
        }

        /// <summary>
        /// Sets the correlation between the two supplied stochasts.
        /// </summary>
        /// <param name="parameter1">A first stochast.</param>
        /// <param name="parameter2">A second stochast.</param>
        /// <param name="value">The correlation between the two supplied stochasts.</param>
        private void SetCorrelation(Stochast parameter1, Stochast parameter2, double value)
        {
            // The self-correlation is fixed at 1, so writes to it are ignored.
            if (parameter1 == parameter2)
            {
                return;
            }

            var index1 = Matrix.GetIndex(parameter1);
            var index2 = Matrix.GetIndex(parameter2);

            if (index1 == -1 || index2 == -1)
            {
                return;
            }

            // Values outside [-1, 1] are logged and dropped, and the stored value stays unchanged.
            // NaN passes both checks.
            if (value > 1)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, this,
                    $"Skipping correlation > 1 ({value})"));

                return;
            }

            if (value < -1)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, this,
                    $"Skipping correlation < -1 ({value})"));

                return;
            }

            // The first triag stores only the values of the second
            if (index1 < index2)
            {
                DataEventPublisher.BeforeChange(parameter2, nameof(Stochast.Correlation));
                // The array grows only as far as the target index. With index1 = 2, the length
                // becomes at least 3, and the new slots are 0.
                parameter2.Correlation = EnsureArrayLength(parameter2.Correlation, index1 + 1);
                parameter2.Correlation[index1] = value;
                // AfterChange is raised for both stochasts, because the pair's value is visible
                // from either side although only parameter2 holds it.
                DataEventPublisher.AfterChange(parameter1, nameof(Stochast.Correlation));
                DataEventPublisher.AfterChange(parameter2, nameof(Stochast.Correlation));
                return;
            }

            // The second part stores only the values of the first

            DataEventPublisher.BeforeChange(parameter1, nameof(Stochast.Correlation));
            // This is the mirror of the branch above. The stochast with the higher index, here
            // parameter1, stores the value at the lower index.
            parameter1.Correlation = EnsureArrayLength(parameter1.Correlation, index2 + 1);
            parameter1.Correlation[index2] = value;
            DataEventPublisher.AfterChange(parameter1, nameof(Stochast.Correlation));
            DataEventPublisher.AfterChange(parameter2, nameof(Stochast.Correlation));
        }

        /// <summary>
        /// Returns the same array when it is already long enough. Otherwise it returns a
        /// zero-padded copy, so callers must assign the result back.
        /// </summary>
        private double[] EnsureArrayLength(double[] array, int length)
        {
            if (array.Length >= length)
            {
                return array;
            }

            var newArray = new double[length];
            for (var index = 0; index < array.Length; index++)
            {
                newArray[index] = array[index];
            }

            return newArray;
        }

        #endregion
    }
}
