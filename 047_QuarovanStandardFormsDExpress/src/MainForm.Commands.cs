/*
 * Carries out the main window's commands and wires its menus and toolbars to them.
 * SetCommandsForUIElements binds menu, toolbar and dock-panel items to the Execute*,
 * ShowDockPanel* and other command methods by name. Saving goes from SaveProject(bool) through the
 * SaveFile dialog to SaveProject(string), which picks a handler from saveFileHandlers by lowercase
 * extension; only a handler's success updates applicationTemplate's FileName, HasUnsavedChanges
 * and HasBeenSavedPreviously. The isSaving flag, set while a handler runs, makes the Save commands
 * skip their save. HideUnusedControls uses the useControl dictionary to decide which dock panels
 * and menus show, and it adds a menu item for each table and chart tab page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms.DExpress
{
    public partial class MainForm : XtraForm, IReloadableUI, IVisibleEnabled, IDescriptive
    {
        #region private static methods

        /// <summary>
        /// Writes the text with the StreamWriter's default encoding and hands back the underlying
        /// stream. The writer is not disposed because disposing it would also close the returned
        /// stream.
        /// </summary>
        private static Stream GenerateStreamFromString ( string s )
        {
            var stream = new MemoryStream ();
            var writer = new StreamWriter ( stream );
            writer.Write ( s );
            writer.Flush ();
            // Rewinds the stream so the caller reads from the first byte; left at the end, a
            // reader would see an empty stream.
            stream.Position = 0;
            return stream;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Sits in the user's Quarovan directory and is named after the process: a FriendlyName of
        /// "App.exe" gives "App.layout".
        /// </summary>
        private string GetLayoutFile () => Path.Combine ( GetLocalUserQuarovanDirectoryPath (), AppDomain.CurrentDomain.FriendlyName.Replace ( ".exe", ".layout" ) );

        /// <summary>
        /// Same directory and naming as GetLayoutFile with "tmp" added before the extension, so
        /// "App.exe" gives "Apptmp.layout". ExecuteResetCommand restores the dock layout from this
        /// file.
        /// </summary>
        private string GetTemporaryLayoutFile () => Path.Combine ( GetLocalUserQuarovanDirectoryPath (), AppDomain.CurrentDomain.FriendlyName.Replace ( ".exe", "tmp.layout" ) );

        /// <summary>
        /// Returns only the name, without directory or extension. It tries baseFileName followed by
        /// 1, 2, 3 and so on until no file exists: if "Dam1.xyz" exists and "Dam2.xyz" does not,
        /// the result is "Dam2". Directory and extension are joined with a backslash and a dot.
        /// </summary>
        private static string GetNextFileName ( string baseFileName, string aDirectoryName, string aFileExtension )
        {
            string path;
            string name;
            int n = 1;
            do 
            {
                name = $"{baseFileName}{n++}";
                path = $"{aDirectoryName}\\{name}.{aFileExtension}";
            } 
            while ( File.Exists ( path ) && n < int.MaxValue );
            // The counter is raised each time a name is built, so reaching int.MaxValue ends the
            // search with an exception instead of an overflow.
            if ( n == int.MaxValue )
            {
                throw new Exception ( "could not find next available file path: integer overflow" );
            }
            return name;
        }

        private DialogResult OpenFile ( OpenFileDialog aOpenFileDialog, ref string aFileName )
        {
            // The filter chosen at the last open is restored from ProgramSettings here, and the
            // user's new choice is stored back after the dialog closes.
            aOpenFileDialog.FilterIndex = ProgramSettings.OpenFileFiterIndex;
            MessageBoxManager.Cancel = LocalizationManager.GetTranslatedText ( typeof ( MainForm ), "btNBDlgCancel" );
            MessageBoxManager.OK = LocalizationManager.GetTranslatedText ( typeof ( MainForm ), "btNBDlgOpen" );
            // Register and Unregister enclose only the ShowDialog call, with the translated Cancel
            // and Open captions set just before it.
            MessageBoxManager.Register ( );
            DialogResult result = aOpenFileDialog.ShowDialog ( );
            MessageBoxManager.Unregister ( );

            ProgramSettings.OpenFileFiterIndex = aOpenFileDialog.FilterIndex;
            // The caller's name is replaced only on OK and only when the full path has a dot after
            // its first character. The result is returned in every case, so a caller can get OK
            // with its name unchanged.
            if ( result == DialogResult.OK && aOpenFileDialog.FileName.IndexOf ( "." ) > 0 )
            {
                aFileName = aOpenFileDialog.FileName;
            }

            // Repaints the form once the dialog has closed.
            this.Refresh ( );
            return result;
        }

        /// <summary>
        /// When auto naming is on, the dialog starts from the caller's name, but only for a project
        /// saved before; otherwise it starts from the current project name. On OK the name is handed
        /// back; an existing file there is left for the save handler to overwrite.
        /// </summary>
        private DialogResult SaveFile ( ref string fileName, bool isAutoFileDirectoryNamingOn )
        {
            // With auto naming off, the dialog keeps whatever FileName it already held.
            if ( isAutoFileDirectoryNamingOn )
            {
                saveDialog.FileName = applicationTemplate.HasBeenSavedPreviously ? fileName : currentProjectFileName;
            }

            MessageBoxManager.Cancel = LocalizationManager.GetTranslatedText ( typeof ( MainForm ), "btNBDlgCancel" );
            MessageBoxManager.OK = LocalizationManager.GetTranslatedText ( typeof ( MainForm ), "btNBDlgSave" );
            MessageBoxManager.Register ( );
            DialogResult result = saveDialog.ShowDialog ();
            MessageBoxManager.Unregister ( );

            // Only OK hands the chosen path back; on Cancel the caller's name is kept.
            if ( result == DialogResult.OK )
            {
                fileName = saveDialog.FileName;
            }

            return result;
        }

        private void HideUnusedControls ()
        {
            // A control's dock panel is shown only when useControl contains the control; every
            // other dynamic control's panel is hidden.
            foreach ( Control c in DynamicControls )
            {
                FormsSupport.GetDockPanel ( c ).Visibility = useControl.ContainsKey ( c ) ? DockVisibility.Visible : DockVisibility.Hidden;
            }

            if ( useControl.ContainsKey ( GeometryEditor ) )
            {
                FormsSupport.MakeTreeVisible ( GeometryEditor );
            }

            // Each menu is shown only when its control is in use, and it is tied to that control
            // for menuItem_ItemClick. Each call of this method subscribes the handlers again and
            // adds new items to the tables and charts menus.
            ConfigureMenu ( GeometryMenu, GeometryEditor );
            ConfigureMenu ( ImageMenu, DynamicImageControl );
            ConfigureMenu ( ReportMenu, DynamicReportControl );
            ConfigureMenu ( NavigatorMenu, NavigatorControl );
            ConfigureMenu ( PropertiesMenu, DynamicPropertyControl );
            ConfigureMenu ( ResourcesMenu, graphicalAssignForm ); 
            ConfigureMenu ( OutputMenu, DynamicOutputControl );
            ConfigureMenu ( MessagesMenu, MessagesControl );

            // The array holds only the table tab control, so the check below always matches it.
            foreach ( XtraTabControl tabControl in new[] { dynamicTableControl.TabControl } )
            {
                foreach ( XtraTabPage tabPage in tabControl.TabPages )
                {
                    // The Tag holds the page's first control, which menuItem_ItemClick uses to
                    // highlight that control. A page with no controls would throw here.
                    BarButtonItem btn = new BarButtonItem ( TemplateBarManager, tabPage.Text )
                    { Caption = tabPage.Text, Tag = tabPage.Controls[0] };
                    btn.ItemClick += menuItem_ItemClick;

                    Type type = null;

                    if ( tabControl == dynamicTableControl.TabControl )
                    {
                        type = dynamicTableControl.GetType ( GetGridViewControl ( tabPage ) );
                    }

                    // When no type is found, the button is not registered for translation and
                    // keeps the tab text as its caption.
                    if ( type != null ) LocalizationSupport.RegisterAndTranslate ( type, btn );
                    TablesMenu.AddItem ( btn );
                }
            }

            foreach ( XtraTabPage tabPage in DynamicChartControl.TabControl.TabPages )
            {
                // Chart buttons get no explicit Caption, only the tab text passed to the
                // constructor, and they are always registered for translation.
                BarButtonItem btn = new BarButtonItem (TemplateBarManager, tabPage.Text){ Tag = tabPage.Controls[0]};
                btn.ItemClick += menuItem_ItemClick;
                LocalizationSupport.RegisterAndTranslate ( DynamicChartControl.GetType ( GetUserControl ( tabPage ) ), btn );
                ChartsMenu.AddItem ( btn );
            }

            // Runs after the tables and charts menus are filled, so a submenu that received no
            // items is hidden.
            UpdateMenuVisibility ( TablesMenu );
            UpdateMenuVisibility ( ChartsMenu );
            UpdateMenuVisibility ( ImportMenu );
            UpdateMenuVisibility ( ExportMenu );
            UpdateMenuVisibility ( ProjectMenu );
        }

        /// <summary>
        /// Returns the first GridViewControl on the page, or null when there is none.
        /// </summary>
        private Control GetGridViewControl ( XtraTabPage tabPage ) => tabPage.Controls.OfType <GridViewControl> ().FirstOrDefault();

        private Control GetChartControl ( XtraTabPage tabPage ) => GetUserControl ( tabPage );

        /// <summary>
        /// Returns the first UserControl placed directly on the page, or null.
        /// </summary>
        private Control GetUserControl ( XtraTabPage tabPage ) => tabPage.Controls.OfType<UserControl> ().FirstOrDefault ();

        private void UpdateMenuVisibility ( BarSubItem menuItem )
        {
            // A submenu with no links is hidden; otherwise each of its items is registered with
            // this submenu as its parent.
            menuItem.Visibility = menuItem.ItemLinks.Count > 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
            foreach ( BarItemLink barButton in menuItem.ItemLinks )
            {
                FormsSupport.RegisterParent ( barButton.Item, menuItem );
            }
        }

        private void ConfigureMenu ( BarItem menuItem, Control control )
        {
            menuItem.Visibility = useControl.ContainsKey ( control ) ? BarItemVisibility.Always : BarItemVisibility.Never;

            menuItem.Tag = control;
            menuItem.ItemClick += menuItem_ItemClick;
        }

        // Look through the menu to see which control has to be made visible,
        // start animation so it is easier for user to see
        private void menuItem_ItemClick ( object sender, ItemClickEventArgs e )
        {
            // Items whose Tag is not a Control, null included, do nothing.
            if ( e.Item.Tag is Control control )
            {
                FormsSupport.AttractAttention ( control );
            }
        }

        /// <summary>
        /// The four MRU commands use fixed positions 0 to 3, so NewMRUbuttonList needs at least
        /// that many entries when they run. The file is identified by the button's caption.
        /// </summary>
        private void ExecuteMRU1 () => MRUButtonItemClick ( NewMRUbuttonList[0].Caption );

        private void ExecuteMRU2 () => MRUButtonItemClick ( NewMRUbuttonList[1].Caption );

        private void ExecuteMRU3 () => MRUButtonItemClick ( NewMRUbuttonList[2].Caption );

        private void ExecuteMRU4 () => MRUButtonItemClick ( NewMRUbuttonList[3].Caption );

        private void MRUButtonItemClick ( string mruFile )
        {
            Refresh ();
            // When MRUFileOpen returns false, the user gets a warning and no project is opened.
            if ( !MRUFileOpen ( mruFile ) )
            {
                Messenger.Show ( LocalizationManager.GetTranslatedText ( this, "FileDoseNotExist" ),
                                 LocalizationManager.GetTranslatedText ( this, "CommandlineWarningText" ),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning );
                return;
            }
            OpenProject ( mruFile );
        }

        private void UpdateUIFromData ()
        {
            // The user-defined colour option selects the "Office 2007 Silver" skin through the
            // default look and feel. The other option turns the default look and feel off and uses
            // the XP theme with the OfficeXP paint style.
            if ( ProgramSettings.IsUserDefinedColorRadioButtonSelected )
            {
                MStabMainLookAndFeel.LookAndFeel.SkinName = "Office 2007 Silver";
                LookAndFeel.UseDefaultLookAndFeel = true;
                MStabMainLookAndFeel.LookAndFeel.UseDefaultLookAndFeel = true;
                MStabMainLookAndFeel.LookAndFeel.UseWindowsXPTheme = false;
                TemplateBarManager.GetController ().PaintStyleName = "Skin";
                LookAndFeel.UseWindowsXPTheme = false;
            }
            else
            {
                LookAndFeel.UseDefaultLookAndFeel = false;
                MStabMainLookAndFeel.LookAndFeel.UseDefaultLookAndFeel = false;
                MStabMainLookAndFeel.LookAndFeel.UseWindowsXPTheme = true;
                TemplateBarManager.GetController ().PaintStyleName = "OfficeXP";
                LookAndFeel.UseWindowsXPTheme = true;
            }
        }

        // Coppel all the application controls to corresponding centralized menu
        private void SetCommandsForUIElements ()
        {
            // Bind2 receives two UI elements and Bind one, each with the target object, the type
            // and the member name. nameof keeps these names in step with the methods.
            BindSupport.Bind2 ( this, NewMenu, NewToolBarItem, typeof(MainForm), nameof(ExecuteNewCommand) );
            BindSupport.Bind2 ( this, OpenMenu, OpenToolBarItem, typeof ( MainForm ), nameof ( ExecuteOpenCommand ) );
            BindSupport.Bind2 ( this, SaveMenu, SaveToolBarItem, typeof (MainForm), nameof ( ExecuteSaveCommand ) );
            BindSupport.Bind ( this, SaveAsMenu, typeof ( MainForm ), nameof ( ExecuteSaveAsCommand ) );
            BindSupport.Bind2 ( this, HelpHelpItem, HelpToolBarItem, typeof (MainForm), nameof(ExecuteHelpCommand) );
            BindSupport.Bind ( this, MainFormTemplateFileExitItem, typeof ( MainForm ), nameof ( ExecuteExitCommand ) );
            BindSupport.Bind ( this, ExitMenu, typeof ( MainForm ), nameof ( ExecuteExitCommand ) );
            BindSupport.Bind2 ( this, ResetMenu, ResetToolbarItem, typeof(MainForm), nameof(ExecuteResetCommand) );
            BindSupport.Bind2 ( this, MainFormTemplateEditUndoItem, UndoButton, typeof (MainForm), nameof ( ExecuteUndoCommand ) );
            // Unlike the other Bind2 calls, this one passes the toolbar button before the menu
            // item.
            BindSupport.Bind2 ( this, RedoButton, MainFormTemplateEditRedoItem, typeof (MainForm), nameof ( ExecuteRedoCommand ) );
            BindSupport.Bind( this, MainFormTemplateEditDeleteItem, typeof(MainForm), nameof(ExecuteDeleteCommand) );
            BindSupport.Bind( this, MainFormTemplateEditClearItem, typeof(MainForm), nameof(ExecuteClearSelectionCommand) );

            // Each dock panel is reached both from its menu item and, bound as a Label, from the
            // panel itself; both lead to the same ShowDockPanel method.
            BindSupport.Bind( this, DockPanel1Menu, typeof(MainForm), nameof(ShowDockPanel1) );
            BindSupport.Bind( this, DockPanel2Menu, typeof(MainForm), nameof(ShowDockPanel2) );
            BindSupport.Bind( this, DockPanel3Menu, typeof(MainForm), nameof(ShowDockPanel3) );
            BindSupport.Bind( this, DockPanel4Menu, typeof(MainForm), nameof(ShowDockPanel4) );
            BindSupport.Bind( this, DockPanel5Menu, typeof(MainForm), nameof(ShowDockPanel5) );
            BindSupport.Bind( this, DockPanel1, typeof(MainForm), nameof(ShowDockPanel1), BindingType.Label );
            BindSupport.Bind( this, DockPanel2, typeof(MainForm), nameof(ShowDockPanel2), BindingType.Label );
            BindSupport.Bind( this, DockPanel3, typeof(MainForm), nameof(ShowDockPanel3), BindingType.Label );
            BindSupport.Bind( this, DockPanel4, typeof(MainForm), nameof(ShowDockPanel4), BindingType.Label );
            BindSupport.Bind( this, DockPanel5, typeof(MainForm), nameof(ShowDockPanel5), BindingType.Label );
            BindSupport.Bind( this, UnitsBarButton, typeof(MainForm), nameof(SelectUnits) );
            BindSupport.Bind( this, OptionsMenu, typeof(MainForm), nameof(SelectProgramOptions) );
            
            BindSupport.Bind<MainForm>( this, LicenseBarButton, p => p.SelectLicense () );
            BindSupport.Bind(this, HelpAboutItem, typeof(MainForm), nameof(AboutCommand));
            // Run and Abort are bound against calculationPanel with members of CalculationManager,
            // not against this form.
            BindSupport.Bind2 ( calculationPanel, RunMenu, RunBarButton, typeof (CalculationManager), nameof ( Quarovan.Standard.Calculate.CalculationManager.Run ) );
            BindSupport.Bind2 ( calculationPanel, AbortMenu, AbortBarButton, typeof ( CalculationManager ), nameof ( Quarovan.Standard.Calculate.CalculationManager.Abort ) );
            BindSupport.Bind ( this, MessagesControl.UserMessagesGridViewControl, typeof ( MainForm ), nameof ( ValidationResults ) );
            BindSupport.Bind ( DynamicOutputControl, DynamicOutputControl.LogMessagesGridViewControl, typeof ( LogManager ), nameof( LogManager.Messages ) );

            // After the bindings, each bound owner is assigned its data: the form itself, the
            // LogManager instance and the CalculationManager.
            BindSupport.Assign ( this, this );
            BindSupport.Assign ( DynamicOutputControl, LogManager.Instance );
            BindSupport.Assign ( calculationPanel, CalculationManager );

            LocalizationSupport.RegisterAndTranslate ( GetType (), MessagesMenu, OutputMenu, TablesMenu, ChartsMenu, GeometryMenu,
                                                       ReportMenu, ImageMenu );
        }

        // show methods for all dock panels
        private void ShowDockPanel1 () => FormsSupport.AttractAttention ( DockPanel1 );

        private void ShowDockPanel2 () => FormsSupport.AttractAttention ( DockPanel2 );

        private void ShowDockPanel3 () => FormsSupport.AttractAttention ( DockPanel3 );

        private void ShowDockPanel4 () => FormsSupport.AttractAttention ( DockPanel4 );

        private void ShowDockPanel5 () => FormsSupport.AttractAttention ( DockPanel5 );

        [Label("About")]
        private void AboutCommand ()
        {
            // when the backoffice dialog is also used as the frontend for calculation, we don't want the About
            // button to update the selection, because this causes visibility problems when it is deselected again
            if ( !UseTemplateDialog )
            {
                // Publishes the about object as the new selection before any dialog opens.
                DataEventPublisher.SelectionChanged ( about );
            }
            
            // generic "about" pane
            if ( AboutDialog != null )
            {
                // A supplied AboutDialog is shown modally, owned by this form. Otherwise a new
                // DialogTemplate is built on every call.
                AboutDialog.ShowDialog ( this );
            }
            else
            {
                DialogTemplate dt = new DialogTemplate ( "About" ) { ShowOkButton = true };
                dt.AddTabPage ( "About", new AboutControl(), about );
                // Each extra page uses its key as the page control, Item1 as the page caption and
                // Item2 as the object given to the page.
                foreach ( KeyValuePair<UserControl, Tuple<string, object>> kvp in additionalAboutTabPages )
                {
                    dt.AddTabPage ( kvp.Value.Item1, kvp.Key, kvp.Value.Item2 );
                }

                dt.ShowDialog ();
            }
        }

        [Label("Save")]
        private void ExecuteSaveCommand () 
        {
            // Raised before the isSaving check, so it still fires when a save is already running;
            // in that case no second save starts.
            RaiseBeginValidationOrSave ();

            if ( !isSaving )
            {
                SaveProject ( false );
            }
        }

        [Label("Save As")]
        private void ExecuteSaveAsCommand ()
        {
            RaiseBeginValidationOrSave ();

            if ( !isSaving )
            {
                SaveProject ( true );
            }
        }

        /// <summary>
        /// Returns Cancel when the user cancels the save dialog, or when the name chosen there left
        /// the changes unsaved. If a previously saved project has an extension with a save handler,
        /// it is saved straight to its file name.
        /// </summary>
        private DialogResult SaveProject ( bool isSaveAs )
        {
            saveDialog.RestoreDirectory = true;
            string fileName = applicationTemplate.FileName;

            if ( !isSaveAs )
            {
                // The extension is the text after the last dot, in lowercase: "C:\p\Dam.XYZ" gives
                // "xyz". A name with no dot gives the whole name.
                string ext = fileName.Substring ( fileName.LastIndexOf ( "." ) + 1 ).ToLower ();
                if ( !saveFileHandlers.ContainsKey ( ext ) )
                {
                    // if no save handler has been registered, switch to saveAs
                    if ( fileName.Length > 4 )
                    {
                        // Removes the last three characters, which drops a three-letter extension
                        // and keeps its dot: "Dam.abc" becomes "Dam." and then "Dam.xyz" when
                        // "xyz" is the first handler key. With no handlers, nothing is appended.
                        fileName = fileName.Substring ( 0, fileName.Length - 3 );
                    }

                    fileName += saveFileHandlers.Keys.FirstOrDefault ();
                    isSaveAs = true;
                }
            }

            // A plain save skips the dialog only for a project saved before; otherwise it falls
            // through to the dialog like Save As.
            if ( applicationTemplate.HasBeenSavedPreviously && !isSaveAs )
            {
                SaveProject ( fileName );
                return DialogResult.OK;
            }

            switch ( SaveFile ( ref fileName, true ) )
            {
                case DialogResult.OK:
                    SaveProject ( fileName );
                    // A name that no save handler takes writes nothing; the changes stay unsaved.
                    return applicationTemplate.HasUnsavedChanges ? DialogResult.Cancel : DialogResult.OK;
                case DialogResult.Cancel:
                    return DialogResult.Cancel;
                // Dialog results other than OK and Cancel count as success without saving.
                default:
                    // nothing to do
                    return DialogResult.OK;
            }
        }

        /// <summary>
        /// The project is marked as saved under this name only when a handler matched and wrote
        /// it without throwing.
        /// </summary>
        private void SaveProject ( string fileName )
        {
            try
            {
                // Stays set while the handler runs so that ExecuteSaveCommand and
                // ExecuteSaveAsCommand start no save. The finally block clears it even when the
                // handler throws.
                isSaving = true;
                // Same extension rule as in SaveProject(bool): "x.XYZ" looks up "xyz". A name
                // without a matching handler writes nothing and changes no state.
                string ext = fileName.Substring ( fileName.LastIndexOf ( "." ) + 1 ).ToLower ();
                if ( saveFileHandlers.ContainsKey ( ext ) )
                {
                    // If the handler throws, the exception leaves this method and none of the
                    // steps below run, so the project keeps its previous name and saved flags.
                    saveFileHandlers[ext].Invoke ( fileName, applicationTemplate.Project );
                    PopulateMRUList ( fileName );
                    SetMainWindowCaption ( fileName );
                    applicationTemplate.HasUnsavedChanges = false;
                    applicationTemplate.HasBeenSavedPreviously = true;
                    applicationTemplate.FileName = fileName;
                }
            } 
            finally
            {
                isSaving = false;
            }
        }

        // prompt the user to persist changes if there is any reason to do so
        private bool PromptSaveChanges ()
        {
            // Returns true when the caller may go on. No goes on without saving, Cancel stops, and
            // Yes goes on unless the save returns Cancel.
            switch ( Messenger.Show ( TranslateHelper.Translate ( this, "WishToChange" ),
                                      TranslateHelper.Translate ( this, "Save" ),
                                      MessageBoxButtons.YesNoCancel,
                                      MessageBoxIcon.Question ) )
            {
                case DialogResult.Cancel:
                    return false;
                case DialogResult.No:
                    return true;
            }

            return SaveProject ( false ) != DialogResult.Cancel;
        }

        private static void AddFilterToDialog ( System.Windows.Forms.FileDialog dialog, string extension, string filter )
        {
            // An empty DefaultExt marks a dialog that has no filters yet. The first call sets
            // DefaultExt, the filter and index 0; each later call appends with "|" and raises the
            // index, so after three filters the index is 2. ClearFilterForDialog restores the
            // empty state.
            if ( dialog.DefaultExt == "" )
            {
                dialog.DefaultExt = $"*.{extension}";
                dialog.Filter = filter;
                dialog.FilterIndex = 0;
            }
            else
            {
                dialog.Filter = $"{dialog.Filter}|{filter}";
                dialog.FilterIndex++;
            }
        }

        private static void ClearFilterForDialog ( System.Windows.Forms.FileDialog dialog )
        {
            dialog.DefaultExt = "";
            dialog.Filter = "";
            dialog.FilterIndex = 0;
        }

        [Label("New")]
        private void ExecuteNewCommand () 
        {
            Refresh ();
            // Nothing happens unless InitializeUIBeforeNewAndOpen returns true and a
            // newFileHandler is set.
            if ( InitializeUIBeforeNewAndOpen () && newFileHandler != null )
            {
                // clear application title
                SetMainWindowCaption ( "" );

                applicationTemplate.HasBeenSavedPreviously = false;
                applicationTemplate.HasUnsavedChanges = false;
                UniqueNameProvider.Clear ();
                DataEventPublisher.SelectionChanged ( null );
                // Clearing undo history and geometry and creating the project run inside
                // InvokeWithoutPublishingEvents. Loaded is published only afterwards, once the
                // plugins have the new project.
                DataEventPublisher.InvokeWithoutPublishingEvents ( () => {
                    UndoRedoManager.Instance.Clear ();
                    GeometryEditor.Clear ();
                    // CreateNewProject receives a callback that calls newFileHandler.
                    applicationTemplate.CreateNewProject ( () => newFileHandler () );
                } );

                foreach ( IMainFormPlugin destinationPlugin in plugins )
                {
                    try
                    {
                        // A plugin that throws is logged as an error, and the remaining plugins
                        // are still assigned.
                        destinationPlugin.Assign ( applicationTemplate.Project );
                    } 
                    catch ( Exception e )
                    {
                        LogManager.Add ( new LogMessage ( LogMessageType.Error, destinationPlugin, e.Message ) );
                    }
                }

                // assume time for every new project to show application version 
                // only in default mode (non dialog)
                if ( !UseTemplateDialog )
                {
                    AboutCommand ();
                }

                DataEventPublisher.Loaded ( applicationTemplate.Project );
                // Cleared again after Loaded, so anything recorded while Loaded was handled is
                // dropped as well.
                UndoRedoManager.Instance.Clear ();
                // BindSupport.UpdateAll calls UpdateModels which calls CalculationManager.Run
                // which invokes the CalculationStarted event that asynchronously sets the IsCalculating flag and calls UpdateMenus.
                // We oppose that by also calling UpdateMenus after that, so waiting for the CalculationManager.Run to finish.
                BindSupport.UpdateAll ();
                UpdateMenus ();
                // Set only at the end of a successful New.
                arePluginsAssigned = true;
            }
        }

        private void UpdateMenus ()
        {
            // Called from another thread, this runs itself again on the UI thread through Invoke
            // and returns.
            if ( InvokeRequired )
            {
                Invoke ( (EmptyDelegate) UpdateMenus );
                return;
            }
            UpdateMenuTablesView ( TablesMenu, dynamicTableControl.TabControl );
            UpdateMenuTablesView ( ChartsMenu, DynamicChartControl.TabControl );
        }

        [Label("Open")]
        private void ExecuteOpenCommand ()
        {
            // clear filename before showing open dialog, not every time we re-enter this method
            openDialog.FileName = "";
            // The dialog itself rejects missing files and folders, so only an existing path
            // reaches OpenProject.
            openDialog.CheckFileExists = true;
            openDialog.CheckPathExists = true;
            var fileName = "";
            // OpenProject runs only when OpenFile returns OK.
            if ( OpenFile ( openDialog, ref fileName ) == DialogResult.OK )
            {
                OpenProject ( fileName );
            }
        }
        
        [Label("Undo")]
        private void ExecuteUndoCommand () => UndoRedoManager.Instance.Undo ();

        [Label("Redo")]
        private void ExecuteRedoCommand () => UndoRedoManager.Instance.Redo ();

        [Label("Delete")]
        private void ExecuteDeleteCommand ()
        {
            GeometryEditor.DeleteSelectedObjects ();
            // Refreshes the view after the delete, passing null.
            DataEventPublisher.DoRefreshView ( null );
        }

        private void ExecuteClearSelectionCommand ()
        {
            // Publishing a null selection clears it; the view is then refreshed.
            DataEventPublisher.SelectionChanged ( null );
            DataEventPublisher.DoRefreshView ( null );
        }

        [Label("Help")]
        private void ExecuteHelpCommand () 
        {
            // When the help file is missing, the command does nothing and shows no message.
            if ( File.Exists ( HelpFile ) )
            {
                Help.ShowHelp ( this, HelpFile, HelpNavigator.TableOfContents );
            }
        }

        [Label("Reset")]
        [Description("Resets all windows to their default position")]
        private void ExecuteResetCommand () 
        {
            try
            {
                // Restores the dock layout from the temporary layout file. Any failure here, such
                // as a missing file, is ignored, and the language reset below still runs.
                MainDockManager.RestoreFromXml ( GetTemporaryLayoutFile () );
                BindSupport.UpdateAll ();
            } 
            catch {}
            // reset language to default language
            Del del = () => { LocalizationManager.CurrentLanguage = ProgramSettings.Language; };
            // The language is set back to ProgramSettings.Language through Invoke. The localizable
            // controls are then registered again.
            Invoke ( del );
            // register all controls again
            del = RegisterLocalizableControls;
            base.Invoke ( del );
        }

        [Label("Exit")]
        private void ExecuteExitCommand ()
        {
            // The validator is stopped before it is disposed, and both happen before the message
            // loop ends. Exit is posted: Mono disposes the forms within Exit, and the refresh that
            // follows this command must still find them whole.
            RealTimeBackgroundValidator.Instance.Stop ();
            RealTimeBackgroundValidator.Instance.Dispose ();
            BeginInvoke ( new MethodInvoker ( System.Windows.Forms.Application.Exit ) );
        }

        /// <summary>
        /// Returns a UnitsDialog bound to KnownUnits.Units. ConfigurePropertyGrid casts it to
        /// IPropertyControl, and that cast throws if the dialog does not implement the interface.
        /// </summary>
        private static UserControl CreateUnitsPropertyControl ()
        {
            var form = new UnitsDialog ();
            BindSupport.Assign ( form, KnownUnits.Units );
            return form;
        }

        /// <summary>
        /// Looks two levels down: the UserControls placed directly in the group, then their direct
        /// children. It is true when any of those children is Visible.
        /// </summary>
        private static bool HasVisibleControl ( GroupControl groupControl ) =>
            groupControl.Controls.OfType<UserControl> ().SelectMany ( control => control.Controls.OfType<Control> () )
                        .Any ( crtl => crtl.Visible );

        /// <summary>
        /// Reads the spatial editor's stored user values.
        /// </summary>
        private void InitSpatialEditor () => GeometryEditor.SpatialEditor.ReadUserValues ();

        private void ConfigurePropertyGrid ()
        {
            // About, Report, ProgramSettings and SpatialEditor each get a factory for their
            // control. KnownUnits alone gets an instance created here.
            DynamicPropertyControl.BuildDelayedPropertyControlsForType ( typeof ( About ), () => new AboutControl () );
            DynamicPropertyControl.BuildPropertyControlTabsForType ( typeof ( KnownUnits ), (IPropertyControl) CreateUnitsPropertyControl () );
            DynamicPropertyControl.BuildDelayedPropertyControlsForType ( typeof ( Report ), () => new ReportControl () );
            DynamicPropertyControl.BuildDelayedPropertyControlsForType ( typeof ( ProgramSettings ), () => new ProgramOptionsControl () );
            DynamicPropertyControl.BuildDelayedPropertyControlsForType ( typeof ( SpatialEditor ), () => new SpatialEditorProperties () );
        }
            
        #endregion

    }
}
