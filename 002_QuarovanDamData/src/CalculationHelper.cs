using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Helpers of the calculations: time stamps in the names and files they write.
    /// </summary>
    public static class CalculationHelper
    {
        /// <summary>
        /// The date as a sortable time stamp (yyyy-MM-ddTHH:mm:ss), whatever the culture.
        /// </summary>
        public static string DateToTimeStamp(DateTime dateTime)
        {
            return DamHelperFunctions.DateToTimeStamp(dateTime);
        }
    }
}
