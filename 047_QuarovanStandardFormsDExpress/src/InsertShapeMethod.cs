using System.Collections.Generic;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The insert shape method delegate.
    /// </summary>
    public delegate void InsertShapeMethod(List<Point3D> points, object insertType);
}
