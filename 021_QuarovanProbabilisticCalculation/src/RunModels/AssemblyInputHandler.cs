/*
 * Forwards the input-model calls to the IInputModelData instance picked from a loaded assembly,
 * giving an empty parameter list, no action or NaN while none is loaded.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    [XmlOldName("Quarovan.Probabilistic.AssemblyInputHandler")]
    [XmlObjectType("AssemblyInputHandler")]
    public class AssemblyInputHandler : AssemblyClass<IInputModelData>,IInputModelData
    {
        /// <summary>
        /// The runs count is passed to the model unchanged.
        /// </summary>
        public string[] GetInputParameters(string fileName, int runs = 1)
        {
            if (Model == null)
                return new string[] { };
            return Model.GetInputParameters(fileName, runs);
        }

        public void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run, int totalRuns)
        {
            // The model receives the total runs as passed in.
            if (Model != null)
                Model.ApplyInput(inputFileName, populatedFileName, x, run, totalRuns);
        }

        /// <summary>
        /// Returns NaN rather than throwing when no model has been created.
        /// </summary>
        public double GetBasecase(string fileName, string parameter)
        {
            if (Model == null)
                return double.NaN;
            return Model.GetBasecase(fileName, parameter);
        }
    }
}
