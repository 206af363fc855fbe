/*
 * Shows and edits the properties of one WaterBoard and reports calculation progress. The
 * constructor binds the dike count and the water level file name to their editors, binds the
 * browse button, and subscribes to the static DataEventPublisher; Dispose in the designer part
 * unsubscribes. SelectedObject picks the water board out of project data, a board or a board job
 * and pushes it into the bindings. Progress updates and publisher events are marshalled onto the
 * UI thread before they touch controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Property control for water board
    /// </summary>
    public partial class WaterBoardPropertyControl : UserControl, Standard.Forms.IPropertyControl, IVisibleEnabled
    {
        /// <summary>
        /// The board being edited; it stays null until SelectedObject receives a recognised object.
        /// </summary>
        private WaterBoard waterBoard;

        /// <summary>
        /// Constructor
        /// </summary>
        public WaterBoardPropertyControl()
        {

            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            Name = "WaterBoard";

            // Setup the bindings of the controls
            this.BindTextAndValue(NumberOfDikesLabel, NumberOfDikesTextEdit, typeof(WaterBoard), "NumberOfDikes");
            this.BindTextAndValue(WaterLevelTimeSeriesFileNameLabel, WaterLevelTimeSeriesFileNameEdit, typeof(WaterBoard), "WaterLevelTimeSeriesFileName");



            // The string names the private BrowseTimeSeries method and is also checked in
            // IVisibleEnabled.IsVisible, so both must change together with the method name.
            TimeSeriesGroupControl.Bind(FileSelectButton, GetType(), "BrowseTimeSeries");

            this.RepairRightAnchoredControls();
            TimeSeriesGroupControl.AdjustSizeToContents();

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;

            // Only the progress and water board groups are registered for translation here.
            LocalizationSupport.Register(typeof(WaterBoard), new object[] { CalculationGroup, groupControl1 });
            TimeSeriesGroupControl.Assign(this);
        }

        /// <summary>
        /// Delegate for progress updates
        /// </summary>
        /// <param name="progress"></param>
        public void DoProgress(double progress)
        {
            // Progress can arrive from a worker thread, so the call is re-run on the UI thread
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new ProgressDelegate(DoProgress), new object[] { progress });
                return;
            }

            // Progress is a fraction, so 0.456 becomes 46 on the bar. The group is revealed only
            // while progress is below 1.0, so a final 1.0 alone does not show it.
            CalculationProgressBar.EditValue = Math.Round(100 * progress);
            if (!CalculationGroup.Visible && progress < 1.0)
            {
                CalculationGroup.Visible = true;
            }
            Refresh();
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        bool IVisibleEnabled.IsVisible(string property)
        {
            // The browse button is hidden for any project type other than Dutch; every other
            // property stays visible.
            if (property == "BrowseTimeSeries")
            {
                if (LocationJob.DamProjectType != DamProjectType.Dutch)
                {
                    return false;
                }
            }

            return true;
        }

        void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new DataEventPublisherEventDelegate(DataEventPublisher_OnAfterChange), new object[] { sender, e });
                return;
            }
            // The group's visibility follows the manager's IsRunning flag, and the bar is reset to
            // 0 when a run stops so the next run starts empty.
            if (sender is CalculationManager)
            {
                bool runStatus = ((CalculationManager)sender).IsRunning;
                CalculationGroup.Visible = runStatus;
                if (!runStatus)
                {
                    CalculationProgressBar.EditValue = 0;
                }
                return;
            }
            // A change of the edited board is re-published with this control as sender, so
            // listeners learn that the panel's data changed.
            if (sender == waterBoard)
            {
                DataEventPublisher.AfterChange(this);
                return;
            }
        }

        /// <summary>
        /// Function called when browse time series button is clicked
        /// </summary>
        [LabelAttribute("...")]
        [Description("Browse for time series file")]
        private void BrowseTimeSeries()
        {
            // The dialog opens at the current file name, and the board changes only when the user
            // confirms with OK.
            SelectFileDialog.FileName = waterBoard.WaterLevelTimeSeriesFileName;
            if (SelectFileDialog.ShowDialog() == DialogResult.OK)
            {
                waterBoard.WaterLevelTimeSeriesFileName = SelectFileDialog.FileName;
            }
        }

        
        /// <summary>
        /// Gets the selected object for this propertycontrol
        /// </summary>
        public object SelectedObject
        {
            get
            { return waterBoard; }
            set
            {
                // This branch compares the board with the project object itself, so it reassigns
                // the board and hides the progress group on every set.
                if (value is DamProjectData)
                {
                    if (waterBoard != value)
                    {
                        // The data model maintains it's own copy of a waterboard
                        waterBoard = ((DamProjectData)value).WaterBoard;
                            
                        CalculationGroup.Visible = false;
                    }
                }
                else if (value is WaterBoard)
                {
                    if (waterBoard != value)
                    {
                        waterBoard = value as WaterBoard;
                        CalculationGroup.Visible = false;
                    }
                }
                else if (value is WaterBoardJob)
                {
                    if (waterBoard != ((WaterBoardJob)value).Subject)
                    {
                        // A Subject that is not a WaterBoard leaves the field null.
                        waterBoard = ((WaterBoardJob)value).Subject as WaterBoard;
                        CalculationGroup.Visible = false;
                    }
                }

                // Assign runs on every set, also for unrecognised values, which leave the previous
                // board in place.
                this.Assign(waterBoard);
            }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        string Standard.Forms.IPropertyControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }
    }
}
