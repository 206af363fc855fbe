/*
 * Holds the GUID string that the toolbox package class applies through its Guid attribute.
 */
namespace DevExpress.Workflow.ToolBoxPackage
{
    static class GuidList
    {
        public const string guidXafWorkflowToolboxPkgString = "4EEDA0DA-82FE-4E2F-9C44-ACAC815F6122";
    }
}
