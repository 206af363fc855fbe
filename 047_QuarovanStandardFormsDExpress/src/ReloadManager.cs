/*
 * Tracks a list of open reloadable forms and pushes language and data changes into them. Forms
 * join and leave through AddComponent and RemoveComponent, whose event-handler signatures let them
 * be wired directly to events, and that list is the shared state every Apply method walks. A
 * culture change runs BindSupport.UpdateAll and then calls Reload on each form. ApplyCulture uses
 * reflection over a form's own fields to set translated Text, Caption, Hint, ToolTipTitle and
 * tooltip1 values looked up by key.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System;
using Quarovan.Standard.Language;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ReloadManager : IReloadManager
    {
        public ReloadManager()
        {
        }

        /// <summary>
        /// Returns a copy, so callers iterating it are unaffected by later adds or removes.
        /// </summary>
        public IReloadableUI[] Forms
        {
            get { return formList.ToArray(); }
        }
        
        public void AddComponent(object sender, EventArgs aEventArgs)
        {
            // Senders that are not IReloadableUI are ignored, and a form already listed is not
            // added twice.
            if (sender is IReloadableUI)
            {
                IReloadableUI reloadableEdit = sender as IReloadableUI;
                if (!formList.Contains(reloadableEdit))
                {
                    formList.Add(reloadableEdit);
                }
            }
        }

        public void RemoveComponent(object sender, EventArgs aEventArgs)
        {
            if (sender is IReloadableUI)
            {
                IReloadableUI reloadableEdit = sender as IReloadableUI;
                if (formList.Contains(reloadableEdit))
                {
                    formList.Remove(reloadableEdit);
                }
            }
        }

        /// <summary>
        /// The path and language arguments are not used here; the call only reapplies the current
        /// UI culture to every listed form.
        /// </summary>
        public void SetLanguage(string aXmlPath, string aXsdPath, string aLanguage)
        {
            // apply loaded language
            ApplyCurrentUiCultureToAll();
        }

        public void ApplyCurrentUiCultureToAll()
        {
            BindSupport.UpdateAll();

            foreach (IReloadableUI reloadableUI in formList)
            {
                ApplyCurrentUiCulture(reloadableUI);
            }
        }

        public void ApplyCurrentUiCulture(IReloadableUI aform)
        {
            aform.Reload();            
        }

        public void ApplyDataChangeToAll(List<object> models)
        {
            foreach (IReloadableUI reloadableUI in formList)
            {
                // Each form gets its own array copy of the models, and the data is handed over
                // before Reload runs.
                reloadableUI.UpdateData(models.ToArray());
                reloadableUI.Reload();
            }
        }

        public void ApplyCulture(IReloadableUI aform)
        {
            object form = aform;

            // DeclaredOnly limits the scan to fields declared on the form's concrete class, so
            // fields inherited from base forms are not translated.
            FieldInfo[] fields = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Public);
            
            List<ChangeInfo> controls = new List<ChangeInfo>(fields.Length + 1);
            
            // The form itself is entry zero under the name "$this" with its runtime type. Every
            // other entry uses the field's declared type, and that declared type is the one whose
            // properties are looked up below.
            controls.Add(new ChangeInfo("$this", form, form.GetType()));
            
            for (int i = 0; i < fields.Length; i++)
            {
                controls.Add(new ChangeInfo(fields[i].Name, fields[i].GetValue(form), fields[i].FieldType));
            }
            controls.TrimExcess();

            string newValue = string.Empty;
            for (int i = 0; i < controls.Count; i++)
            {
                if (controls[i].Value != null)
                {
                    // update the Text property of the control if the Type matches
                    if (ShouldTranslate(controls[i].Type) && controls[i].Type.GetProperty("Text", typeof(string)) != null && controls[i].Type.GetProperty("Text", typeof(string)).CanWrite)
                    {
                        // Keys join the form's full type name, the field name and the property;
                        // for example, form type A.MainForm with field okButton gives
                        // A.MainForm.okButton.Text.
                        string basekey = form.GetType().FullName + "." + controls[i].Name + ".Text";
                        newValue = LocalizationManager.GetTranslatedText(aform, basekey);
                        // A translation is applied only when it is non-null, non-empty and differs
                        // from the key itself; the same test guards every property below.
                        if (newValue != null && newValue != "" && !newValue.Equals(basekey))
                        {
                            controls[i].Type.InvokeMember("Text", BindingFlags.SetProperty, null, controls[i].Value, new object[] { newValue });
                        }
                    }
                    // A control whose Properties is a RepositoryItemCheckEdit gets the Caption on
                    // that repository item translated under the .Properties.Caption key, and its
                    // own Caption is then not touched. The ShouldTranslate filter applies here,
                    // but not to the control's own Caption, Hint or ToolTipTitle.
                    if (controls[i].Type.GetProperty("Properties", typeof(RepositoryItemCheckEdit)) != null)
                    {
                        var properties = controls[i].Type.GetProperty("Properties", typeof(RepositoryItemCheckEdit)).GetValue(controls[i].Value, null);
                        if (properties != null && ShouldTranslate(controls[i].Type) && properties.GetType().GetProperty("Caption", typeof(string)) != null && properties.GetType().GetProperty("Caption", typeof(string)).CanWrite)
                        {
                            string basekey = form.GetType().FullName + "." + controls[i].Name + ".Properties.Caption";
                            newValue = LocalizationManager.GetTranslatedText(aform, basekey);
                            if (newValue != null && newValue != "" && !newValue.Equals(basekey))
                            {
                                properties.GetType().InvokeMember("Caption", BindingFlags.SetProperty, null, properties, new object[] { newValue });
                            }
                        }
                    }
                    else if (controls[i].Type.GetProperty("Caption",typeof(string)) != null && controls[i].Type.GetProperty("Caption", typeof(string)).CanWrite)
                    {
                        string basekey = form.GetType().FullName + "." + controls[i].Name + ".Caption";
                        newValue = LocalizationManager.GetTranslatedText(aform, basekey);
                        if (newValue != null && newValue != "" && !newValue.Equals(basekey))
                        {
                            // Exceptions from setting Caption are swallowed, so one failing
                            // control does not stop the remaining translations; the other setters
                            // have no such guard.
                            try
                            {
                                controls[i].Type.InvokeMember("Caption", BindingFlags.SetProperty, null, controls[i].Value, new object[] { newValue });
                            }
                            catch{}
                        }
                    }
                    if (controls[i].Type.GetProperty("Hint", typeof(string)) != null && controls[i].Type.GetProperty("Hint", typeof(string)).CanWrite)
                    {
                        string basekey = form.GetType().FullName + "." + controls[i].Name + ".Hint";
                        newValue = LocalizationManager.GetTranslatedText(aform, basekey);
                        if (newValue != null && newValue != "" && !newValue.Equals(basekey))
                        {
                            controls[i].Type.InvokeMember("Hint", BindingFlags.SetProperty, null, controls[i].Value, new object[] { newValue });
                        }
                    }
                    if (controls[i].Type.GetProperty("ToolTipTitle", typeof(string)) != null && controls[i].Type.GetProperty("ToolTipTitle", typeof(string)).CanWrite)
                    {
                        string basekey = form.GetType().FullName + "." + controls[i].Name + ".ToolTipTitle";
                        newValue = LocalizationManager.GetTranslatedText(aform, basekey);
                        if (newValue != null && newValue != "" && !newValue.Equals(basekey))
                        {
                            controls[i].Type.InvokeMember("ToolTipTitle", BindingFlags.SetProperty, null, controls[i].Value, new object[] { newValue });
                        }
                    }
                }
            }
            
            // Starts at 1 to skip the "$this" entry, so only fields get a tooltip1 value, which is
            // read from the .ToolTipText key.
            for (int i = 1; i < controls.Count; i++)
            {
                if (controls[i].Value != null)
                {
                    string tipCaption = string.Empty;

                    if (controls[i].Type.GetProperty("tooltip1", typeof(string)) != null && controls[i].Type.GetProperty("tooltip1", typeof(string)).CanWrite)
                    {
                        string basekey = form.GetType().FullName + "." + controls[i].Name + ".ToolTipText";
                        tipCaption = LocalizationManager.GetTranslatedText(aform, basekey);
                        if (tipCaption != null && tipCaption != "" && !tipCaption.Equals(basekey))
                        {
                            controls[i].Type.InvokeMember("tooltip1", BindingFlags.SetProperty, null, controls[i].Value, new object[] { tipCaption });
                        }
                    }
                }
            }
        }

        private bool ShouldTranslate(Type type)
        {
            // IsSubclassOf is strict, so a field declared exactly as Control or BarItem is
            // skipped; TextEdit descendants are excluded, leaving their Text untouched.
            return (type.IsSubclassOf(typeof(Control)) || type.IsSubclassOf(typeof(BarItem))) && !type.IsSubclassOf(typeof(DevExpress.XtraEditors.TextEdit));
        }


        /// <summary>
        /// Changed only through AddComponent and RemoveComponent; the order in which forms were
        /// added is the order in which they are reloaded.
        /// </summary>
        private readonly List<IReloadableUI> formList = new List<IReloadableUI>();
    }
}
