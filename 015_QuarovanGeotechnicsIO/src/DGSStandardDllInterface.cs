/*
 * Base class holding the integer error codes 1 to 8 as constants, two static code fields, and two
 * methods that return a fixed string.
 */
namespace Quarovan.Geotechnics.IO
{
    public class DgsStandardDllInterface
    {
        // dll error codes
        public const int DllUErrorNoLicense = 1;
        public const int DllErrorUserAborted = 2;
        public const int DllErrorNonCompliantXml = 3;
        public const int DllErrorInvalidInputData = 4;
        public const int DllErrorHandledFatal = 5;
        public const int DllErrorUnhandledFatal = 6;
        public const int DllErrorInvalidHandle = 7;
        public const int DllErrorOutputBufferTooSmall = 8;
        
        /// <summary>
        /// Unlike the codes above, this is a static field and not a const, so it can be reassigned
        /// at runtime, and the new value is shared by every instance.
        /// </summary>
        public static int DllErrorNone = 0;
        public static int DllErrorLastErrorCode;


        public string GetDllVersion()
        {
            return "To be implemented";
        }

        public string ErrorMessage()
        {
            return "To be implemented";
        }
    }
}
