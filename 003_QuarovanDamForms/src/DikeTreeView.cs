using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// The navigator of the dike: the dike job with its location jobs, their name and whether
    /// they are run.
    /// </summary>
    public class DikeTreeView : TreeViewControl
    {
        public DikeTreeView()
        {
            Name = "DikeTreeView";
            ShowRoot = true;
            ShowToolbar = false;
        }
    }
}
