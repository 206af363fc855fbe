/*
 * Holds one report entry: its item kind, a runtime type and a set of property names, all fixed at
 * construction, plus a chapter that can be reassigned later.
 */
using System;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ReportItem
    {
        public ReportItem(ReportItemType reportItemType, Type type, params string[] properties)
        {
            ReportItemType = reportItemType;
            Type = type;
            Properties = properties;
        }

        public ReportItemType ReportItemType { get; }

        public Type Type { get; }

        public string[] Properties { get; }

        public ReportChapter Chapter { get; set; }

        public override string ToString()
        {
            return ReportItemType.ToString();
        }
    }
}
