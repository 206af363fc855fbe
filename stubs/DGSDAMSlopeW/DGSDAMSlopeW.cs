// Stand-in for the native library DGSDAMSlopeW.dll, which cannot be had: the entry points that
// Quarovan.Dam.Data.DGSDAMSlopeWInterface calls, in managed code. The SlopeW program that its projects are
// for cannot be had either, so it creates no projects: it answers 1 (fail) with its message.
public static class DGSDAMSlopeW
{
    private static string lastError = "";

    public static int DllGetVersion(out int buildNumber)
    {
        buildNumber = 1;
        return 0;
    }

    public static string GetDescription() => "Stand-in of the SlopeW library";

    public static string GetErrorMessage() => lastError;

    public static int CreateSlopeWProject(string inputXmlString)
    {
        lastError = "The stand-in of the SlopeW library creates no SlopeW projects";
        return 1;
    }
}
