using System;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.SurfaceLines
{
    /// <summary>
    /// Exception which should be thrown in methods for <see cref="SurfaceLine2"/>.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.SurfaceLineException")]
    public class SurfaceLineException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurfaceLineException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public SurfaceLineException(string message) : base(message) {}
    }
}
