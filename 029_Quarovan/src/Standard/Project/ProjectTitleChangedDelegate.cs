using System;

namespace Quarovan.Standard.Project
{
    /// <summary>
    /// Delegate used for notifying the title of the project/profile has been changed and should be updated
    /// </summary>
    internal delegate void ProjectTitleChangedDelegate();
}
