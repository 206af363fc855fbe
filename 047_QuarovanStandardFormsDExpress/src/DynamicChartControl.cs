/*
 * Shows one chart control per type, each on its own tab, and brings a chart into view when an open
 * request names its type. RegisterChart fills two maps, type to control and control to type, and
 * adds the tab. The open request handler looks the chart up by the sender when the sender is a
 * Type, otherwise by the sender's runtime type, and makes that chart's control tree visible.
 */
namespace Quarovan.Standard.Forms.DExpress;

using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;

public partial class DynamicChartControl : System.Windows.Forms.UserControl
{
    private readonly Dictionary<System.Windows.Forms.Control, Type> tableControls = new Dictionary<System.Windows.Forms.Control, Type>();
    private readonly Dictionary<Type, System.Windows.Forms.Control> tables = new Dictionary<Type, System.Windows.Forms.Control>();

    public DynamicChartControl()
    {
        InitializeComponent();
        // Subscribes to a static event; the handler is removed again when this control is
        // disposed.
        DataEventPublisher.OnOpenRequest += DataEventPublisher_OnOpenRequest;
        Disposed += (s, args) => DataEventPublisher.OnOpenRequest -= DataEventPublisher_OnOpenRequest;
    }

    /// <summary>
    /// Registering the same type again replaces the stored control but still adds another tab. The
    /// earlier control keeps its entry in tableControls.
    /// </summary>
    public void RegisterChart(Type type, System.Windows.Forms.Control table, string caption)
    {
        tables[type] = table;
        tableControls[table] = type;

        table.Dock = System.Windows.Forms.DockStyle.Fill;
        var tabPage = new DevExpress.XtraTab.XtraTabPage { Text = caption };
        tabPage.Controls.Add(table);
        LocalizationSupport.Register(type, tabPage);

        TabControl.TabPages.Add(tabPage);
    }

    public System.Windows.Forms.Control GetChart(Type type)
    {
        if (tables.ContainsKey(type))
        {
            return tables[type];
        }
        return null;
    }

    /// <summary>
    /// This is an overload beside Object.GetType(), and it returns null for a control that was
    /// never registered.
    /// </summary>
    public Type GetType(System.Windows.Forms.Control control)
    {
        return tableControls.Where(tableControl => tableControl.Key.Equals(control)).Select(tableControl => tableControl.Value).FirstOrDefault();
    }

    private void DataEventPublisher_OnOpenRequest(object sender, PublishEventArgs e)
    {
        System.Windows.Forms.Control chart = null;

        if (sender is Type type)
        {
            chart = GetChart(type);
        }
        
        // Falls back to the sender's runtime type when the sender is not a Type, or when no chart
        // is registered for that Type.
        chart ??= GetChart(sender.GetType());

        if (chart != null)
        {
            FormsSupport.MakeTreeVisible(chart);
        }
    }
}
