/*
 * Exposes the IInputModelData instance chosen from a loaded assembly as an IInputModelData itself,
 * forwarding every call to Model. With no model loaded, calls return an empty array or NaN, or do
 * nothing, instead of throwing.
 */
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlOldName("Quarovan.Probabilistic.AssemblyInputHandler")]
    [XmlObjectType("AssemblyInputHandler")]
    public class AssemblyInputHandler : AssemblyClass<IInputModelData>, IInputModelData
    {
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            // An empty array, not null, so callers can enumerate the result without a null check.
            if (Model == null) return new string[] { };
            return Model.GetInputParameters(fileName, runs);
        }

        /// <summary>
        /// The model gets the total run count as passed in.
        /// </summary>
        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run, int totalRuns)
        {
            if (Model != null)
            {
                Model.ApplyInput(inputFileName, populatedFileName, x, run, totalRuns);
            }
        }

        public double GetBasecase(string fileName, string parameter)
        {
            // NaN stands for "no base case" when no model is loaded.
            if (Model == null) return double.NaN;
            return Model.GetBasecase(fileName, parameter);
        }
    }
}
