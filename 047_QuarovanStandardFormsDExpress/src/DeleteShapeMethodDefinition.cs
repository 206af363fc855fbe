using System.Collections.Generic;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The delete shape method delegate.
    /// </summary>
    public delegate void DeleteShapeMethod(List<object> dataObject);
}
