using System;

namespace Quarovan.Dam.Data.Sensors
{
    /// <summary>
    /// Reads the sensor configuration sheet of a project with sensors.
    /// </summary>
    public static class SensorImportFromExcelSheet
    {
        /// <summary>
        /// The sheet's layout is not known to this build (it comes with the import of data sets),
        /// so reading one is refused with a message rather than giving an empty sensor setup.
        /// </summary>
        public static void ReadSensorDataFromExcel(string fileName, Dike dike)
        {
            throw new NotSupportedException($"Reading the sensor configuration sheet '{fileName}' is not supported yet.");
        }
    }
}
