using System;
using DevExpress.XtraReports.UI;

namespace Quarovan.Standard.Forms.DExpress
{

    /// <summary>
    /// Enumeration for various items that can be used in the header of a detail window.
    /// </summary>
    public enum HeaderInfoType
    {
        /// <summary>
        /// The company that made the software 
        /// </summary>
        Company,
        /// <summary>
        /// The name of the software's product
        /// </summary>
        Product,
        /// <summary>
        /// The software version
        /// </summary>
        Version,
        /// <summary>
        /// The date on which a file was created
        /// </summary>
        Date,
        /// <summary>
        /// The pageinfo
        /// </summary>
        PageInfo
    }
}
