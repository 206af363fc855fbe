using DevExpress.XtraEditors;


namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Interface that defines a Settings validator.
    /// </summary>
    public interface ISettingsValidator
    {
        /// <summary>
        /// Repair the settings of the main from.
        /// </summary>
        void Repair();
    }


}
