/*
 * Shows a location's Scenarios list in a grid, with a toolbar combo box of named column filters
 * from the current DamContext that narrows which columns are visible. The constructor builds the
 * combo box. InitializeBinding then binds the grid to the Location "Scenarios" member and the
 * combo box to SelectedContextFilter, and subscribes to culture, data-source and publisher events.
 * A new data source or a culture change rebuilds the filter list in UpdateFilters. Published data
 * changes and changes to the grid's own list recompute column visibility in UpdateColumns. Dispose
 * removes the handlers that InitializeBinding adds.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Dam.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using System.Linq.Expressions;
using System.Reflection;

namespace Quarovan.Dam.Forms
{
    public class LocationScenariosControl : GridViewControl, IPropertyControl
    {
        private readonly BarEditItem userContextFilterBarEditItem;
        private Location location;

        public LocationScenariosControl()
        {
            userContextFilterBarEditItem = new BarEditItem(barManager1);
            userContextFilterBarEditItem.Name = "UserContextFilterBarEditItem";
            userContextFilterBarEditItem.Caption = "UserContextFilterBarEdit";
            Toolbar.AddItem(userContextFilterBarEditItem);
            userContextFilterBarEditItem.Width = 110;
            userContextFilterBarEditItem.Edit = new RepositoryItemComboBox();

            // Set before InitializeBinding binds the combo box to this property, so the binding
            // starts with CategoryAll selected.
            SelectedContextFilter = CategoryAll;

            Name = "Scenarios";

            LocalizationSupport.Register(typeof(Location), this);
            InitializeBinding();
            BindSupport.Assign(ControlPanel, this);

            PropertyEditorReactionType = PropertyEditorReactionType.BindToSameTypeAndSelectedObjects;
        }

        /// <summary>
        /// True only when the last UpdateFilters run added at least one named filter after
        /// CategoryAll; every run resets it to false, including runs that rebuild nothing.
        /// </summary>
        public bool HasItems { get; private set; }

        /// <summary>
        /// Depends only on the project type read through LocationJob, not on the selected object.
        /// </summary>
        public bool IsVisible => LocationJob.DamProjectType == DamProjectType.Operational;

        public object SelectedObject
        {
            get { return location; }

            // Accepts a Location, or a LocationJob whose Location is used; any other value, null
            // included, keeps the previous location but still rebinds it.
            set
            {
                if (value is Location)
                {
                    location = (Location)value;
                }
                else if (value is LocationJob)
                {
                    location = ((LocationJob)value).Location;
                }
                BindSupport.Assign(this, location);
            }
        }

        #region IPropertyControl interface

        /// <summary>
        /// Explicit interface member that forwards to the control's own Name, which the constructor
        /// sets to "Scenarios".
        /// </summary>
        string IPropertyControl.Name
        {
            get { return Name; }
            set { this.Name = value; }
        }
        #endregion

        /// <summary>
        /// Detaches the four event handlers attached in InitializeBinding and undoes the
        /// constructor's localization registration, so the publishers and LocalizationManager stop
        /// calling into the disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            LocalizationManager.CultureChanged -= LocalizationManager_CultureChanged;
            DataEventPublisher.OnChanged -= DataEventPublisherOnOnAfterChange;
            GridView.DataSourceChanged -= GridViewOnDataSourceChanged;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;

            LocalizationSupport.Unregister(typeof(Location), this);
            base.Dispose(disposing);
        }

        public CategoryDisplayItem SelectedContextFilter { get; set; }

        private void InitializeBinding()
        {
            BindSupport.Bind(this, this, typeof(Location), "Scenarios");
            // Ties the toolbar combo box on ControlPanel to SelectedContextFilter.
            BindSupport.Bind<LocationScenariosControl>(ControlPanel, userContextFilterBarEditItem, _ => _.SelectedContextFilter, BindingType.CategoryTag);

            LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;
            DataEventPublisher.OnChanged += DataEventPublisherOnOnAfterChange;
            DataEventPublisher.AddListenerForSenders(EventType.Data, this, this);
            GridView.DataSourceChanged += GridViewOnDataSourceChanged;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Reacts only when the modified list is the grid's current data source, so edits to other
        /// lists leave the columns as they are.
        /// </summary>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (sender == GridControl.DataSource)
            {
                UpdateColumns();
            }
        }

        private void GridViewOnDataSourceChanged(object sender, EventArgs eventArgs)
        {
            UpdateFilters();
        }

        /// <summary>
        /// Rebuilds the combo box as CategoryAll followed by one translated item per named filter
        /// for ItemType, and tries to keep the previous selection by its position. Nothing is
        /// rebuilt when there is no DamContext, no ItemType or no data source.
        /// </summary>
        private void UpdateFilters()
        {
            HasItems = false;

            var userContextFilterRepositoryItemComboBox = userContextFilterBarEditItem.Edit as RepositoryItemComboBox;
            var damContext = Context.CurrentContext as DamContext;

            if (damContext != null && userContextFilterRepositoryItemComboBox != null && null != ItemType)
            {
                var namedFilters = damContext.GetColumnNamedFilters(ItemType);

                // Read before Clear, because IndexOf would return -1 afterwards. The match is by
                // position only: if item 2 was selected and the rebuilt list has four items, the
                // new item 2 is selected even when it is a different filter.
                var index = userContextFilterRepositoryItemComboBox.Items.IndexOf(userContextFilterBarEditItem.EditValue);
                if (GridControl.DataSource != null)
                {
                    userContextFilterRepositoryItemComboBox.Items.Clear();
                    userContextFilterRepositoryItemComboBox.Items.Add(CategoryAll);

                    foreach (var filter in namedFilters)
                    {
                        userContextFilterRepositoryItemComboBox.Items.Add(new CategoryDisplayItem(filter, LocalizationManager.GetTranslatedText(ItemType, filter)));
                        HasItems = true;
                    }

                    // If the list is now shorter than the old index, or there was no earlier
                    // selection, the current filter is left as it is.
                    if (index > -1 && index < userContextFilterRepositoryItemComboBox.Items.Count)
                    {
                        SelectedContextFilter = (CategoryDisplayItem)userContextFilterRepositoryItemComboBox.Items[index];
                        // Refreshes the ControlPanel bindings so the combo box shows the restored
                        // SelectedContextFilter.
                        BindSupport.Update(ControlPanel);
                    }
                }
            }
        }

        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs publishEventArgs)
        {
            // A published data change recomputes column visibility.
            UpdateColumns();
        }

        private void LocalizationManager_CultureChanged(object sender, EventArgs e)
        {
            UpdateFilters();
        }

        /// <summary>
        /// Asks the DamContext which member names the selected filter shows for ItemType; a null
        /// answer makes every column visible. Each column's Tag must be a MemberInfo, matched by
        /// Name. With visibleProperties {"Name", "Probability"}, only the columns for those two
        /// members stay visible.
        /// </summary>
        private void UpdateColumns()
        {
            var userContextFilterRepositoryItemComboBox = userContextFilterBarEditItem.Edit as RepositoryItemComboBox;
            var damContext = Context.CurrentContext as DamContext;
            if (damContext != null && userContextFilterRepositoryItemComboBox != null)
            {
                var visibleProperties = damContext.GetFilteredColumns(ItemType, SelectedContextFilter.Text);

                foreach (GridColumn column in gridView1.Columns)
                {
                    column.Visible = visibleProperties == null || visibleProperties.Contains(((MemberInfo)column.Tag).Name);
                }
            }
        }
    }
}
