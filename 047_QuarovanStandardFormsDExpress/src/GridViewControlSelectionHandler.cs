/*
 * Keeps the grid's row selection and the selection published through DataEventPublisher in step,
 * in both directions. Grid changes are recorded and debounced by a timer that restarts on each
 * change. When the timer fires, the selection is published and pushed into an ISelectionList data
 * source on the control's thread. Selections published elsewhere are applied to the grid.
 * IsSelectionChanging is set around both directions, so the events each side raises in reply are
 * ignored instead of echoing back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Quarovan.Standard.Application;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    public class GridViewControlSelectionHandler: IDisposable
    {
        
        /// <summary>
        /// Debounce timer; it gets its interval and Tick handler only when the control loads.
        /// </summary>
        private readonly Timer timer = new Timer();
        internal bool IsSelectionChanging { get; set; }
        private GridViewControl gridViewControl;
        /// <summary>
        /// Cleared when a change arrives during a data reload; HandleSelection then skips
        /// publishing once and sets it back to true.
        /// </summary>
        private bool canSendEvents = true;

        private object selection = null;

        /// <summary>
        /// Filled only when more than one row is selected; otherwise it stays empty and the event
        /// carries no object array.
        /// </summary>
        private List<object> selectedObjectList = new List<object>();

        public GridViewControlSelectionHandler(GridViewControl gridViewControl)
        {
            IsSelectionChanging = false;
            this.gridViewControl = gridViewControl;
            gridViewControl.Load += new EventHandler(GridViewControl_Load);
            GridView.SelectionChanged += GridView_SelectionChanged;
            DataEventPublisher.PermanentPublisher.SelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        private void GridViewControl_Load(object sender, EventArgs e)
        {
            // 200 ms: a burst of changes spaced closer than this ends in a single publish.
            timer.Interval = 200;
            timer.Tick += TimerTick;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            if (gridViewControl.IsHandleCreated)
            {
                // Runs HandleSelection on the thread that owns the handle. Without a handle the
                // tick does nothing, and the timer keeps ticking.
                gridViewControl.Invoke(new TimerDelegate(HandleSelection));
            }
        }
        private void HandleSelection()
        {
            timer.Stop();
            if (canSendEvents)
            {
                IsSelectionChanging = true;
                try
                {
                    // The finally keeps BeginDelay and EndDelay paired even when publishing or the
                    // data source update throws.
                    Delayed.BeginDelay();
                    if (gridViewControl.SendSelectionChanged)
                    {
                        SelectionEventArgs eventArgs = new SelectionEventArgs();
                        if (selectedObjectList != null && selectedObjectList.Count > 0)
                        {
                            eventArgs.Objects = selectedObjectList.ToArray();
                        }

                        DataEventPublisher.SelectionChanged(selection, eventArgs);
                    }

                    ISelectionList list = gridViewControl.GridControl.DataSource as ISelectionList;
                    if (list != null)
                    {
                        list.Selection = selection;
                    }
                }
                finally
                {
                    Delayed.EndDelay();
                }
                IsSelectionChanging = false;
                gridViewControl.UpdateButtons();
            }
            canSendEvents = true;
        }

        private GridView GridView
        {
            get
            {
                return gridViewControl.GridControl.Views.Count > 0 ? gridViewControl.GridControl.Views[0] as GridView : null;
            }
        }

        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanging)
            {
                return;
            }
            if(GridView.SelectedRowsCount <= 0)
            {
                return;
            }
            var selectedRows = GridView.GetSelectedRows();
           if (selectedRows.Length > 0)
           {
               // The first selected row is the default primary selection. With several rows, the
               // controller row takes its place if it is among them: for rows 3, 5 and 8 with
               // controller row 5, selection is row 5 and the list holds all three.
               var index = selectedRows[0];
               selection = GridView.GetRow(index);
               selectedObjectList.Clear();
               if (selectedRows.Length > 1)
               {
                   foreach (var s in selectedRows)
                   {
                       selectedObjectList.Add(GridView.GetRow(s));
                       if (s == e.ControllerRow)
                       {
                           selection = GridView.GetRow(s);
                       }
                   }
               }
           }
            canSendEvents = ApplicationState.State != ApplicationStateType.ReloadingData;
            // Stop then Start restarts the interval, so only the state after the last change in a
            // burst is published.
            timer.Stop();
            timer.Start();
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            if (IsSelectionChanging)
            {
                return;
            }
            IsSelectionChanging = true;
            // Several published objects are all selected, with the sender as primary. Otherwise a
            // non-null sender selects that single object, and null changes nothing.
            if (e != null && e.Objects != null && e.Objects.Length > 1)
            {
                GridViewControlSupport.SelectObjects(GridView, sender, e.Objects);
            }
            else if (sender != null)
            {
                GridViewControlSupport.SelectObject(GridView, sender);
            }
            IsSelectionChanging = false;
        }

        /// <summary>
        /// Event subscriptions on the grid are not removed here; the one on the static publisher is.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The publisher is permanent, so without this removal it would go on calling this
                // handler after disposal.
                DataEventPublisher.PermanentPublisher.SelectionChanged -= DataEventPublisher_OnSelectionChanged;
                timer.Dispose();
            }
        }
    }
}
