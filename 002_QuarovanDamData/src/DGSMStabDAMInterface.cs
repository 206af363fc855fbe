using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Linq;
using Quarovan.Geotechnics.IO;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Dll interface for DGSMStabDAM.dll
    /// </summary>
    class DGSMStabDAMInterface : DgsStandardDllInterface
    {
        private const string DllFileName = "DGSMStabDAM.dll";

        #region MSTAB

        /// <summary>
        /// The constant file name above is not used by these attributes, so renaming the library
        /// means changing every literal here as well.
        /// </summary>
        // The native library cannot be had: its managed stand-in (stubs/DGSMStabDAM) takes these calls.
        static int GetDamLicenseType() => DGSMStabDAM.GetDamLicenseType();

        static int GetDamLiveLicenseType() => DGSMStabDAM.GetDamLiveLicenseType();

        static int DllGetVersion(out DllVersionInfoStructure dllVersionInfoStructure)
        {
            int result = DGSMStabDAM.DllGetVersion(out int buildNumber);
            dllVersionInfoStructure = new DllVersionInfoStructure { DwBuildNumber = buildNumber };
            return result;
        }

        static string GetDescription(StringBuilder errorMessage, ref Int32 bufferSize) => DGSMStabDAM.GetDescription();

        static Int32 GetErrorMessage(StringBuilder errorMessage, ref Int32 bufferSize) => DGSMStabDAM.GetErrorMessage(errorMessage, ref bufferSize);

        static int CreateMStabProject(string inputXmlString) => DGSMStabDAM.CreateMStabProject(inputXmlString);

        static int ConvertGeometry2DTo1D(string inputXML, StringBuilder outputXML, 
            ref Int32 bufferSize) => DGSMStabDAM.ConvertGeometry2DTo1D(inputXML, outputXML, ref bufferSize);

        static int CreateGeometry2DData(string inputXML, StringBuilder outputXML, 
            ref Int32 bufferSize) => DGSMStabDAM.CreateGeometry2DData(inputXML, outputXML, ref bufferSize);

        /// <summary>
        /// The array is passed by reference, and the count must match its length, because the
        /// native side receives only the pointer and this count.
        /// </summary>
        static double CalculatePipingLength(Int32 pointCount, ref LegacyCoordinate[] headLinePoints) =>
            DGSMStabDAM.CalculatePipingLength(pointCount, headLinePoints.Select(p => p.x).ToArray(), headLinePoints.Select(p => p.z).ToArray());

        public int DamLicenseType()
        {
            return GetDamLicenseType();
        }

        public int DamLiveLicenseType()
        {
            return GetDamLiveLicenseType();
        }

        /// <summary>
        /// Returns version of the DGSMStabDAM.dll
        /// </summary>
        /// <returns></returns>
        public string GetDllVersion()
        {
            DllVersionInfoStructure versionInfo;
            DllGetVersion(out versionInfo);
            return versionInfo.DwBuildNumber.ToString();
        }

        /// <summary>
        /// Create a project based on an input file.
        /// </summary>
        /// <param name="inputXmlString">XML in string form</param>
        /// <returns>The result code of the dll.</returns>
        public int CreateProjectFile(string inputXmlString)
        {
            return CreateMStabProject(inputXmlString);
        }

        /// <summary>
        /// Determines the last error that occurred for a project.
        /// </summary>
        /// <returns>The error message describing the error that has occurred.</returns>
        public new string ErrorMessage()
        {
            // Starts small; a native report of "buffer too small" also writes the size it needs
            // into bufferSize.
            Int32 bufferSize = 50;
            StringBuilder errorMessage = new StringBuilder(50);
            Int32 errorCode = GetErrorMessage(errorMessage, ref bufferSize);
            // Only one retry is made; if the second call still fails, the generic text below is
            // returned.
            if (errorCode == (int)DgsDLLErrors.DLL_ERROR_BUFFER_TOO_SMALL)
            {
                // Try again with bigger string buffer
                errorMessage = new StringBuilder(bufferSize);
                // bufferSize now holds the size the library asked for, so this buffer should fit
                // the message.
                errorCode = GetErrorMessage(errorMessage, ref bufferSize);
            }
            if (errorCode == DgsStandardDllInterface.DllErrorNone)
            {
                return errorMessage.ToString();
            }
            // Returned for any non-zero code, so the caller cannot tell a real message apart from
            // a failed lookup.
            return "Unknow error";
        }


        /// <summary>
        /// Convert the soil geometry 2D to 1D profile.
        /// <paramref name="inputXML"/> the input xml to make the conversion call
        /// <paramref name="outputXML"/> the output xml from converting the soil geometry2D file to a profile1D
        /// <paramref name="bufferSize"/> the buffer to contain the the output. The buffer size is a holder for any output strings and errormessages but needs to be 
        /// given an inital value by the caller of the function. Each time a buffer size insufficient error is called, the bufferSize will be updated to the correct buffer size
        /// and the function can be called again. 
        /// It it advisable to start with the buffersize 4096, the output XML is rather large.
        /// </summary>
        public int Geometry2DTo1DConversion(string inputXML, StringBuilder outputXML, ref Int32 bufferSize)
        {
            // On a buffer-too-small code, bufferSize holds the required size; the caller must
            // allocate a new builder of that capacity and call again.
            return ConvertGeometry2DTo1D(inputXML, outputXML, ref bufferSize);
        }

        /// <summary>
        /// Create soil geometry 2D data.
        /// <paramref name="inputXML"/> the input xml to make the call
        /// <paramref name="outputXML"/> the output xml containing the soil geometry 2D data
        /// <paramref name="bufferSize"/> the buffer to contain the the output. The buffer size is a holder for any output strings and errormessages but needs to be 
        /// given an inital value by the caller of the function. Each time a buffer size insufficient error is called, the bufferSize will be updated to the correct buffer size
        /// and the function can be called again. 
        /// It it advisable to start with the buffersize 4096, the output XML is rather large.
        /// </summary>
        public int CreateGeometry2DDataFromGeometry2D(string inputXML, StringBuilder outputXML, ref Int32 bufferSize)
        {
            // The same resize-and-retry rule as the 1D conversion applies to the size passed back
            // here.
            return CreateGeometry2DData(inputXML, outputXML, ref bufferSize);
        }

        /// <summary>
        /// Calculate critical piping length using MStabDam dll
        /// </summary>
        /// <param name="pointCount">pointCount</param>
        /// <param name="headLinePoints">headLinePoints</param>
        /// <returns></returns>
        public double PipingLengthCalculation(Int32 pointCount, ref LegacyCoordinate[] headLinePoints)
        {
            return CalculatePipingLength(pointCount, ref headLinePoints);
        }

        #endregion MSTAB

        /// <summary>
        /// Coordinate as passed to the dll
        /// </summary>
        public struct LegacyCoordinate
        {
            /// <summary>
            /// The field order x then z is the native memory layout; reordering the fields would
            /// swap the coordinates on the native side.
            /// </summary>
            public double x;
            public double z;
        }
    }

}
