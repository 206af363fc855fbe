namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of the program information.
    /// </summary>
    public interface IProgramInfo
    {
        /// <summary>
        /// Product information shown to users, such as in an about view.
        /// </summary>
        string Product { get; }

        string Company { get; }

        string Phone { get; }

        string Email { get; }

        string AssemblyVersion { get; }

        string Title { get; }

        string Copyright { get; }

        string LicenseType { get; }

        /// <summary>
        /// False for builds that are not released.
        /// </summary>
        bool IsReleaseVersion { get; }
    }
}
