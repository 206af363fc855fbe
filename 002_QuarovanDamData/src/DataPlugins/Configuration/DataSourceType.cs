namespace Quarovan.Dam.Data.DataPlugins.Configuration
{
    /// <summary>
    /// The kind of a data source in an import definition (.defx); its DataLocation is a folder
    /// or a file, relative to the definition's folder.
    /// </summary>
    public enum DataSourceType
    {
        /// <summary>A folder with the csv files (locations.csv, segments.csv, surfacelines.csv, ...).</summary>
        CSVFile,
        /// <summary>A folder with the csv files as saved by a spreadsheet; read as CSVFile.</summary>
        MSExcel,
        /// <summary>A folder with the shape files that the data attributes name.</summary>
        ShapeFile,
        /// <summary>A folder with the shape file of the location points (attribute "location_id").</summary>
        Location,
        /// <summary>A soil database file.</summary>
        MDBFile,
        /// <summary>A soil database file of the M-Geobase kind.</summary>
        MGeoBase,
        /// <summary>A folder with IRIS exports.</summary>
        IRIS
    }
}
