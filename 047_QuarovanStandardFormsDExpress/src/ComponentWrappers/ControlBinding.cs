/*
 * Wraps a WinForms Control so that bound labels, descriptions, visibility, enabling and colors
 * land on the control and its tooltip. The label becomes the tooltip title and the description
 * becomes its text. When the tooltip pops up, ToolTipShown is raised, a timer starts and the
 * control's MouseLeave is watched. Whichever comes first ends the cycle: MouseLeave is unhooked,
 * the timer stops and ToolTipHidden is raised. A component that is not a Control leaves
 * BoundControl null and the tooltip events unhooked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Carries the control whose tooltip was shown or hidden.
    /// </summary>
    public class ToolTipVisibilityEventArgs : EventArgs
    {
        public Control Control { get; set; }

        public ToolTipVisibilityEventArgs()
        {
        }
    }

    public class ControlBinding : ComponentBinding, IGetBoundControl
    {
        #region Events

        public event ToolTipVisibilityEventHandler ToolTipHidden;
        public event ToolTipVisibilityEventHandler ToolTipShown;

        #endregion

        #region Fields

        protected string Description;
        protected string Label;

        #endregion

        #region Constructors

        public ControlBinding(Component component) : base(component)
        {
            if (component is Control)
            {
                BoundControl = (Control)component;
                tooltip.Popup += TooltipOnPopup;
                tooltipTimeOutTimer.Tick += TooltipTimeOutTimerOnTick;
            }
        }
        #endregion
        #region Public properties

        public Control BoundControl { get; private set; }

        #region Public set methods


        public override void SetVisible(bool visible)
        {
            if (BoundControl != null)
            {
                if (visible)
                {
                    if (!BoundControl.Visible)
                    {
                        BoundControl.Visible = true;
                    }
                }
                else
                {
                    BoundControl.Visible = false;
                }
            }
        }

        public override void SetEnabled(bool enabled)
        {
            if (BoundControl != null)
            {
                if (BoundControl.Enabled != enabled)
                {
                    BoundControl.Enabled = enabled;
                }
            }
        }

        public override void SetLabel(string text)
        {
            Label = text;
            tooltip.ToolTipTitle = Label;

            if (BoundControl != null)
            {

                // With no description, a single space becomes the tooltip text, so the control
                // still has a tooltip that can show the title.
                if (String.IsNullOrEmpty(Description))
                {
                    tooltip.SetToolTip(BoundControl, " ");
                }
            }
        }

        public override void SetDescription(string description)
        {
            Description = description;
            if (BoundControl != null)
            {
                // Same rule as SetLabel: an empty description becomes a blank only while a label
                // exists; with neither, the empty description is set as it is.
                if(String.IsNullOrEmpty(Description) && !String.IsNullOrEmpty(Label))
                {
                    tooltip.SetToolTip(BoundControl, " ");
                }
                else
                {
                    tooltip.SetToolTip(BoundControl, Description);
                }

            }
        }

        /// <summary>
        /// This setter and the next two use BoundControl directly, so they need a Control to have
        /// been wrapped.
        /// </summary>
        public override void SetForegroundColor(Color color)
        {
            BoundControl.ForeColor = color;
        }

        public override void SetBackgroundColor(Color color)
        {
            BoundControl.BackColor = color;
        }

        public override void Invalidate()
        {
            BoundControl.Invalidate();
        }

        /// <summary>
        /// Off the UI thread, Refresh is marshalled with Invoke, which waits until the UI thread
        /// runs it, and it is skipped once the control is disposed. On the UI thread it runs
        /// directly.
        /// </summary>
        protected void ThreadSafeRefresh()
        {
            if (BoundControl.InvokeRequired)
            {
                if (!BoundControl.IsDisposed)
                {
                    BoundControl.Invoke(new EmptyDelegate(Refresh));
                }

            }
            else
            {
                Refresh();
            }
        }
        #endregion
        #region Tooltip handling

        /// <summary>
        /// Detaches the handlers attached in the constructor before the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            tooltip.Popup -= TooltipOnPopup;
            tooltipTimeOutTimer.Tick -= TooltipTimeOutTimerOnTick;
            base.Dispose(disposing);
        }

        protected ToolTip Tooltip { get { return tooltip; } }

        /// <summary>
        /// MouseLeave is attached here and detached in OnToolTipClosed, so it is watched only while
        /// a tooltip is up.
        /// </summary>
        protected virtual void OnToolTipShown(PopupEventArgs e)
        {
            tooltipTimeOutTimer.Start();
            BoundControl.MouseLeave += ControlOnMouseLeave;

            FireOnToolTipShown();
        }

        protected virtual void OnToolTipClosed()
        {
            BoundControl.MouseLeave -= ControlOnMouseLeave;
            tooltipTimeOutTimer.Stop();

            FireToolTipClosed();
        }

        private void TooltipOnPopup(object sender, PopupEventArgs e)
        {
            OnToolTipShown(e);
        }

        private void ControlOnMouseLeave(object sender, EventArgs e)
        {
            OnToolTipClosed();
        }

        private void TooltipTimeOutTimerOnTick(object sender, EventArgs eventArgs)
        {
            OnToolTipClosed();
        }

        private void FireOnToolTipShown()
        {
            if (ToolTipShown != null)
            {
                ToolTipShown(this, new ToolTipVisibilityEventArgs()
                {
                    Control = BoundControl,
                });
            }
        }

        private void FireToolTipClosed()
        {
            if (ToolTipHidden != null)
            {
                ToolTipHidden(this, new ToolTipVisibilityEventArgs()
                {
                    Control = BoundControl,
                });
            }
        }

        #endregion

        #endregion

        #region Fields

        protected readonly ToolTip tooltip = new ToolTip()
        {
            AutoPopDelay = DevExpress.Utils.ToolTipController.DefaultController.AutoPopDelay,
        };

        /// <summary>
        /// The interval equals the tooltip's AutoPopDelay, since both come from the DevExpress
        /// default controller, so ToolTipHidden fires about when the tooltip vanishes by itself.
        /// </summary>
        private readonly Timer tooltipTimeOutTimer = new Timer()
        {
            Interval = DevExpress.Utils.ToolTipController.DefaultController.AutoPopDelay
        };

        #endregion
    }
}
