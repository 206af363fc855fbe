/*
 * A geometry point string used as a head line, adding no members of its own.
 */
using Quarovan.Geo.Common.Standard;


namespace Quarovan.Geo.Common.Geometry
{
    public class HeadLine : GeometryPointString
    {
        #region Constructor

        public HeadLine()
        {
        }

        #endregion
    }
}
