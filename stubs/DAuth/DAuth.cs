// Stand-in for the native licence library DAuth that Quarovan.Authorization.DAuthClient wraps.
// No licence server can be reached here: the library initializes, but every checkout is refused.
using System;
using System.Runtime.InteropServices;

public static unsafe class DAuth
{
    private const string NoLicence = "No licence server is available: the licence is refused.";

    private static string lastError = "";

    public static bool initialize(bool dialogs, bool heartbeat, sbyte* path)
    {
        return initialize(dialogs, heartbeat);
    }

    public static bool initialize(bool dialogs, bool heartbeat)
    {
        lastError = "";
        return true;
    }

    public static bool initialize()
    {
        return initialize(false, false);
    }

    public static void cleanup()
    {
    }

    public static bool checkout(sbyte* feature, sbyte* version)
    {
        lastError = NoLicence;
        return false;
    }

    public static bool checkin(sbyte* feature)
    {
        lastError = NoLicence;
        return false;
    }

    public static bool disableBorrowing()
    {
        return false;
    }

    public static bool returnBorrowedFeature(sbyte* feature)
    {
        lastError = NoLicence;
        return false;
    }

    public static bool setDialogs(bool on)
    {
        return true;
    }

    public static bool setHeartbeat(bool on)
    {
        return true;
    }

    /// <summary>The errors recorded (the last one); the caller frees the text with <see cref="delete"/>.</summary>
    public static sbyte* getErrors()
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(lastError).ToPointer();
    }

    /// <summary>The last error; the caller frees the text with <see cref="delete"/>.</summary>
    public static sbyte* getLastError()
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(lastError).ToPointer();
    }

    public static void delete(sbyte* text, int isArray)
    {
        Marshal.FreeHGlobal(new IntPtr(text));
    }
}
