/*
 * Pairs an input vector with its model value and any extra data the model returned. The
 * constructors and CopyFrom copy the given array, so later changes to the caller's array do not
 * reach the sample.
 */
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    public class ModelSample
    {
        public object Data;

        public ModelSample(int size)
        {
            Input = new double[size];
            ModelValue = double.NaN;
        }

        public ModelSample(double[] input)
        {
            Input = input.Select(p => (double) p).ToArray();
            ModelValue = double.NaN;
        }

        public double[] Input { get; private set; }

        public double ModelValue { get; set; }

        public void CopyFrom(double[] input)
        {
            Input = input.Select(p => (double) p).ToArray();
        }

        /// <summary>
        /// Input is copied, but Data is shared by reference with the original.
        /// </summary>
        public ModelSample Clone()
        {
            return new ModelSample(Input)
                       {
                           ModelValue = ModelValue,
                           Data = Data
                       };
        }

        public override string ToString()
        {
            return string.Format("{0:F3}", ModelValue);
        }
    }
}
