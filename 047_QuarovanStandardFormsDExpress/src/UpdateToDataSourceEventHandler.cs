using System;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Delegate definition for update to datasource handlers.
    /// </summary>
    public delegate void UpdateToDataSourceEventHandler();


}
