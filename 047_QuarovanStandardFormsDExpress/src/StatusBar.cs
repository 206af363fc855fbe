/*
 * Builds a status bar with a progress indicator, a caption area and three right-aligned success,
 * warning and error icons that callers can hook click handlers onto. Progress and caption updates
 * can arrive from any thread and are re-run on the thread of BindSupport.InvokeControl before
 * touching the bar items. Progress bar and caption share one visibility switch, so hiding either
 * one hides both. Validation results published through the static DataEventPublisher decide which
 * icons show, and the subscription made in the constructor is removed when the bar is disposed.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    [Help("statusbar")]
    public class StatusBar : Bar
    {
        /// <summary>
        /// Disposed in Dispose(bool) only when it is not null.
        /// </summary>
        private IContainer components;

        // Progress
        private readonly RepositoryItemProgressBar progressBar = new();
        /// <summary>
        /// Exposed so callers can reach the progress item directly; its value is a percentage from
        /// 0 to 100.
        /// </summary>
        public BarEditItem ProgressBar { get; }
        private readonly BarStaticItem textItem = new();

        // Icons
        private readonly BarButtonItem errorIcon = new();
        private readonly BarButtonItem successIcon = new();
        private readonly BarButtonItem warningIcon = new();

        public StatusBar()
        {
            // Each icon is right-aligned so it sits at the far end of the bar, after the caption.
            successIcon.ImageIndex = 59;
            successIcon.Name = "SuccessIcon";
            successIcon.Alignment = BarItemLinkAlignment.Right;

            warningIcon.ImageIndex = 58;
            warningIcon.Name = "WarningIcon";
            warningIcon.Alignment = BarItemLinkAlignment.Right;

            errorIcon.ImageIndex = 57;
            errorIcon.Name = "ErrorIcon";
            errorIcon.Alignment = BarItemLinkAlignment.Right;

            // Starts hidden with value 0 and only becomes visible through SetProgressVisibility.
            ProgressBar = new BarEditItem
            {
                AccessibleDescription = "StatusBar showing progressbar and error/warning information",
                AccessibleName = "StatusBar",
                Edit = progressBar,
                Width = 150,
                EditValue = 0,
                Visibility = BarItemVisibility.Never
            };

            // Spring sizing lets the caption take the space the other items leave, and HTML is
            // allowed in its text.
            textItem = new BarStaticItem
            {
                AccessibleDescription = "StatusBar showing progressbar and error/warning information",
                AccessibleName = "StatusBar",
                AllowHtmlText = DefaultBoolean.True,
                Visibility = BarItemVisibility.Never,
                AutoSize = BarStaticItemSize.Spring,
            };

            // Items appear in this order, with the right-aligned icons pushed to the end.
            AddItems(new BarItem[] { ProgressBar, textItem , successIcon, warningIcon, errorIcon });

            // The publisher is static and keeps this bar reachable through the handler, which is
            // why both Dispose paths unsubscribe.
            DataEventPublisher.OnDataListModified += DataEventPublisherOnOnDataListModified;
        }

        public new void Dispose()
        {
            base.Dispose();
            DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
        }

        /// <summary>
        /// Each call adds another handler; none are removed here.
        /// </summary>
        public void BindErrorButtonClick(ItemClickEventHandler handler)
        {
            errorIcon.ItemClick += handler;
        }

        public void BindWarningButtonClick(ItemClickEventHandler handler)
        {
            warningIcon.ItemClick += handler;
        }

        public void BindSuccessButtonClick(ItemClickEventHandler handler)
        {
            successIcon.ItemClick += handler;
        }

        /// <summary>
        /// Set progress
        /// </summary>
        /// <param name="progress">Between 0 and 1</param>
        public void DoProgress(double progress)
        {
            // The fraction becomes a whole percentage, for example 0.5 gives 50 and is shown,
            // while 1.0 gives 100 and -0.1 gives -10, both of which hide the bar.
            var progressInt = Convert.ToInt32((progress * 100));
            var visible = progressInt >= 0 && progressInt < 100;

            // Off the owning thread, the same call is re-run there with the original fraction and
            // this invocation stops.
            if (BindSupport.InvokeControl.InvokeRequired)
            {
                BindSupport.InvokeControl.Invoke(new ProgressDelegate(DoProgress), new object[] { progress });
                return;
            }
            ProgressBar.EditValue = progressInt;
            SetProgressVisibility(visible);
            ProgressBar.Refresh();
        }

        /// <summary>
        /// A non-empty text shows the caption together with the progress bar; null or empty clears
        /// the caption and hides both.
        /// </summary>
        public void SetProgressText(string text)
        {
            if (BindSupport.InvokeControl.InvokeRequired)
            {
                BindSupport.InvokeControl.Invoke(new TextualProgressDelegate(SetProgressText), new object[] { text });
                return;
            }

            if (!string.IsNullOrEmpty(text))
            {
                if (BindSupport.InvokeControl.InvokeRequired)
                {
                    BindSupport.InvokeControl.Invoke(new TextualProgressDelegate(SetProgressText), new object[] { text });
                    return;
                }
                
                textItem.Caption = text;
                SetProgressVisibility(true);
            }
            else
            {
                textItem.Caption = string.Empty;
                SetProgressVisibility(false);
            }

        }

        /// <summary>
        /// Switches progress bar and caption together; no path shows one without the other.
        /// </summary>
        private void SetProgressVisibility(bool visible)
        {
            if (visible)
            {
                ProgressBar.Visibility = BarItemVisibility.Always;
                textItem.Visibility = BarItemVisibility.Always;
            }
            else
            {
                ProgressBar.Visibility = BarItemVisibility.Never;
                textItem.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Only a List of IValidationResult as sender is handled; any other sender leaves the icons
        /// as they are.
        /// </summary>
        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs publishEventArgs)
        {
            var results = sender as System.Collections.Generic.List<Validation.IValidationResult>;

            if (results != null)
            {
                // An empty list means nothing to report, so only the success icon shows.
                if (results.Count == 0)
                {
                    ShowSuccessIcon();
                    return;
                }

                var hasError = false;
                var hasWarning = false;
                // Scans every result so an error and a warning can both show, for example one
                // Error and one Warning entry light both icons.
                foreach (var result in results)
                {
                    hasError |= (result.MessageType == Validation.ValidationResultType.Error);
                    hasWarning |= (result.MessageType == Validation.ValidationResultType.Warning);
                }

                // When results hold neither errors nor warnings, all three icons end up hidden.
                ShowErrorWarningIcon(hasError, hasWarning);
            }
        }

        private void ShowSuccessIcon()
        {
            successIcon.Visibility = BarItemVisibility.Always;
            warningIcon.Visibility = BarItemVisibility.Never;
            errorIcon.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Success is always hidden here, even when both flags are false.
        /// </summary>
        private void ShowErrorWarningIcon(bool showError, bool showWarning)
        {
            successIcon.Visibility = BarItemVisibility.Never;
            errorIcon.Visibility = showError ? BarItemVisibility.Always : BarItemVisibility.Never;
            warningIcon.Visibility = showWarning ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before base disposal so the static publisher no longer calls into a
            // disposed bar.
            if (disposing)
            {
                DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
