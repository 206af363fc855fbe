// Stand-in for the DevExpress UI library: a chart series takes part in the designer's
// BeginInit/EndInit bracket, as the chart and its diagram, labels and views do.
using System.ComponentModel;

namespace DevExpress.XtraCharts
{
    public partial class Series : ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
