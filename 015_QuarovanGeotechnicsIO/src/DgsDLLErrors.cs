namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// The return codes of the native libraries (the values of DgsStandardDllInterface's codes).
    /// </summary>
    public enum DgsDLLErrors
    {
        DLL_ERROR_NONE = 0,
        DLL_ERROR_NO_LICENSE = 1,
        DLL_ERROR_USER_ABORTED = 2,
        DLL_ERROR_NON_COMPLIANT_XML = 3,
        DLL_ERROR_INVALID_INPUT_DATA = 4,
        DLL_ERROR_HANDLED_FATAL = 5,
        DLL_ERROR_UNHANDLED_FATAL = 6,
        DLL_ERROR_INVALID_HANDLE = 7,
        DLL_ERROR_BUFFER_TOO_SMALL = 8
    }
}
