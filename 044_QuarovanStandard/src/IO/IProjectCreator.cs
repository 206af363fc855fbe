/*
 * Declares IProjectCreator, whose single Create method returns an IProject.
 */
namespace Quarovan.Standard.IO;

public interface IProjectCreator
{
    IProject Create();
}
