using System.Collections.Generic;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Defines an interface for reloading different UI forms.
    /// </summary>
    public interface IReloadManager
    {
        /// <summary>
        /// Gets the <see cref="IReloadableUI"/> collection.
        /// </summary>
        IReloadableUI[] Forms { get; }

        /// <summary>
        /// Method to add a <see cref="IReloadableUI"/>.
        /// </summary>
        /// <param name="sender">the <see cref="IReloadableUI"/> to add</param>
        void AddComponent(object sender, System.EventArgs e);
        
        /// <summary>
        /// Method to remove a <see cref="IReloadableUI"/>.
        /// </summary>
        /// <param name="sender">the <see cref="IReloadableUI"/> to remove</param>
        void RemoveComponent(object sender, System.EventArgs aArgs);

        /// <summary>
        /// Method to apply the UICulture
        /// </summary>
        /// <param name="aform">the <see cref="IReloadableUI"/> that needs to be reloads</param>
        void ApplyCurrentUiCulture(IReloadableUI aform);

        /// <summary>
        /// Method to apply a culture
        /// </summary>
        /// <param name="aform">the <see cref="IReloadableUI"/> that needs to be reloads</param>
        void ApplyCulture(IReloadableUI aform);

        /// <summary>
        /// Method to apply UICulture to all forms
        /// </summary>
        void ApplyCurrentUiCultureToAll();

        /// <summary>
        /// Apply the culture translations
        /// </summary>
        /// <param name="aXmlPath">the translation xml file path</param>
        /// <param name="aXsdPath">the translation xsd file path</param>
        /// <param name="aLanguage">the language identifier</param>
        void SetLanguage(string aXmlPath, string aXsdPath, string aLanguage);

        /// <summary>
        /// Method to apply the data change to all forms
        /// </summary>
        /// <param name="models">the models to apply</param>
        void ApplyDataChangeToAll(List<object> models);
    }
}
