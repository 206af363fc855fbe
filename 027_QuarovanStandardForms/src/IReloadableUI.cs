using System;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Defines an interface for UI's to reload.
    /// </summary>
    public interface IReloadableUI
    {
        /// <summary>
        /// Method to register this UI to the <see cref="IReloadManager"/>.
        /// </summary>
        /// <param name="aReloadManager">the <see cref="IReloadManager"/> to register to</param>
        void RegisterUIComponent(IReloadManager aReloadManager);

        /// <summary>
        /// Method to reload the UI.
        /// </summary>
        void Reload();

        /// <summary>
        /// Method to update with new data.
        /// </summary>
        /// <param name="models">the models that need update to the UI</param>
        void UpdateData(params Object[] models);
    }
}
