/*
 * Provides a localized message-box helper and a property panel that shows one dike and the
 * progress of running calculations. LocalizedMessageBox looks up a translated text and formats it
 * with any arguments. It shows the text under the product name as title, and runs the box on the
 * owning thread when the target is a control. DikePropertyControl reduces whatever selection it
 * receives to a Dike and hands it to the bound name and description editors. It listens to static
 * DataEventPublisher after-change events to show or hide the progress group and to republish
 * changes to its dike; Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;



using Math = System.Math;
using ProgressDelegate = Quarovan.DamEngine.Data.Standard.Calculation.ProgressDelegate;

namespace Quarovan.Dam.Forms
{
    public abstract class LocalizedMessageBox
    {
        /// <summary>
        /// Shows the translated text with an OK button and an asterisk icon, passing null arguments
        /// so no string.Format step runs.
        /// </summary>
        public static DialogResult Show(object targetObject, string translationId)
        {
            return Show(targetObject, translationId, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
        }

        public static DialogResult Show(object targetObject, string translationId, MessageBoxButtons buttons, MessageBoxIcon icon, params object[] args)
        {
            var message = LocalizationManager.GetTranslatedText(targetObject, translationId);
            string finalMessage = message; 
            
            // Only a non-null array triggers formatting. Callers that pass no extra arguments to a
            // params overload still get an empty array here, so their text goes through
            // string.Format.
            if (args != null)
            {
                finalMessage = string.Format(message, args);
            }

            var title = About.Product;

            // A control may only be touched from its creating thread, so a background caller goes
            // through Invoke, which blocks until the user closes the box and returns its result.
            if (targetObject is Control targetControl)
            {
                if (targetControl.InvokeRequired)
                {
                    return (DialogResult) targetControl.Invoke(new Func<DialogResult>(() => MessageBox.Show(targetControl, finalMessage, title, buttons, icon)));
                }
                else
                {
                    return MessageBox.Show(targetControl, finalMessage, title, buttons, icon);
                }
            }

            // Any other target is used as the owner only if it is an IWin32Window; otherwise the
            // cast yields null and the box is shown without an owner.
            return MessageBox.Show(targetObject as IWin32Window, finalMessage, title, buttons, icon);
        }

        /// <summary>
        /// The message argument is used as a translation id, not as ready text.
        /// </summary>
        public static DialogResult ShowTranslatedText(MainForm mainForm, string message)
        {
            return Show(mainForm, message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult ShowError(object targetObject, string translationId, params object[] args)
        {
            return Show(targetObject, translationId, MessageBoxButtons.OK, MessageBoxIcon.Error, args);
        }

        /// <summary>
        /// Shows the given text as is, with no translation lookup and no owner window.
        /// </summary>
        public static DialogResult ShowException(string exceptionMessage)
        {
            return Show(exceptionMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
            
        }

        private static DialogResult Show(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            string title = About.Product;

            return MessageBox.Show(message, title, buttons, icon);
           
        }
    }

    public class DikePropertyControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// The dike currently shown. It only changes through SelectedObject and can become null
        /// when a job's subject is not a Dike.
        /// </summary>
        private Dike dike;
        private IContainer components;
        private GroupControl CalculationGroup;
        private ProgressBarControl CalculationProgressBar;
        private GroupControl groupControl1;
        private TextEdit NameTextEdit;
        private LabelControl NameLabel;
        private TextEdit DescriptionTextEdit;
        private LabelControl DescriptionLabel;
     

        public DikePropertyControl()
        {
            InitializeComponent();

            Name = nameof(Dike);
            
            this.BindTextAndValue(NameLabel, NameTextEdit, typeof(Dike), nameof(Dike.Name));
            this.BindTextAndValue(DescriptionLabel, DescriptionTextEdit, typeof(Dike), nameof(Dike.Description));
            // The event belongs to the static publisher, so it holds a reference to this control
            // until Dispose unsubscribes it.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // by using LocalizationSupport.Register the local edit's can be done afterwards from the SchematTranslations file using the Language Manager
            LocalizationSupport.Register(typeof(Dike), new object[]
            {
                CalculationGroup,
                groupControl1
            });
            FormsSupport.RepairRightAnchoredControls(this);
        }


        public object SelectedObject
        {
            get => dike;
            // A project selection takes the project's Dike, a Dike is taken directly, and a
            // DikeJob takes its Subject. Any other value keeps the current dike, but it is still
            // reassigned to the editors below.
            set
            {
                // what can come in:
                var damProjectData = value as DamProjectData;
                if (damProjectData != null)
                {
                    if (dike != value)
                    {
                        dike = damProjectData.Dike;
                        CalculationGroup.Visible = false;
                    }

                }
                else 
                {
                    if (value is Dike && dike != value)
                    {
                        dike = value as Dike;
                        CalculationGroup.Visible = false;
                    }
                    else
                    {

                        var dikeJob = value as DikeJob;
                        // The cast to object compares references. A subject that is not a Dike
                        // makes the cast yield null.
                        if (dikeJob != null && (object)dike != dikeJob.Subject)
                        {
                            dike = dikeJob.Subject as Dike;
                            CalculationGroup.Visible = false;
                        }
                    }
                }

                this.Assign(dike);
                // Runs after every assignment, so the name can never be edited from this panel.
                NameTextEdit.Enabled = false;
            }
        }

        public bool IsVisible => true;

        /// <summary>
        /// Turns a 0–1 fraction into a whole percentage; for example, 0.456 gives Math.Round(45.6)
        /// = 46.
        /// </summary>
        public void DoProgress(double progress)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread and returns, so the code below only runs on
                // that thread.
                Invoke(new ProgressDelegate(DoProgress), new object[] { progress });
                return;
            }

            CalculationProgressBar.EditValue = Math.Round(100 * progress);
            if (!CalculationGroup.Visible)
            {
                // A report of exactly 1.0 does not reopen a hidden group, so a finishing
                // calculation does not flash the panel.
                if (progress < 1.0)
                {
                    CalculationGroup.Visible = true;
                }
            }

            Refresh();
        }
        
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new DataEventPublisherEventDelegate(DataEventPublisher_OnAfterChange), new object[] { sender, e });
                return;
            }

            // A CalculationManager sender controls visibility through IsRunning and clears the bar
            // when the run has stopped.
            if (sender is CalculationManager)
            {
                var isRunning = ((CalculationManager)sender).IsRunning;
                CalculationGroup.Visible = isRunning;
                if (!isRunning)
                {
                    CalculationProgressBar.EditValue = 0;
                }
            }
            else if (sender == dike)
            {
                // Sends the change on with this control as sender.
                DataEventPublisher.AfterChange(this); // We need this to publish the change to the controller
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CalculationGroup is added to Controls after groupControl1, so it is docked first and
        /// sits above the dike group.
        /// </summary>
        private void InitializeComponent()
        {
            CalculationGroup = new GroupControl();
            CalculationProgressBar = new ProgressBarControl();
            groupControl1 = new GroupControl();
            NameTextEdit = new TextEdit();
            NameLabel = new LabelControl();
            DescriptionTextEdit = new TextEdit();
            DescriptionLabel = new LabelControl();
            ((ISupportInitialize)CalculationGroup).BeginInit();
            CalculationGroup.SuspendLayout();
            ((ISupportInitialize)CalculationProgressBar.Properties).BeginInit();
            ((ISupportInitialize)groupControl1).BeginInit();
            groupControl1.SuspendLayout();
            ((ISupportInitialize)NameTextEdit.Properties).BeginInit();
            ((ISupportInitialize)DescriptionTextEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // CalculationGroup
            // 
            CalculationGroup.Controls.Add(CalculationProgressBar);
            CalculationGroup.Dock = DockStyle.Top;
            CalculationGroup.Location = new System.Drawing.Point(0, 0);
            CalculationGroup.Name = "CalculationGroup";
            CalculationGroup.Size = new System.Drawing.Size(191, 80);
            CalculationGroup.TabIndex = 15;
            CalculationGroup.Text = "Progress";
            // 
            // CalculationProgressBar
            // 
            CalculationProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            CalculationProgressBar.Location = new System.Drawing.Point(15, 38);
            CalculationProgressBar.Name = "CalculationProgressBar";
            CalculationProgressBar.Size = new System.Drawing.Size(159, 24);
            CalculationProgressBar.TabIndex = 0;
            // 
            // groupControl1
            // 
            groupControl1.Controls.Add(DescriptionTextEdit);
            groupControl1.Controls.Add(DescriptionLabel);
            groupControl1.Controls.Add(NameTextEdit);
            groupControl1.Controls.Add(NameLabel);
            groupControl1.Dock = DockStyle.Top;
            groupControl1.Location = new System.Drawing.Point(0, 0);
            groupControl1.Margin = new Padding(4);
            groupControl1.Name = "groupControl1";
            groupControl1.Size = new System.Drawing.Size(219, 107);
            groupControl1.TabIndex = 17;
            groupControl1.Text = "Dike";
            // 
            // NameTextEdit
            // 
            NameTextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            NameTextEdit.Location = new System.Drawing.Point(101, 37);
            NameTextEdit.Margin = new Padding(4);
            NameTextEdit.Name = "NameTextEdit";
            NameTextEdit.Size = new System.Drawing.Size(101, 22);
            NameTextEdit.TabIndex = 7;
            // 
            // NameLabel
            // 
            NameLabel.Location = new System.Drawing.Point(16, 41);
            NameLabel.Margin = new Padding(4);
            NameLabel.Name = "NameLabel";
            NameLabel.Size = new System.Drawing.Size(33, 16);
            NameLabel.TabIndex = 6;
            NameLabel.Text = "Name";
            // 
            // DescriptionTextEdit
            // 
            DescriptionTextEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DescriptionTextEdit.Location = new System.Drawing.Point(101, 67);
            DescriptionTextEdit.Margin = new Padding(4);
            DescriptionTextEdit.Name = "DescriptionTextEdit";
            DescriptionTextEdit.Size = new System.Drawing.Size(101, 22);
            DescriptionTextEdit.TabIndex = 9;
            // 
            // DescriptionLabel
            // 
            DescriptionLabel.Location = new System.Drawing.Point(16, 71);
            DescriptionLabel.Margin = new Padding(4);
            DescriptionLabel.Name = "DescriptionLabel";
            DescriptionLabel.Size = new System.Drawing.Size(63, 16);
            DescriptionLabel.TabIndex = 8;
            DescriptionLabel.Text = "Description";
            // 
            // DikePropertyControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupControl1);
            Controls.Add(CalculationGroup);
            Name = "DikePropertyControl";
            Size = new System.Drawing.Size(219, 131);
            ((ISupportInitialize)CalculationGroup).EndInit();
            CalculationGroup.ResumeLayout(false);
            ((ISupportInitialize)CalculationProgressBar.Properties).EndInit();
            ((ISupportInitialize)groupControl1).EndInit();
            groupControl1.ResumeLayout(false);
            groupControl1.PerformLayout();
            ((ISupportInitialize)NameTextEdit.Properties).EndInit();
            ((ISupportInitialize)DescriptionTextEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
