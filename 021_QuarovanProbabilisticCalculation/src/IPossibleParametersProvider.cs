/*
 * Declares lookups on a file for referenced files, possible parameters, and attributes or names by
 * caption. Three flags report whether an implementation supports headers, searching and
 * attributes.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public interface IPossibleParametersProvider
    {
        string[] GetReferencedFiles(string fileName);
        string GetReferencedFile(string fileName, string fileNameId);
        string[] GetPossibleParameters(string fileName);
        string[] GetPossibleAttributes(string fileName, string caption);
        string[] GetPossibleNames(string fileName, string caption);

        bool SupportsHeaders();
        bool SupportsSearching();
        bool SupportsAttributes();
    }
}
