/*
 * Hosts settings pages as tabs in an OK/Cancel dialog and ties each page to its settings object
 * through late binding, so edits stay in the controls until they are confirmed. AddTabPage adds a
 * page, sets its object as the page's SelectedObject and marks its bound controls for late
 * binding. OK writes dirty controls back to the objects and lets plugin pages save. Cancel, and
 * every time the dialog becomes visible, reload the objects into any page that has dirty controls.
 * The late bindings are removed when the dialog is disposed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab;
using Quarovan.Standard.Forms.DExpress.Interfaces;

namespace Quarovan.Standard.Forms.DExpress;

public partial class DialogTemplate : Form
{
    /// <summary>
    /// Maps each tab page to the user control it hosts. Confirm, Cancel and disposal walk these
    /// controls.
    /// </summary>
    private readonly Dictionary<Control, UserControl> tabControls = new Dictionary<Control, UserControl>();
    private readonly Dictionary<Control, object> tabObjects = new Dictionary<Control, object>();

    public DialogTemplate(string headerText)
    {
        InitializeComponent();

        BindSupport.BindText(this, this, headerText);
        BindSupport.BindText(this, okButton, "btNBDlgOk");
        BindSupport.BindText(this, cancelButton, "btNBDlgCancel");

        LocalizationSupport.Register(GetType(), this);
        LocalizationSupport.RegisterAndTranslate(GetType(), okButton);
        LocalizationSupport.RegisterAndTranslate(GetType(), cancelButton);

        // Late bindings live in a static dictionary, so the entries whose parent is one of this
        // dialog's pages are removed when the dialog is disposed.
        Disposed += (sender, args) =>
        {
            RemoveAllLateBindings();
        };
    }

    public bool ShowOkButton
    {
        set { okButton.Visible = value; }
    }

    public bool EnableCancelButton
    {
        get { return cancelButton.Enabled; }
        set { cancelButton.Enabled = value; }
    }

    public bool ResizeDialog { get; set; }

    /// <summary>
    /// SetLateBinding marks only the controls that BindSupport.parents lists under dialogTemplate
    /// at this moment. Controls bound after this call are not marked.
    /// </summary>
    public Control AddTabPage(string headerText, UserControl dialogTemplate, object settingsTemplate)
    {
        var tabPage = AddAsTabPage(headerText, dialogTemplate, settingsTemplate);
        SetupUserControl(dialogTemplate, settingsTemplate);
        BindSupportLateBinding.SetLateBinding(dialogTemplate);

        return tabPage;
    }

    public void SelectTabPage(Control tabPage)
    {
        if (tabPage != null)
        {
            TabControl.SelectedTabPage = tabPage as XtraTabPage;
        }
    }

    /// <summary>
    /// For each page, only controls marked dirty under that page are written back to the source,
    /// and their dirty flags are then cleared. After that, pages that implement
    /// ISettingsDialogPlugin save.
    /// </summary>
    public void Confirm()
    {
        foreach (var tabControl in tabControls.Values)
        {
            BindSupportLateBinding.UpdateSourceFromControl(tabControl);

            var dialog = tabControl as ISettingsDialogPlugin;
            if (dialog != null)
            {
                dialog.Save();
            }
        }
    }

    /// <summary>
    /// A page is reloaded by reassigning its object to its controls, but only when at least one of
    /// its late-bound controls is dirty. Otherwise that page is left as it is.
    /// </summary>
    public void Cancel()
    {
        foreach (var tabControl in tabControls.Values)
        {
            BindSupportLateBinding.UpdateControlFromSource(tabControl);
        }
    }

    public void RestoreValuesFromDataSource()
    {
        foreach (var keyValuePair in tabControls)
        {
            BindSupportLateBinding.UpdateControlFromSource(keyValuePair.Value);
        }
    }

    private XtraTabPage AddAsTabPage(string text, UserControl dialogTemplate, object settingsTemplate)
    {
        XtraTabPageCollection pages = TabControl.TabPages;
        XtraTabPage tabPage = pages.Add(text);

        // The tab header appears only once there are two or more pages, so a single page fills the
        // dialog without a tab strip.
        TabControl.ShowTabHeader = pages.Count > 1
                                       ? DefaultBoolean.True
                                       : DefaultBoolean.False;

        tabPage.Controls.Add(dialogTemplate);

        tabControls[tabPage] = dialogTemplate;
        tabObjects[tabPage] = settingsTemplate;

        return tabPage;
    }

    /// <summary>
    /// The cast throws InvalidCastException when the user control does not implement
    /// IPropertyControl.
    /// </summary>
    private static void SetupUserControl(UserControl control, object data)
    {
        control.AutoScroll = true;
        control.Dock = DockStyle.Fill;
        ((IPropertyControl)control).SelectedObject = data;
    }

    private void DialogTemplateLoad(object sender, System.EventArgs e)
    {
        SuspendLayout();
        ResumeLayout();
    }

    private void OkButtonClick(object sender, System.EventArgs e)
    {
        Confirm();
    }

    private void cancelButton_Click(object sender, System.EventArgs e)
    {
        Cancel();
    }

    private void RemoveAllLateBindings()
    {
        foreach (var tabControl in tabControls)
        {
            BindSupportLateBinding.RemoveLateBinding(tabControl.Value);
        }
    }

    /// <summary>
    /// Each time the dialog becomes visible, pending edits in dirty controls are replaced by the
    /// values held in the objects.
    /// </summary>
    private void DialogTemplate_VisibleChanged(object sender, System.EventArgs e)
    {
        if (Visible)
        {
            RestoreValuesFromDataSource();
        }
    }
}
