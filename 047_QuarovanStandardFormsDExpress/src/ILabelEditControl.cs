using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Interface definition for specifying a label/edit control pair
    /// </summary>
    public interface ILabelEditControl
    {
        /// <summary>
        /// Editing control
        /// </summary>
        Control EditControl
        {get;}

        /// <summary>
        /// Label control
        /// </summary>
        Control LabelControl
        {get;}
    }
}
