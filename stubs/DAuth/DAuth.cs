// Stand-in for the native licence library DAuth that Quarovan.Authorization.DAuthClient wraps.
// No licence server can be reached here: the library initializes, but every checkout is refused.
using System;
using System.Runtime.InteropServices;

public static unsafe class DAuth
{
    private const string NoLicence = "No licence server is available: could not borrow license.";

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

    // What the licence server tells about a feature: nothing, as no licence is granted.
    public static bool getVendor(sbyte* feature, sbyte** vendor) => Refuse();
    public static bool getDistributor(sbyte* feature, sbyte** distributor) => Refuse();
    public static bool getNotice(sbyte* feature, sbyte** notice) => Refuse();
    public static bool getUsername(sbyte* feature, sbyte** username) => Refuse();
    public static bool getCurrentUsers(sbyte* feature, sbyte** users) => Refuse();
    public static bool getAvailableFeatures(sbyte** features) => Refuse();
    public static bool getCount(sbyte* feature, int* count) => Refuse();
    public static bool getAvailableLicenses(sbyte* feature, int* count) => Refuse();
    public static bool getUsedLicenses(sbyte* feature, sbyte* user, int* count) => Refuse();
    public static bool getExpiration(sbyte* feature, int* year, int* month, int* day) => Refuse();
    public static bool isServer(sbyte* feature, int* isServer) => Refuse();

    private static bool Refuse()
    {
        lastError = NoLicence;
        return false;
    }
}
