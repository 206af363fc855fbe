namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Enumeration for a selection of file types that can be exported by
    /// a DevExpress printing system. 
    /// </summary>
    public enum ExportFileTypes
    {
        /// <summary>
        /// Comma separated values file
        /// </summary>
        csv, 
        /// <summary>
        /// Text file
        /// </summary>
        txt,
        /// <summary>
        /// PDF file
        /// </summary>
        pdf, 
        /// <summary>
        /// Microsoft Excel file
        /// </summary>
        xls, 
        /// <summary>
        /// Microsoft Excel file
        /// </summary>
        xlsx,
        /// <summary>
        /// Shapefile
        /// </summary>
        shp,
        /// <summary>
        /// PNG file
        /// </summary>
        png,
        /// <summary>
        /// BMP file
        /// </summary>
        bmp,
        /// <summary>
        /// GIF file
        /// </summary>
        gif,
        /// <summary>
        /// JPEG file
        /// </summary>
        jpeg,
        /// <summary>
        /// TIFF file
        /// </summary>
        tiff,
        /// <summary>
        /// Windows metafile
        /// </summary>
        wmf
    }

    
}
