/*
 * Builds tab-separated text from tree list cells: as a TreeListOperation, Execute takes one node
 * per call and appends the display text of each column the Block accepts, and the caller reads the
 * accumulated string from Result.
 */
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Quarovan.Standard.Forms.DExpress
{
    class SelectionOperation : TreeListOperation
    {
        private readonly Block block;

        private string result = string.Empty;
        
        private const string CellDelimeter = "\t";
        private const string LineDelimeter = "\n";

        public SelectionOperation(Block block)
        {
            this.block = block;
        }

        public string Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// A node whose Id fails Between(Y1, Y2) adds nothing; an accepted node adds a line break
        /// even when no column matches, and each cell is followed by a tab, so a line of two cells
        /// reads "a\tb\t\n".
        /// </summary>
        public override void Execute(TreeListNode node)
        {
            if (!block.Between(block.Y1, block.Y2, node.Id))
                return;

            foreach (TreeListColumn c in node.TreeList.Columns)
                if (block.Contains(c.VisibleIndex, node.Id))
                {
                    result += node.GetDisplayText(c);
                    result += CellDelimeter;
                }

            result += LineDelimeter;
        }
    }
}
