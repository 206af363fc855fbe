using System.Windows.Forms;
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// The design result panel: the values of a selected design result, or of the first design
    /// result of a selected location job.
    /// </summary>
    public class DesignCalculationPropertyControl : UserControl, IPropertyControl
    {
        private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private CsvExportData designResult;

        public DesignCalculationPropertyControl()
        {
            Name = "DesignCalculation";
            Controls.Add(propertyGrid);
        }

        public object SelectedObject
        {
            get => designResult;
            set
            {
                designResult = value is LocationJob job ? job.GetFirstDesignResult() : value as CsvExportData;
                propertyGrid.SelectedObject = designResult;
            }
        }

        public bool IsVisible => designResult != null;
    }
}
