namespace Quarovan.Standard.Forms.DExpress
{

    /// <summary>
    /// Enumeration for reporting various types of items from sub reports.
    /// </summary>
    public enum ReportItemType
    {
        /// <summary>
        /// A title item
        /// </summary>
        Title,
        /// <summary>
        /// A subtitle item 
        /// </summary>
        SubTitle,
        /// <summary>
        /// A chapter level 1 item
        /// </summary>
        Chapter1,
        /// <summary>
        /// A chapter level 2 item
        /// </summary>
        Chapter2,
        /// <summary>
        /// A chapter level 3 item
        /// </summary>
        Chapter3,
        /// <summary>
        /// An item that is a singular property
        /// </summary>
        Property,
        /// <summary>
        /// A property list that consist of properties
        /// </summary>
        PropertyList,
        /// <summary>
        /// A report item that is part of a subproperty list
        /// </summary>
        SubPropertyList,
        /// <summary>
        /// A report item that directly represents a XRGridview for properties. This is
        /// not used for generaring other reports.
        /// </summary>
        PropertyGrid,
        /// <summary>
        /// A report item that reports an item from a subreport, in this case a property package
        /// </summary>
        SubPropertyGrid,
        /// <summary>
        /// A report item that reports an image
        /// </summary>
        Image,
        /// <summary>
        /// A report item that reports a table
        /// </summary>
        Table,
        /// <summary>
        /// A report item that reports a subreport
        /// </summary>
        SubReport,
        /// <summary>
        /// A report item that reports an item in an automated fashion
        /// </summary>
        Auto,
        /// <summary>
        /// A table of properties that can be edited in place (reports print nothing for it)
        /// </summary>
        TableUpdateable

    }

}
