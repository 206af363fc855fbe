/*
 * Parameterless delegate with no return value, named for a project title change.
 */
namespace Quarovan.Standard.Project;

public delegate void ProjectTitleChangedDelegate();
