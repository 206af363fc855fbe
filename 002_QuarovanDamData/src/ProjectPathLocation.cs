namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Where the project's working files are kept.
    /// </summary>
    public enum ProjectPathLocation
    {
        DocumentsFolder,
        Sql,
    }
}
