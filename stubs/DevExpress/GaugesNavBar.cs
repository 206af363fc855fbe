// Stand-in for the DevExpress UI library: the gauge control with state indicators, and the nav bar
// item, on Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGauges.Win.Gauges.State;

namespace DevExpress.XtraGauges.Core.Styles { internal static class NamespaceMarker { } }

namespace DevExpress.XtraGauges.Win.Gauges.State
{
    /// <summary>
    /// Draws state lamps on a Windows Forms control, and imitates a nav bar item. Each lamp's
    /// colour comes from its StateIndex in its States list, and it shows gray when the index is out
    /// of range. The collections set back-references on insert, so a lamp reaches its gauge and the
    /// gauge its control, and a change repaints that control. NavBarItem.PerformClick raises
    /// LinkPressed and then LinkClicked, and does nothing when the item is disabled or hidden.
    /// </summary>
    public class IndicatorState
    {
        public IndicatorState() { }
        public IndicatorState(Color color) { Color = color; }
        public string Name { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>A lamp showing one of its states, chosen by StateIndex.</summary>
    public class StateIndicatorComponent
    {
        private int stateIndex;
        internal StateIndicatorGauge Gauge;
        public string Name { get; set; }
        public List<IndicatorState> States { get; } = new List<IndicatorState>
        {
            new IndicatorState(Color.Gray), new IndicatorState(Color.Red), new IndicatorState(Color.Gold), new IndicatorState(Color.LimeGreen)
        };
        public int StateIndex { get => stateIndex; set { stateIndex = value; Gauge?.Owner?.Invalidate(); } }
        public Color StateColor => stateIndex >= 0 && stateIndex < States.Count ? States[stateIndex].Color : Color.Gray;
    }

    public class StateIndicatorComponentCollection : Collection<StateIndicatorComponent>
    {
        private readonly StateIndicatorGauge gauge;
        internal StateIndicatorComponentCollection(StateIndicatorGauge gauge) { this.gauge = gauge; }
        public void AddRange(StateIndicatorComponent[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, StateIndicatorComponent item) { base.InsertItem(index, item); item.Gauge = gauge; }
    }

    public class StateIndicatorGauge : Component, ISupportInitialize
    {
        public StateIndicatorGauge() { Indicators = new StateIndicatorComponentCollection(this); Indicators.Add(new StateIndicatorComponent()); }
        public StateIndicatorComponentCollection Indicators { get; }
        public string Name { get; set; }
        public Rectangle Bounds { get; set; }
        public Win.GaugeControl Owner { get; internal set; }
        public void BeginInit() { }
        public void EndInit() => Owner?.Invalidate();
    }
}

namespace DevExpress.XtraGauges.Win
{
    public class GaugeCollection : Collection<StateIndicatorGauge>
    {
        private readonly GaugeControl owner;
        internal GaugeCollection(GaugeControl owner) { this.owner = owner; }
        public void AddRange(StateIndicatorGauge[] gauges) { foreach (var g in gauges) Add(g); }
        protected override void InsertItem(int index, StateIndicatorGauge item) { base.InsertItem(index, item); item.Owner = owner; owner.Invalidate(); }
    }

    /// <summary>Draws its state indicator gauges as coloured lamps.</summary>
    public class GaugeControl : Control, ISupportInitialize
    {
        public GaugeControl() { Gauges = new GaugeCollection(this); SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); BackColor = Color.Transparent; }
        public GaugeCollection Gauges { get; }
        public void BeginInit() { }
        public void EndInit() => Invalidate();


        /// <summary>
        /// Each lamp is a flat circle centred in an equal share of the width. For example, 100 px
        /// wide with 4 lamps gives 25 px slots and 21 px circles when the control is at least 25 px
        /// high. The library renders the gauge's own indicator shapes instead.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var lamps = Gauges.SelectMany(g => g.Indicators).ToList();
            if (lamps.Count == 0) return;
            int w = ClientSize.Width / lamps.Count, d = Math.Max(2, Math.Min(w, ClientSize.Height) - 4);
            for (int i = 0; i < lamps.Count; i++)
            {
                var r = new Rectangle(i * w + (w - d) / 2, (ClientSize.Height - d) / 2, d, d);
                using (var b = new SolidBrush(lamps[i].StateColor)) e.Graphics.FillEllipse(b, r);
                e.Graphics.DrawEllipse(Pens.DimGray, r);
            }
        }
    }
}

namespace DevExpress.XtraNavBar
{
    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
    }

    /// <summary>A navigation command; PerformClick raises LinkClicked and LinkPressed when enabled.</summary>
    public class NavBarItem : Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }
        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public event NavBarLinkEventHandler LinkClicked;
        public event NavBarLinkEventHandler LinkPressed;

        public void PerformClick()
        {
            if (!Enabled || !Visible) return;
            var args = new NavBarLinkEventArgs(new NavBarItemLink(this));
            LinkPressed?.Invoke(this, args);
            LinkClicked?.Invoke(this, args);
        }
    }
}
