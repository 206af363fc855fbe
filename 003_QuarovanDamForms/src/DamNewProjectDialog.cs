/*
 * Collects the settings for a new DAM project (calculation type, data-source definition file,
 * destination project file, sensor configuration file and map projection) in a dialog whose
 * editors are bound to a DAMNewProjectData instance. Callers must assign DamNewProjectData before
 * the dialog is shown, because every handler dereferences it without a null check. Choosing or
 * editing the data-source file runs DatasourcesFileNameUpdated, which reads that file to fill in
 * the sensor configuration path and the projection, then derives the project file name. The OK
 * handler checks the inputs in a fixed order and keeps the dialog open on the first failure by
 * resetting DialogResult to None.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.UISupport;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;
using DotSpatial.Projections;
using DotSpatial.Projections.Forms;
using Environment = System.Environment;

namespace Quarovan.Dam.Forms
{
    public class DamNewProjectDialog : Form
    {
        /// <summary>
        /// Compared with the incoming source name in UpdateControlsForDataSource; being readonly,
        /// it keeps its initial value for the dialog's lifetime.
        /// </summary>
        private readonly string currentSourceFileName = "";
        /// <summary>
        /// Backing field of DamNewProjectData; the browse and OK handlers read it directly rather
        /// than through the property.
        /// </summary>
        private DAMNewProjectData damNewProjectData;
        private IContainer components;

        public DamNewProjectDialog()
        {
            InitializeComponent();

            Name = "New Project";
            ProjectSpecificationsGroupControl.Text =
                LocalizationManager.GetTranslatedText(this, "NewDamProjectDialogProjectSpecificationGroup");
            Text = LocalizationManager.GetTranslatedText(this, "NewDamProjectDialogCaption");

            // The string arguments are property names on DAMNewProjectData, so they must match
            // those properties exactly.
            this.BindTextAndValue(DamCalculationTypeLabel, DamCalculationTypeComboBox, typeof(DAMNewProjectData),
                "DamProjectType");
            this.BindTextAndValue(DatasourcesFileNameLabel, DatasourcesFileNameEdit, typeof(DAMNewProjectData),
                "DamDataSourceFileName");
            this.BindTextAndValue(DestinationProjectFilenameLabel, DestinationProjectFilenameTextEdit, typeof(DAMNewProjectData), "DamProjectFileName");
            this.BindTextAndValue(SensorConfigurationFilenameLabel, SensorConfigurationFilenameTextEdit, typeof(DAMNewProjectData), "SensorConfigurationFileName");
            this.Bind(ProjectionButton, typeof(DAMNewProjectData), "SelectProjection");
            this.Bind(projectionMemoEdit, typeof(DAMNewProjectData), "DataSourceProjectionName");
            this.Bind(SensorConfigurationFilenameButton, typeof(DAMNewProjectData), "SelectSensorConfigurationFile");
            FormsSupport.RepairRightAnchoredControls(this);
            // Turns data event publishing back on before the dialog is used;
            // ProjectionButton_Click routes its changes through
            // DataEventPublisher.InvokeAndPublish.
            DataEventPublisher.IsDataEventPublishStopped = false;
        }

        /// <summary>
        /// Forwards to the base Form; sealing it means the assignments to Text in the constructor
        /// cannot reach a further derived override.
        /// </summary>
        public sealed override string Text
        {
            get => base.Text;
            set => base.Text = value;
        }

        public DAMNewProjectData DamNewProjectData
        {
            get => damNewProjectData;
            set
            {
                // Stored first because the following steps read the object back through this
                // property; a null value throws on the next line.
                damNewProjectData = value;
                if (string.IsNullOrEmpty(damNewProjectData.DamProjectFileName) && !string.IsNullOrWhiteSpace(DamNewProjectData.DamDataSourceFileName))
                {
                    // For example, a source of C:\work\dike.xml yields C:\work\dike.damx.
                    DamNewProjectData.DamProjectFileName = Path.ChangeExtension(DamNewProjectData.DamDataSourceFileName, ".damx");
                }
                DatasourcesFileNameUpdated();
                // Runs after the derived names are set, so the bound editors receive the adjusted
                // values.
                this.Assign(value);
            }
        }

        /// <summary>
        /// The shared file dialog only accepts an existing file here; on OK the derived fields are
        /// refreshed just as after typing a name.
        /// </summary>
        private void DatasourcesFileNameButtonClick(object sender, EventArgs e)
        {
            SelectFileDialog.Filter = LocalizationManager.GetTranslatedText(this, "DamImportDefinitionFilesFilterText");
            SelectFileDialog.FileName = damNewProjectData.DamDataSourceFileName;
            SelectFileDialog.CheckFileExists = true;
            if (!string.IsNullOrWhiteSpace(damNewProjectData.DamDataSourceFileName))
            {
                // Only set when a name exists, so otherwise the dialog keeps whatever
                // InitialDirectory the previous browse left.
                SelectFileDialog.InitialDirectory = Path.GetDirectoryName(damNewProjectData.DamDataSourceFileName);
            }

            {
                if (SelectFileDialog.ShowDialog() == DialogResult.OK)
                {
                    damNewProjectData.DamDataSourceFileName = SelectFileDialog.FileName;
                    DatasourcesFileNameUpdated();
                }
            }
        }

        /// <summary>
        /// Tests the stored project name for emptiness but the passed filename for existence;
        /// OkButtonClick passes the same value. An existing file is accepted only if the user
        /// answers Yes to the overwrite question.
        /// </summary>
        private bool IsValidDestinationProjectFileName(string filename)
        {
            if (damNewProjectData.DamProjectFileName == "")
            {
                LocalizedMessageBox.Show(this, "SpecifyDestinationFileName");
                return false;
            }

            if (File.Exists(filename))
            {
                return LocalizedMessageBox.Show(this, "FileAlreadyExistsOverwriteItQuestion", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, filename) == DialogResult.Yes;
            }

            return true;
        }
        
        /// <summary>
        /// Both an empty name and a name of a missing file fail with the same message.
        /// </summary>
        private bool IsValidSensorConfigurationFilename(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                LocalizedMessageBox.Show(this, "SpecifySensorConfigurationFileName");
                return false;
            }

            return true;
        }

        /// <summary>
        /// okButton has DialogResult.OK set, so the form closes after this handler unless a check
        /// sets DialogResult to None. Checks run in order: data-source file, then sensor file only
        /// for StabilityWithSensors, then destination file; only the first failure is reported.
        /// </summary>
        private void OkButtonClick(object sender, EventArgs e)
        {
            if (damNewProjectData.DamDataSourceFileName == "" || !File.Exists(damNewProjectData.DamDataSourceFileName))
            {
                LocalizedMessageBox.Show(this, "SelectValidFile");
                DialogResult = DialogResult.None;
            }
            else if (damNewProjectData.DamProjectType == DamProjectType.StabilityWithSensors &&
                     !IsValidSensorConfigurationFilename(damNewProjectData.SensorConfigurationFileName))
            {
                DialogResult = DialogResult.None;
            }
            else if (!IsValidDestinationProjectFileName(damNewProjectData.DamProjectFileName))
            {
                DialogResult = DialogResult.None;
            }
        }

        private void DatasourcesFileNameEditModified(object sender, EventArgs e)
        {
            DatasourcesFileNameUpdated();
        }

        /// <summary>
        /// Sensor path and projection are refreshed before the project name is derived. The last
        /// step always overwrites DamProjectFileName, so a destination chosen earlier is replaced
        /// whenever the source changes.
        /// </summary>
        private void DatasourcesFileNameUpdated()
        {
            var sourceFileName = DamNewProjectData.DamDataSourceFileName;
            UpdateControlsForDataSource(sourceFileName);
            UpdateProjectionInfo(sourceFileName);
            DamNewProjectData.DamProjectFileName = Path.ChangeExtension(sourceFileName, ".damx");
        }
        
        /// <summary>
        /// Takes the projection stored in the data-source container; only when that is empty does
        /// it fall back to the projection of the location shapefile. Automatic detection always
        /// clears the user-defined flag.
        /// </summary>
        private void UpdateProjectionInfo(string sourceFileName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(sourceFileName) && File.Exists(sourceFileName))
                {
                    var container = DataSourceContainer.Deserialize(sourceFileName);
                    DamNewProjectData.DataSourceEsriProjection = container.DataSourceEsriProjection;
                    // When the container already has a projection, DataSourceProjectionName is
                    // left unchanged here.
                    DamNewProjectData.DataSourceProjectionUserDefined = false;
                    if (string.IsNullOrEmpty(DamNewProjectData.DataSourceEsriProjection))
                    {
                        var directory = Path.GetDirectoryName(sourceFileName);
                        var dataSource = container.DataSourceList.Find((s) => s.DataSourceType == DataSourceType.Location);
                        // try to get projection from location shapes
                        if (directory != null && dataSource != null)
                        {
                            // The shapefile path is source directory, then the location data
                            // source's DataLocation, then the DataSource of the attribute whose id
                            // is location_id in any case, e.g. C:\work + shapes + locations.shp
                            // gives C:\work\shapes\locations.shp.
                            var shapeDirectory = Path.Combine(directory, dataSource.DataLocation);
                            var attribute = container.DataAttributes.Find((s) => s.AttributeId.ToLower()=="location_id");

                            if (attribute != null)
                            {
                                var file = Path.Combine(shapeDirectory, attribute.DataSource);
                                if (File.Exists(file))
                                {
                                    var projectionInfo = DotSpatialUtil.GetShapeFileProjection(file);
                                    // check rd_new for bugged RD projection
                                    if (projectionInfo != null)
                                    {
                                        // A projection named rd_new, or one whose transform is
                                        // double_stereographic, is replaced by DotSpatial's
                                        // predefined Dutch RD system.
                                        if ((projectionInfo.Name != null && projectionInfo.Name.ToLower() == "rd_new") ||
                                            (projectionInfo.Transform != null && projectionInfo.Transform.Name != null &&
                                             projectionInfo.Transform.Name.ToLower() == "double_stereographic"))
                                        {
                                            projectionInfo = KnownCoordinateSystems.Projected.NationalGrids.DutchRD;

                                        }

                                        DamNewProjectData.DataSourceEsriProjection = projectionInfo.ToEsriString();
                                        // Falls back to ToString when the projection has no name,
                                        // so the displayed name is never taken from a null Name.
                                        DamNewProjectData.DataSourceProjectionName = projectionInfo.Name ?? projectionInfo.ToString();
                                        DamNewProjectData.DataSourceProjectionUserDefined = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, unlike UpdateControlsForDataSource, which shows an
                // error box.
                LogManager.Add(new LogMessage(LogMessageType.Error, this, ex.Message));
            }
        }

        private void UpdateControlsForDataSource(string sourceFileName)
        {
            try
            {
                // Skips blank names, missing files and a name equal to currentSourceFileName; the
                // container is read independently of the read in UpdateProjectionInfo.
                if (!string.IsNullOrWhiteSpace(sourceFileName) && File.Exists(sourceFileName) &&
                    !currentSourceFileName.Equals(sourceFileName))
                {
                    var dataSourceContainer = DataSourceContainer.Deserialize(sourceFileName);
                    UpdateSensorConfigurationFilename(sourceFileName, dataSourceContainer);
                }
            }
            catch (Exception exception)
            {
                // The newline arguments are passed separately to lay out the localized error text
                // around the file name and the exception message.
                LocalizedMessageBox.ShowError(this, "CannotReadDikeFromImportDefinition", Environment.NewLine,
                    DamNewProjectData.DamDataSourceFileName, Environment.NewLine + Environment.NewLine,
                    Environment.NewLine, exception.Message);
            }
        }

        /// <summary>
        /// Resolves a sensor configuration path stored relative to the data-source file, e.g.
        /// source C:\p\src.xml with ..\cfg\s.xml gives C:\cfg\s.xml; a rooted stored path is taken
        /// as is by Path.Combine. An empty stored value leaves the current name unchanged.
        /// </summary>
        private void UpdateSensorConfigurationFilename(string sourceFileName, DataSourceContainer dataSourceContainer)
        {
            var directory = Path.GetDirectoryName(sourceFileName);
            if (!string.IsNullOrEmpty(dataSourceContainer.SensorConfigurationFilename))
            {
                DamNewProjectData.SensorConfigurationFileName = Path.GetFullPath(Path.Combine(directory, dataSourceContainer.SensorConfigurationFilename));
            }
        }

        private void DestinationProjectFilenameButtonClick(object sender, EventArgs e)
        {
            SelectFileDialog.Filter = LocalizationManager.GetTranslatedText(this, "DamProjectFilesFilterText");
            SelectFileDialog.FileName = damNewProjectData.DamProjectFileName;
            // Existence is not required so a new project name can be entered; overwriting an
            // existing file is confirmed later in OkButtonClick.
            SelectFileDialog.CheckFileExists = false;
            if (!string.IsNullOrWhiteSpace(damNewProjectData.DamProjectFileName))
            {
                SelectFileDialog.InitialDirectory = Path.GetDirectoryName(damNewProjectData.DamProjectFileName);
            }

            {
                if (SelectFileDialog.ShowDialog() == DialogResult.OK)
                {
                    damNewProjectData.DamProjectFileName = SelectFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Uses its own OpenFileDialog rather than SelectFileDialog, with no initial directory set.
        /// </summary>
        private void SensorConfigurationFilenameButton_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = LocalizationManager.GetTranslatedText(this, "SensorConfigurationFilterText");
            // The dialog's FileName is given an empty string when no sensor file is set yet.
            openFileDialog.FileName = DamNewProjectData.SensorConfigurationFileName ?? "";
            openFileDialog.CheckFileExists = true;

            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    DamNewProjectData.SensorConfigurationFileName = openFileDialog.FileName;
                }
            }
        }

        private void ProjectionButton_Click(object sender, EventArgs e)
        {
            // Preselects the current projection if one is stored, otherwise Dutch RD. Only on OK
            // are the ESRI string and name replaced and the projection marked user-defined, which
            // sets it apart from automatically detected projections.
            DataEventPublisher.InvokeAndPublish(() =>
            {
                var projectionSelectDialog = new ProjectionSelectDialog();
                if (!string.IsNullOrEmpty(DamNewProjectData.DataSourceEsriProjection))
                {
                    projectionSelectDialog.SelectedCoordinateSystem =
                        ProjectionInfo.FromEsriString(DamNewProjectData.DataSourceEsriProjection);
                }
                else
                {
                    projectionSelectDialog.SelectedCoordinateSystem = KnownCoordinateSystems.Projected.NationalGrids.DutchRD;
                }
                projectionSelectDialog.ShowDialog();
                if (projectionSelectDialog.DialogResult == DialogResult.OK)
                {
                    DamNewProjectData.DataSourceEsriProjection =
                        projectionSelectDialog.SelectedCoordinateSystem.ToEsriString();
                    DamNewProjectData.DataSourceProjectionName = projectionSelectDialog.SelectedCoordinateSystem.Name ??
                                                                 projectionSelectDialog.SelectedCoordinateSystem
                                                                     .ToString();
                    DamNewProjectData.DataSourceProjectionUserDefined = true;
                }
            });
        }

        /// <summary>
        /// Disposes the designer component container when disposing managed resources, then lets
        /// the base form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DamNewProjectDialog));
            ProjectSpecificationsGroupControl = new DevExpress.XtraEditors.GroupControl();
            SensorConfigurationFilenameButton = new DevExpress.XtraEditors.SimpleButton();
            SensorConfigurationFilenameLabel = new DevExpress.XtraEditors.LabelControl();
            SensorConfigurationFilenameTextEdit = new DevExpress.XtraEditors.TextEdit();
            DestinationProjectFilenameButton = new DevExpress.XtraEditors.SimpleButton();
            DestinationProjectFilenameLabel = new DevExpress.XtraEditors.LabelControl();
            DestinationProjectFilenameTextEdit = new DevExpress.XtraEditors.TextEdit();
            DatasourcesFileNameButton = new DevExpress.XtraEditors.SimpleButton();
            DatasourcesFileNameLabel = new DevExpress.XtraEditors.LabelControl();
            DatasourcesFileNameEdit = new DevExpress.XtraEditors.TextEdit();
            DamCalculationTypeLabel = new DevExpress.XtraEditors.LabelControl();
            DamCalculationTypeComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            SelectFileDialog = new OpenFileDialog();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ProjectionButton = new DevExpress.XtraEditors.SimpleButton();
            cancelButton = new DevExpress.XtraEditors.SimpleButton();
            okButton = new DevExpress.XtraEditors.SimpleButton();
            projectionGroupControl = new DevExpress.XtraEditors.GroupControl();
            projectionMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            ((ISupportInitialize)ProjectSpecificationsGroupControl).BeginInit();
            ProjectSpecificationsGroupControl.SuspendLayout();
            ((ISupportInitialize)SensorConfigurationFilenameTextEdit.Properties).BeginInit();
            ((ISupportInitialize)DestinationProjectFilenameTextEdit.Properties).BeginInit();
            ((ISupportInitialize)DatasourcesFileNameEdit.Properties).BeginInit();
            ((ISupportInitialize)DamCalculationTypeComboBox.Properties).BeginInit();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)projectionGroupControl).BeginInit();
            projectionGroupControl.SuspendLayout();
            ((ISupportInitialize)projectionMemoEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // ProjectSpecificationsGroupControl
            // 
            ProjectSpecificationsGroupControl.AutoSize = false;
            ProjectSpecificationsGroupControl.Controls.Add(SensorConfigurationFilenameButton);
            ProjectSpecificationsGroupControl.Controls.Add(SensorConfigurationFilenameLabel);
            ProjectSpecificationsGroupControl.Controls.Add(SensorConfigurationFilenameTextEdit);
            ProjectSpecificationsGroupControl.Controls.Add(DestinationProjectFilenameButton);
            ProjectSpecificationsGroupControl.Controls.Add(DestinationProjectFilenameLabel);
            ProjectSpecificationsGroupControl.Controls.Add(DestinationProjectFilenameTextEdit);
            ProjectSpecificationsGroupControl.Controls.Add(DatasourcesFileNameButton);
            ProjectSpecificationsGroupControl.Controls.Add(DatasourcesFileNameLabel);
            ProjectSpecificationsGroupControl.Controls.Add(DatasourcesFileNameEdit);
            ProjectSpecificationsGroupControl.Controls.Add(DamCalculationTypeLabel);
            ProjectSpecificationsGroupControl.Controls.Add(DamCalculationTypeComboBox);
            ProjectSpecificationsGroupControl.Dock = DockStyle.Top;
            ProjectSpecificationsGroupControl.Location = new System.Drawing.Point(0, 0);
            ProjectSpecificationsGroupControl.Margin = new Padding(4);
            ProjectSpecificationsGroupControl.Name = "ProjectSpecificationsGroupControl";
            ProjectSpecificationsGroupControl.Size = new System.Drawing.Size(657, 295);
            ProjectSpecificationsGroupControl.TabIndex = 4;
            ProjectSpecificationsGroupControl.Text = "Project specification";
            // 
            // SensorConfigurationFilenameButton
            // 
            SensorConfigurationFilenameButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            SensorConfigurationFilenameButton.Location = new System.Drawing.Point(596, 219);
            SensorConfigurationFilenameButton.Margin = new Padding(4);
            SensorConfigurationFilenameButton.Name = "SensorConfigurationFilenameButton";
            SensorConfigurationFilenameButton.Size = new System.Drawing.Size(45, 28);
            SensorConfigurationFilenameButton.TabIndex = 18;
            SensorConfigurationFilenameButton.Text = "...";
            SensorConfigurationFilenameButton.Click += SensorConfigurationFilenameButton_Click;
            // 
            // SensorConfigurationFilenameLabel
            // 
            SensorConfigurationFilenameLabel.Location = new System.Drawing.Point(16, 198);
            SensorConfigurationFilenameLabel.Margin = new Padding(4);
            SensorConfigurationFilenameLabel.Name = "SensorConfigurationFilenameLabel";
            SensorConfigurationFilenameLabel.Size = new System.Drawing.Size(91, 16);
            SensorConfigurationFilenameLabel.TabIndex = 16;
            SensorConfigurationFilenameLabel.Text = "DAM project file";
            // 
            // SensorConfigurationFilenameTextEdit
            // 
            SensorConfigurationFilenameTextEdit.AllowDrop = true;
            SensorConfigurationFilenameTextEdit.Location = new System.Drawing.Point(16, 223);
            SensorConfigurationFilenameTextEdit.Margin = new Padding(4);
            SensorConfigurationFilenameTextEdit.Name = "SensorConfigurationFilenameTextEdit";
            SensorConfigurationFilenameTextEdit.Size = new System.Drawing.Size(572, 22);
            SensorConfigurationFilenameTextEdit.TabIndex = 17;
            // 
            // DestinationProjectFilenameButton
            // 
            DestinationProjectFilenameButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DestinationProjectFilenameButton.Location = new System.Drawing.Point(596, 164);
            DestinationProjectFilenameButton.Margin = new Padding(4);
            DestinationProjectFilenameButton.Name = "DestinationProjectFilenameButton";
            DestinationProjectFilenameButton.Size = new System.Drawing.Size(45, 28);
            DestinationProjectFilenameButton.TabIndex = 14;
            DestinationProjectFilenameButton.Text = "...";
            DestinationProjectFilenameButton.Click += DestinationProjectFilenameButtonClick;
            // 
            // DestinationProjectFilenameLabel
            // 
            DestinationProjectFilenameLabel.Location = new System.Drawing.Point(16, 144);
            DestinationProjectFilenameLabel.Margin = new Padding(4);
            DestinationProjectFilenameLabel.Name = "DestinationProjectFilenameLabel";
            DestinationProjectFilenameLabel.Size = new System.Drawing.Size(91, 16);
            DestinationProjectFilenameLabel.TabIndex = 12;
            DestinationProjectFilenameLabel.Text = "DAM project file";
            // 
            // DestinationProjectFilenameTextEdit
            // 
            DestinationProjectFilenameTextEdit.AllowDrop = true;
            DestinationProjectFilenameTextEdit.Location = new System.Drawing.Point(16, 168);
            DestinationProjectFilenameTextEdit.Margin = new Padding(4);
            DestinationProjectFilenameTextEdit.Name = "DestinationProjectFilenameTextEdit";
            DestinationProjectFilenameTextEdit.Size = new System.Drawing.Size(572, 22);
            DestinationProjectFilenameTextEdit.TabIndex = 13;
            // 
            // DatasourcesFileNameButton
            // 
            DatasourcesFileNameButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DatasourcesFileNameButton.Location = new System.Drawing.Point(596, 109);
            DatasourcesFileNameButton.Margin = new Padding(4);
            DatasourcesFileNameButton.Name = "DatasourcesFileNameButton";
            DatasourcesFileNameButton.Size = new System.Drawing.Size(45, 28);
            DatasourcesFileNameButton.TabIndex = 8;
            DatasourcesFileNameButton.Text = "...";
            DatasourcesFileNameButton.Click += DatasourcesFileNameButtonClick;
            // 
            // DatasourcesFileNameLabel
            // 
            DatasourcesFileNameLabel.Location = new System.Drawing.Point(16, 89);
            DatasourcesFileNameLabel.Margin = new Padding(4);
            DatasourcesFileNameLabel.Name = "DatasourcesFileNameLabel";
            DatasourcesFileNameLabel.Size = new System.Drawing.Size(120, 16);
            DatasourcesFileNameLabel.TabIndex = 6;
            DatasourcesFileNameLabel.Text = "DAM datasources file";
            // 
            // DatasourcesFileNameEdit
            // 
            DatasourcesFileNameEdit.AllowDrop = true;
            DatasourcesFileNameEdit.Location = new System.Drawing.Point(16, 112);
            DatasourcesFileNameEdit.Margin = new Padding(4);
            DatasourcesFileNameEdit.Name = "DatasourcesFileNameEdit";
            DatasourcesFileNameEdit.Size = new System.Drawing.Size(572, 22);
            DatasourcesFileNameEdit.TabIndex = 7;
            DatasourcesFileNameEdit.Modified += DatasourcesFileNameEditModified;
            // 
            // DamCalculationTypeLabel
            // 
            DamCalculationTypeLabel.Location = new System.Drawing.Point(16, 53);
            DamCalculationTypeLabel.Margin = new Padding(4);
            DamCalculationTypeLabel.Name = "DamCalculationTypeLabel";
            DamCalculationTypeLabel.Size = new System.Drawing.Size(90, 16);
            DamCalculationTypeLabel.TabIndex = 3;
            DamCalculationTypeLabel.Text = "Calculation type";
            // 
            // DamCalculationTypeComboBox
            // 
            DamCalculationTypeComboBox.AllowDrop = true;
            DamCalculationTypeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DamCalculationTypeComboBox.Location = new System.Drawing.Point(176, 49);
            DamCalculationTypeComboBox.Margin = new Padding(4);
            DamCalculationTypeComboBox.Name = "DamCalculationTypeComboBox";
            DamCalculationTypeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            DamCalculationTypeComboBox.Size = new System.Drawing.Size(465, 22);
            DamCalculationTypeComboBox.TabIndex = 2;
            // 
            // panelControl1
            // 
            panelControl1.AutoSize = true;
            panelControl1.Controls.Add(ProjectionButton);
            panelControl1.Controls.Add(cancelButton);
            panelControl1.Controls.Add(okButton);
            panelControl1.Dock = DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 359);
            panelControl1.Margin = new Padding(4);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(657, 43);
            panelControl1.TabIndex = 5;
            // 
            // ProjectionButton
            // 
            ProjectionButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            ProjectionButton.Location = new System.Drawing.Point(23, 6);
            ProjectionButton.Margin = new Padding(4);
            ProjectionButton.Name = "ProjectionButton";
            ProjectionButton.Size = new System.Drawing.Size(113, 27);
            ProjectionButton.TabIndex = 6;
            ProjectionButton.Text = "Projection...";
            ProjectionButton.Click += ProjectionButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(536, 6);
            cancelButton.Margin = new Padding(4);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(100, 27);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(428, 6);
            okButton.Margin = new Padding(4);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(100, 27);
            okButton.TabIndex = 0;
            okButton.Text = "Ok";
            okButton.Click += OkButtonClick;
            // 
            // projectionGroupControl
            // 
            projectionGroupControl.Controls.Add(projectionMemoEdit);
            projectionGroupControl.Location = new System.Drawing.Point(0, 262);
            projectionGroupControl.Margin = new Padding(4);
            projectionGroupControl.Name = "projectionGroupControl";
            projectionGroupControl.Size = new System.Drawing.Size(657, 95);
            projectionGroupControl.TabIndex = 8;
            projectionGroupControl.Text = "Projection";
            // 
            // projectionMemoEdit
            // 
            projectionMemoEdit.EditValue = "";
            projectionMemoEdit.Location = new System.Drawing.Point(16, 33);
            projectionMemoEdit.Margin = new Padding(4);
            projectionMemoEdit.Name = "projectionMemoEdit";
            projectionMemoEdit.Size = new System.Drawing.Size(625, 49);
            projectionMemoEdit.TabIndex = 0;
            // 
            // DamNewProjectDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(657, 397);
            Controls.Add(projectionGroupControl);
            Controls.Add(ProjectSpecificationsGroupControl);
            Controls.Add(panelControl1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DamNewProjectDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "New project";
            ((ISupportInitialize)ProjectSpecificationsGroupControl).EndInit();
            ProjectSpecificationsGroupControl.ResumeLayout(false);
            ProjectSpecificationsGroupControl.PerformLayout();
            ((ISupportInitialize)SensorConfigurationFilenameTextEdit.Properties).EndInit();
            ((ISupportInitialize)DestinationProjectFilenameTextEdit.Properties).EndInit();
            ((ISupportInitialize)DatasourcesFileNameEdit.Properties).EndInit();
            ((ISupportInitialize)DamCalculationTypeComboBox.Properties).EndInit();
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((ISupportInitialize)projectionGroupControl).EndInit();
            projectionGroupControl.ResumeLayout(false);
            ((ISupportInitialize)projectionMemoEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl ProjectSpecificationsGroupControl;
        private DevExpress.XtraEditors.SimpleButton DatasourcesFileNameButton;
        private DevExpress.XtraEditors.LabelControl DatasourcesFileNameLabel;
        private DevExpress.XtraEditors.TextEdit DatasourcesFileNameEdit;
        private DevExpress.XtraEditors.LabelControl DamCalculationTypeLabel;
        private DevExpress.XtraEditors.ComboBoxEdit DamCalculationTypeComboBox;
        /// <summary>
        /// Shared by the data-source and destination browse handlers; each resets Filter, FileName
        /// and CheckFileExists before showing it, since the settings persist between uses.
        /// </summary>
        private OpenFileDialog SelectFileDialog;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton DestinationProjectFilenameButton;
        private DevExpress.XtraEditors.LabelControl DestinationProjectFilenameLabel;
        private DevExpress.XtraEditors.TextEdit DestinationProjectFilenameTextEdit;
        /// <summary>
        /// Opens the projection selection dialog; its handler is ProjectionButton_Click.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton ProjectionButton;
        private DevExpress.XtraEditors.GroupControl projectionGroupControl;
        /// <summary>
        /// Bound to DataSourceProjectionName, so it shows the name set by detection or by the
        /// projection dialog.
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit projectionMemoEdit;
        private DevExpress.XtraEditors.SimpleButton SensorConfigurationFilenameButton;
        private DevExpress.XtraEditors.LabelControl SensorConfigurationFilenameLabel;
        private DevExpress.XtraEditors.TextEdit SensorConfigurationFilenameTextEdit;
    }
}
