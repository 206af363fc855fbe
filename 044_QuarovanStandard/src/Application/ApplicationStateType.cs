/*
 * Activities tracked by ApplicationState; only None leaves data event publishing on.
 */
namespace Quarovan.Standard.Application
{
    public enum ApplicationStateType { None, Updating, Validating, Calculating, Loading, Saving, Closing, NotApplicationChange, ReloadingData, ImportOrExport }
}
