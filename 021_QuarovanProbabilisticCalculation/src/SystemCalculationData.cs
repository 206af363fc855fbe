/*
 * Declares two enums: system input as file or directory, and compile language.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public enum SystemInputType
    {
        File,
        Directory        
    }

    public enum CompileLanguageType
    {
        CSharp,
        Python
    }
}
