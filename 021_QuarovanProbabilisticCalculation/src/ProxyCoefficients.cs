/*
 * Holds one coefficient array per model response and refits them from a proxy model.
 * SetCoefficient fills one response and records the stochasts and headers; Connect can supply the
 * stochasts instead. Update refits every response in one pass and counts its calls, so callers can
 * stop once MaximumReached is true. It takes the response count from the values given to
 * PrepareUpdates when present, else from the first task's result.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    public class ProxyCoefficients
    {
        /// <summary>
        /// Caps the refits reported by MaximumReached.
        /// </summary>
        private const int MaxUpdates = 3;

        private int _extraUpdates;
        private string[] _headers;
        private List<double[]> _responseValues;
        private Stochast[] _stochasts;

        private List<ResponseProxyCoefficients> responseCoefficients = new List<ResponseProxyCoefficients>();

        public ProxyCoefficients()
        {
        }

        /// <summary>
        /// Creates empty holders, one per response index, for SetCoefficient or Update to fill.
        /// </summary>
        public ProxyCoefficients(int size)
        {
            responseCoefficients.Clear();
            for (var i = 0; i < size; i++)
                responseCoefficients.Add(new ResponseProxyCoefficients());
        }

        public ProxyCoefficients(double[][] values)
        {
            responseCoefficients.Clear();
            for (var i = 0; i < values.Length; i++)
                responseCoefficients.Add(new ResponseProxyCoefficients(values[i]));
        }

        /// <summary>
        /// Builds a new list on each call, but the coefficient arrays in it are shared with this
        /// object.
        /// </summary>
        public List<double[]> ToDouble
        {
            get
            {
                var temp = new List<double[]>();
                temp.AddRange(responseCoefficients.Select(p => p.Coefficients));
                return temp;
            }
        }

        public int GetNumberOfRows
        {
            // Reads the first response, so at least one must exist.
            get { return responseCoefficients[0].Coefficients.Length; }
        }

        public int Length
        {
            get { return responseCoefficients.Count; }
        }

        public bool MaximumReached
        {
            // Update does not check this itself, so callers must. It becomes true after three
            // Update calls.
            get { return _extraUpdates >= MaxUpdates; }
        }

        public List<ResponseProxyCoefficients> ResponseCoefficients { get { return responseCoefficients; } }

        public void SetCoefficient(Stochast[] stochasts, int solicitationIndex, ProxyModel model)
        {
            string[] headers = new string[0];
            responseCoefficients[solicitationIndex].Coefficients = model.GetCoefficients(stochasts, solicitationIndex, ref headers);
            _stochasts = stochasts;
            _headers = headers;
        }

        public string[] GetHeaders()
        {
            return _headers;
        }

        public void Connect(ProbabilisticProject project)
        {
            _stochasts = project.VaryingParameters.ToArray();
        }

        public void PrepareUpdates(List<double[]> responseValues)
        {
            _responseValues = responseValues;
        }

        public double[] GetColumn(int i)
        {
            return responseCoefficients[i].Coefficients;
        }

        /// <summary>
        /// Needs _stochasts set by SetCoefficient or Connect, and at least as many holders as
        /// responses. Headers from the model are not stored, so GetHeaders keeps those from the
        /// last SetCoefficient. With neither response values nor tasks, only the counter moves.
        /// </summary>
        public void Update(ProxyModel model)
        {
            string[] headers = null;
            _extraUpdates++;

            if (_responseValues != null)
            {
                for (var i = 0; i < _responseValues[0].Length; i++)
                {
                    responseCoefficients[i].Coefficients = model.GetCoefficients(_stochasts, i, ref headers);
                }
            }
            else if (model.Tasks.Count > 0)
            {
                for (var i = 0; i < model.Tasks[0].Result.Values.Length; i++)
                {
                    responseCoefficients[i].Coefficients = model.GetCoefficients(_stochasts, i, ref headers);
                }
            }
        }
    }

    public class ResponseProxyCoefficients
    {
        private string response;
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        private double[] coefficients = new double[0];

        public ResponseProxyCoefficients() { }

        public ResponseProxyCoefficients(double[] values)
        {
            coefficients = values;
        }

        public string Response { get { return response; } set { response = value; } }
        public double[] Coefficients { get { return coefficients; } set { coefficients = value; } }
    }
}
