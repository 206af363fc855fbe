/*
 * Converts an object to and from an array of doubles.
 */
namespace Quarovan.Standard.IO
{
    public interface IArrayRepresentable
    {
        double[] GetArray();

        void SetArray(double[] array);
    }
}
