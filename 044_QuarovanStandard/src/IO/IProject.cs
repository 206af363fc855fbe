/*
 * Declares IProject, which exposes only a read-only Version string.
 */
namespace Quarovan.Standard.IO;

public interface IProject
{
    string Version { get; }
}
