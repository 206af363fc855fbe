/*
 * Builds projects of a fixed type T behind the non-generic IProjectCreator interface.
 */
namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Project creator.
    /// </summary>
    public class ProjectCreator<T>:  IProjectCreator where T : IProject, new()
    {
        #region Implementation of IProjectCreator

        /// <summary>
        /// Create.
        /// </summary>
        public IProject Create()
        {
            // The new() constraint on T permits this parameterless construction, giving a fresh
            // instance per call.
            return new T();
        }

        #endregion
    }
}
