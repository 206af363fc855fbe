/*
 * Represents one evaluated point: the input vector, the model value (NaN until computed) and any
 * extra model output. Input arrays are copied on construction and in CopyFrom, so later changes to
 * the caller's array do not affect the sample. Clone shares the Data reference.
 */
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// ModelSample
    /// </summary>
    public class ModelSample
    {
        public ModelSample(int size)
        {
            Input = new double[size];
            ModelValue = double.NaN;
        }

        public ModelSample(double[] input)
        {
            Input = input.Select(p => p).ToArray();
            ModelValue = double.NaN;
        }

        public object Data { get; set; }

        public double[] Input { get; private set; }
     
        public double ModelValue { get; set; }

        public void CopyFrom(double[] input)
        {
            Input = input.Select(p => p).ToArray();
        }

        public ModelSample Clone()
        {
            return new ModelSample(Input) {ModelValue = ModelValue, Data = Data};
        }

        public override string ToString()
        {
            return string.Format("{0:F3}", ModelValue);
        }
    }
}
