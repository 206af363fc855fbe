namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// The <see cref="ForbiddenLine"/> identifies a region where the slip plane is not allowed to lie within.
    /// In the case that the slip plane coincides with part of the line, the slip plane is put just on top of it. This kind of line can be used when there are several protective layers with different strength.
    /// </summary>
    public class ForbiddenLine
    {
        /// <summary>
        /// The start of the <see cref="ForbiddenLine"/>
        /// </summary>
        public Point2D StartPoint { get; set; }

        /// <summary>
        /// The end of the <see cref="ForbiddenLine"/>
        /// </summary>
        public Point2D EndPoint { get; set; }
    }
}
