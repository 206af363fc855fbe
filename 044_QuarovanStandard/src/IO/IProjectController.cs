/*
 * Creates new projects, opens a T from a FileInfo or a file name, and saves one by name or
 * FileInfo.
 */
using System.IO;

namespace Quarovan.Standard.IO;

public interface IProjectController<T>
    where T : class, new()
{
    IProject NewProject();
    T OpenProject(FileInfo file);
    T OpenProject(string fileName);
    void SaveProject(string fileName, T projectData);
    void SaveProject(string filename, object projectData);
    void SaveProject(FileInfo file, T projectData);
}
