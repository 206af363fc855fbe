/*
 * Lets a toolbar flip a split container between horizontal and vertical layout. AddSwapper creates
 * two toolbar buttons and binds them, through BindSupport, to a SplitContainerSwapper, with a
 * fresh Panel as the binding host. The swapper's constructor registers the container in a static
 * set, which CanBeSwapped queries. Each swap stores the splitter position of the layout being
 * left, restores the one saved for the other layout, corrects it if it ends up too small, and
 * raises a refresh. IsUsed tells the binding which of the two commands currently applies.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class SplitContainerSupport
    {
        /// <summary>
        /// Shared by all swappers for the life of the process; nothing in this class removes
        /// entries, so registered containers stay referenced here.
        /// </summary>
        private static readonly HashSet<SplitContainerControl> swappableSplitContainers = new HashSet<SplitContainerControl>();

        public static bool CanBeSwapped(SplitContainerControl splitContainerControl)
        {
            return swappableSplitContainers.Contains(splitContainerControl);
        }

        internal static void AddSwappableSplitContainer(SplitContainerControl splitContainerControl)
        {
            swappableSplitContainers.Add(splitContainerControl);
        }

        /// <summary>
        /// Calling this twice for the same container creates a second swapper and a second pair of
        /// buttons; the set still holds the container once.
        /// </summary>
        public static void AddSwapper(SplitContainerControl splitContainerControl, Bar toolbar)
        {
            Panel panel = new Panel();
            BarButtonItem horizontalButton = FormsSupport.CreateToolBarButton(toolbar, Properties.Resources.SplitHorizontal, false, true, 300);
            BarButtonItem verticalButton = FormsSupport.CreateToolBarButton(toolbar, Properties.Resources.SplitVertical, false, true, 300);

            SplitContainerSwapper swapper = new SplitContainerSwapper(splitContainerControl);
            BindSupport.Bind<SplitContainerSwapper>(panel, horizontalButton, p => p.SwapToHorizontal());
            BindSupport.Bind<SplitContainerSwapper>(panel, verticalButton, p => p.SwapToVertical());
            BindSupport.Assign(panel, swapper);
        }
    }

    class SplitContainerSwapper: IUsed
    {
        private readonly SplitContainerControl splitContainer;

        /// <summary>
        /// Both remembered positions start at 0, so the first swap restores position 0 and
        /// RepairSplitterPosition then centres it: a container 400 high swapped to vertical gets
        /// position 200.
        /// </summary>
        private int horizontalValue = 0;
        private int verticalValue = 0;

        public SplitContainerSwapper(SplitContainerControl splitContainer)
        {
            this.splitContainer = splitContainer;
            SplitContainerSupport.AddSwappableSplitContainer(splitContainer);
        }


        [Impact(Impact.None)]
        public void SwapToVertical()
        {
            if (splitContainer.Horizontal)
            {
                horizontalValue = splitContainer.SplitterPosition;
                splitContainer.Horizontal = false;
                splitContainer.SplitterPosition = verticalValue;
                RepairSplitterPosition(splitContainer.Height);
                EventPublisher.DataEventPublisher.Refresh(this);
            }
        }

        [Impact(Impact.None)]
        public void SwapToHorizontal()
        {
            if (!splitContainer.Horizontal)
            {
                verticalValue = splitContainer.SplitterPosition;
                splitContainer.Horizontal = true;
                splitContainer.SplitterPosition = horizontalValue;
                RepairSplitterPosition(splitContainer.Width);
                EventPublisher.DataEventPublisher.Refresh(this);
            }
        }

        /// <summary>
        /// Centres the splitter only when its position is below 20 and also below maxValue minus
        /// 20: position 5 with size 300 becomes 150, but position 5 with size 22 stays, since 5 is
        /// not below 2.
        /// </summary>
        private void RepairSplitterPosition(int maxValue)
        {
            if (splitContainer.SplitterPosition < 20 && splitContainer.SplitterPosition < maxValue - 20)
            {
                splitContainer.SplitterPosition = maxValue/2;
            }
        }

        /// <summary>
        /// Each swap command counts as used only while it would change the orientation; any other
        /// property name counts as used.
        /// </summary>
        public bool IsUsed(string property)
        {
            switch (property)
            {
                case "SwapToHorizontal":
                    return !splitContainer.Horizontal;
                case "SwapToVertical":
                    return splitContainer.Horizontal;
                default:
                    return true;
            }
        }
    }
}
