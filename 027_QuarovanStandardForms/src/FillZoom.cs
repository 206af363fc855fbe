namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Enumerates the possible values for zoom types suitable for filling either the area or the frame content.
    /// </summary>
    public enum FillZoom
    {
        /// <summary>
        /// Scales the content to the dimensions of the drawing area.
        /// </summary>
        FillArea,

        /// <summary>
        /// Scales the content to the dimensions of the drawing frame.
        /// </summary>
        FillPicture
    }
}
