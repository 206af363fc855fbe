using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// This class holds the complete set of polynomial coefficients for a polynomial chaos approximation to a model
    /// Each 'column' of coefficients corresponds with a single response value (order determined by 'Response Parameters' in the proxy model)
    /// </summary>
    public class ProxyCoefficients
    {
        /// <summary>
        /// The maximum number of extra updates
        /// </summary>
        private const int MaxUpdates = 3;

        /// <summary>
        /// The (response) headers.
        /// </summary>
        private string[] _headers;
        /// <summary>
        /// The response values (used when provided)
        /// </summary>
        private List<double[]> _responseValues;
        /// <summary>
        /// The stochasts
        /// </summary>
        private Stochast[] _stochasts;

        /// <summary>
        /// Gets a list of coefficient lists by response index.
        /// For examples for SMaLL pf proxy:
        /// [0] list of PC coefficients for u response
        /// [1] list of PC coefficients for z response
        /// </summary>
        public List<ResponseProxyCoefficients> ResponseCoefficients { get; } = new List<ResponseProxyCoefficients>();

        /// <summary>
        /// Gets the to double: one double array per row in coefficients.
        /// </summary>
        /// <value>To double.</value>
        public List<double[]> ToDouble
        {
            get
            {
                var list = new List<double[]>();
                
                // The list holds the same coefficient arrays as ResponseCoefficients, not copies,
                // in response order. Changing an element changes the stored coefficients.
                list.AddRange(ResponseCoefficients.Select(p => p.Coefficients));

                return list;
            }
        }

        /// <summary>
        /// Gets the row count (i.e. the number of beta coefficients = stochast nr + number of terms in expansion)
        /// </summary>
        /// <value>Get Number of rows.</value>
        public int GetNumberOfRows => (ResponseCoefficients[0].Coefficients.Length);

        /// <summary>
        /// Gets the length (i.e. the number of responses).
        /// </summary>
        /// <value>The length.</value>
        public int Length => (ResponseCoefficients.Count);

        /// <summary>
        /// Gets the extra updates.
        /// </summary>
        /// <value>The extra updates.</value>
        private int _extraUpdates;

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:Quarovan.Probabilistic.Calculation.Proxies.ProxyCoefficients"/> maximum reached.
        /// </summary>
        /// <value><c>true</c> if maximum reached; otherwise, <c>false</c>.</value>
        public bool MaximumReached => (_extraUpdates >= MaxUpdates);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyCoefficients"/> class.
        /// </summary>
        public ProxyCoefficients()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Quarovan.Probabilistic.Calculation.Proxies.ProxyCoefficients"/> class.
        /// </summary>
        /// <param name="size">Size.</param>
        public ProxyCoefficients(int size)
        {
            // Clear on the just-created list does nothing; the loop alone decides the count.
            ResponseCoefficients.Clear();

            // One holder per response. Each holder's coefficients are assigned later by index,
            // through SetCoefficient or Update.
            for (var i = 0; i < size; i++)
            {
                ResponseCoefficients.Add(new ResponseProxyCoefficients());
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Quarovan.Probabilistic.Calculation.Proxies.ProxyCoefficients"/> class.
        /// </summary>
        /// <param name="values">Values.</param>
        public ProxyCoefficients(double[][] values)
        {
            ResponseCoefficients.Clear();
            // Each row of values becomes the coefficients of one response, in the same order as
            // the rows.
            for (var i = 0; i < values.Length; i++)
            {
                ResponseCoefficients.Add(new ResponseProxyCoefficients(values[i]));
            }
        }

        /// <summary>
        /// Sets the coefficient.
        /// </summary>
        /// <param name="stochasts">Stochasts.</param>
        /// <param name="solicitationIndex">Solicitation index.</param>
        /// <param name="model">Model.</param>
        public void SetCoefficient(Stochast[] stochasts, int solicitationIndex, ProxyModel model)
        {
            var headers = new string[]{};
            // The model overwrites headers through ref. Only the headers from the last call are
            // kept, so after a full fit they come from the highest response index.
            ResponseCoefficients[solicitationIndex].Coefficients = model.GetCoefficients(stochasts, solicitationIndex, ref headers);
            // The stochasts are kept so that Update can refit without being given them again.
            _stochasts = stochasts;
            _headers = headers;
        }

        /// <summary>
        /// Gets the headers.
        /// </summary>
        /// <returns>The headers.</returns>
        public string[] GetHeaders()
        {
            return (_headers);
        }

        /// <summary>
        /// Connect the specified project.
        /// </summary>
        /// <param name="project">Project.</param>
        public void Connect(ProbabilisticProject project)
        {
            // This replaces any stochasts kept by SetCoefficient. Later refits use the project's
            // varying parameters.
            _stochasts = project.VaryingParameters.ToArray();
        }

        /// <summary>
        /// Prepares for an update
        /// </summary>
        /// <param name="responseValues">Result values.</param>
        public void PrepareUpdates(List<double[]> responseValues)
        {
            // When this is non-null, Update takes the response count from its first row instead of
            // from the model's tasks.
            _responseValues = responseValues;
        }

        /// <summary>
        /// Gets column i from the response coefficients
        /// </summary>
        /// <returns>The column.</returns>
        /// <param name="i">The index.</param>
        public double[] GetColumn(int i)
        {
            return ResponseCoefficients[i].Coefficients;
        }

        /// <summary>
        /// Updates the specified model.
        /// </summary>
        /// <param name="model">Model.</param>
        public void Update(ProxyModel model)
        {
            // Headers returned during a refit are thrown away, so GetHeaders still returns those
            // from SetCoefficient.
            string[] headers = null;
            _extraUpdates++;
            if (_responseValues != null)
            {
                // The response count comes from the first prepared row, so an empty list throws
                // here. Each index must already exist in ResponseCoefficients.
                for (var i = 0; i < _responseValues[0].Length; i++)
                {
                    ResponseCoefficients[i].Coefficients = model.GetCoefficients(_stochasts, i, ref headers);
                }
            }
            else if (model.Tasks.Count > 0)
            {
                // Without prepared values, the first task's result sets the response count. With
                // no tasks and no prepared values, nothing is refitted.
                for (var i = 0; i < model.Tasks[0].Result.Values.Length; i++)
                {
                    ResponseCoefficients[i].Coefficients = model.GetCoefficients(_stochasts, i, ref headers);
                }
            }
        }
    }
}
