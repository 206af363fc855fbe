using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Facilitates the registration of reports to a type.
    /// </summary>
    public static class ReportManager
    {
        /// <summary>
        /// Keyed by exact type. A derived type does not find a report registered for its base type.
        /// </summary>
        private static readonly Dictionary<Type, Report> registeredReports = new Dictionary<Type, Report>();

        /// <summary>
        /// Register a class type to type of report.
        /// </summary>
        /// <param name="type">The class type.</param>
        /// <param name="report">The report.</param>
        public static void Register(Type type, Report report)
        {
            // Registering a type again replaces its earlier report instead of throwing.
            registeredReports[type] = report;
        }

        /// <summary>
        /// Gets the report that belongs to the type.
        /// </summary>
        /// <param name="type">The object type.</param>
        /// <returns>Registered report or null.</returns>
        public static Report GetRegisteredReport(Type type)
        {
            // A null type throws here, as it does on registration.
            if (registeredReports.ContainsKey(type))
            {
                return registeredReports[type];
            }
            return null;
        }
    }
}
