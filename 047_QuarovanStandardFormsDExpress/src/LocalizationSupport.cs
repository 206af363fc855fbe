/*
 * Keeps a static registry that maps each UI component to a translation key and to the type that
 * scopes that key, and writes translated text back into the component. Register stores the pair,
 * TranslateComponents and TranslateAll ask LocalizationManager for the text, and SetText applies
 * it according to the component's kind. The two dictionaries share the same keys and are always
 * filled and emptied together. A static subscription to LocalizationManager.CultureChanged
 * retranslates every registered component whenever the culture changes.
 */
using Quarovan.Standard.Language;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Provides API to translate dexpress form components.
    /// </summary>
    public static class LocalizationSupport
    {

        /// <summary>
        /// Keyed by the component object itself, so entries hold strong references to their
        /// components until Unregister removes them.
        /// </summary>
        private static readonly Dictionary<object, string> identifiers;
        private static readonly Dictionary<object, Type> componentTypes;
        /// <summary>
        /// Fallback handlers for components of kinds not handled directly, consulted in the order
        /// they were added.
        /// </summary>
        private static readonly List<IGetSetText> texts;

        static LocalizationSupport()
        {
            identifiers = new Dictionary<object, string>();
            componentTypes = new Dictionary<object, Type>();
            texts = new List<IGetSetText>();

            // This subscription is made once for the process and never removed.
            LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;
        }

        /// <summary>
        /// Registers components with their translation keys.
        /// </summary>
        /// <param name="translationParent">The namespace translationParent.</param>
        /// <param name="componentTranslationKeyAssociations">The translation keys.</param>
        public static void Register(Type translationParent, IEnumerable<KeyValuePair<object, string>> componentTranslationKeyAssociations)
        {
            foreach (KeyValuePair<object, string> kvp in componentTranslationKeyAssociations)
            {
                // The first registration of a component wins; a later call with a different key or
                // type is ignored unless the component is unregistered first.
                if (!identifiers.ContainsKey(kvp.Key))
                {
                    identifiers[kvp.Key] = kvp.Value;
                    componentTypes[kvp.Key] = translationParent;
                }
            }
        }

        /// <summary>
        /// Registers the given components and keys them with their current text.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="components">The components</param>
        public static void Register(Type type, params object[] components)
        {
            foreach (var component in components)
            {
                if (!identifiers.ContainsKey(component))
                {
                    // The key is the component's text at this moment, so registering before any
                    // translation makes the designer text the key.
                    identifiers[component] = GetText(component);
                    componentTypes[component] = type;
                }
            }
        }

        /// <summary>
        /// Unregisters the specified components.
        /// </summary>
        /// <param name="components">The components.</param>
        public static void Unregister(params object[] components)
        {
            foreach (var component in components)
            {
                // Dictionary.Remove returns false for an absent key, so unregistering a component
                // that was never registered has no effect.
                identifiers.Remove(component);
                componentTypes.Remove(component);
            }
        }

        /// <summary>
        /// Registers and translates the given components.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="components">The components</param>
        public static void RegisterAndTranslate(Type type, params object[] components)
        {
            // Components that were already registered keep their earlier key and type but are
            // still translated with them.
            Register(type, components);
            TranslateComponents(components);
        }

        /// <summary>
        /// Registers and translates the given components.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="componentTranslationKeyAssociations">The translation keys</param>
        public static void RegisterAndTranslate(Type type, IDictionary<object, string> componentTranslationKeyAssociations)
        {
            Register(type, componentTranslationKeyAssociations);
            // Only the dictionary's keys are translated here; the stored key is used, which may
            // differ from the supplied value if the component was registered before.
            TranslateComponents(componentTranslationKeyAssociations.Keys);
        }

        /// <summary>
        /// Translates all components
        /// </summary>
        public static void TranslateAll()
        {
            foreach (var identifier in identifiers.Keys)
            {
                // Indexing componentTypes with the same key relies on both dictionaries always
                // holding the same components.
                SetText(identifier, LocalizationManager.GetTranslatedText(componentTypes[identifier], identifiers[identifier]));
            }
        }

        /// <summary>
        /// Registers a general <paramref name="text"/> object.
        /// </summary>
        public static void RegisterGetSetText(IGetSetText text)
        {
            texts.Add(text);
        }

        /// <summary>
        /// Gets the current textual value of the given component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>The text.</returns>
        public static string GetText(object component)
        {
                // Checks run in a fixed order and the first match returns, so a component of more
                // than one listed kind is read through the earliest branch.
                if (component is DevExpress.XtraBars.BarItem barItem)
                {
                    return barItem.Caption;
                }

                if (component is Control control)
                {
                    return control.Text;
                }

                if (component is DevExpress.XtraNavBar.NavBarItem navBarItem)
                {
                    return navBarItem.Caption;
                }

                if (component is System.Windows.Forms.ToolStripMenuItem toolStripMenuItem)
                {
                    return toolStripMenuItem.Text;
                }

                if (component is DevExpress.XtraGrid.Columns.GridColumn gridColumn)
                {
                    return gridColumn.Caption;
                }

                if (component is DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn)
                {
                    return treeListColumn.Caption;
                }

                // Only the first handler that accepts the component is used.
                foreach (var text in texts)
                {
                    if (text.CanGetSetText(component))
                    {
                        return text.GetText(component);
                    }
                }

                // With no matching kind or handler, ToString supplies the text, and through
                // Register that string becomes the translation key.
                return component.ToString();
            
        }

        /// <summary>
        /// Sets the text value of the given component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="text">The text.</param>
        public static void SetText(object component, string text)
        {
                if (component is DevExpress.XtraBars.BarItem barItem)
                {
                    barItem.Caption = text;
                    return;
                }

                if (component is Control control)
                {
                    control.Text = text;
                    return;
                }

                if (component is DevExpress.XtraNavBar.NavBarItem navBarItem)
                {
                    navBarItem.Caption = text;
                    return;
                }

                if (component is System.Windows.Forms.ToolStripMenuItem toolStripMenuItem)
                {
                    toolStripMenuItem.Text = text;
                    return;
                }

                if (component is DevExpress.XtraGrid.Columns.GridColumn gridColumn)
                {
                    // Moves a bracketed part to a new line in the column header, e.g. "Length [m]"
                    // becomes "Length\n[m]"; every " [" in the text is replaced.
                    gridColumn.Caption = text.Replace(" [", "\n[");
                    return;
                }

                if (component is DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn)
                {
                    treeListColumn.Caption = text.Replace(" [", "\n[");
                    return;
                }

                // If no handler accepts the component, the text is dropped without an error.
                foreach (var getSetText in texts)
                {
                    if (getSetText.CanGetSetText(component))
                    {
                        getSetText.SetText(component, text);
                        // Stopping here keeps a second matching handler from overwriting the text.
                        break;
                    }
                }
        }

        private static void LocalizationManager_CultureChanged(object sender, EventArgs e)
        {
            TranslateAll();
        }

        private static void TranslateComponents(IEnumerable<object> components)
        {
            foreach (var component in components)
            {
                // The indexers throw KeyNotFoundException for an unregistered component; both
                // public callers register the components immediately before this call.
                Type translationParent = componentTypes[component];
                string key = identifiers[component];
                string textValue = LocalizationManager.GetTranslatedText(translationParent, key);
                SetText(component, textValue);
            }
        }
    }
}
