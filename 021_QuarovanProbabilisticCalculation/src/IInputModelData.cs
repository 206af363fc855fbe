/*
 * Declares the input side of model data: listing a file's input parameters, applying a value
 * vector x to produce a populated file, and reading a parameter's base case.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public interface IInputModelData
    {
        string[] GetInputParameters(string fileName, int runs = 1);
        void ApplyInput(string inputFileName, string populatedFileName, double[] x, int run = 0, int totalRuns = 1);
        double GetBasecase(string fileName, string parameter);
    }
}
