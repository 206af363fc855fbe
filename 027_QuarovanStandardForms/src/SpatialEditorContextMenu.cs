using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace Quarovan.Standard.Forms
{
    public class SpatialEditorContextMenu : IDisposable
    {
        private SpatialEditor spatialEditor = null;
        private readonly ToolStripMenuItem mainSelectionItem = new ToolStripMenuItem();
        private bool disposed = false;

        /// <summary>
        /// SpatialEditorContextMenu constructor with reference to this <see cref="SpatialEditor"/>.
        /// </summary>
        /// <param name="spatialEditor"></param>
        public SpatialEditorContextMenu(SpatialEditor spatialEditor)
        {
            this.spatialEditor = spatialEditor;
        }

        /// <summary>
        /// Initializes the main context menu.
        /// </summary>
        /// <param name="hoveredShapes">List of shapes where the mouse context menu clicked on</param>
        private void InitializeMultipleObjectContextMenu(List<IShape> hoveredShapes)
        {
            // Dropping the previous entries keeps the submenu to the shapes hovered for this show
            // only.
            mainSelectionItem.DropDownItems.Clear();
            mainSelectionItem.Text = "Select";
            foreach (var shape in hoveredShapes)
            {
                var item = new ToolStripMenuItem
                {
                    Text = shape.ToString(),
                    ToolTipText = "Select " + shape,
                    Checked = false,
                    Tag = shape
                };
                // MouseDown fires on a press of any mouse button, before the menu closes.
                item.MouseDown += OnContextMenuItemClick;
                if (spatialEditor.SelectedShapes.Contains(shape))
                {
                    item.CheckState = CheckState.Checked;
                    // The bold font is derived from the item's current font, so only the style
                    // differs from unselected entries.
                    item.Font = new Font(item.Font, FontStyle.Bold);
                    item.ToolTipText = "Deselect " + shape;
                }
                mainSelectionItem.DropDownItems.AddRange(new ToolStripItem[] {item});
            }
        }
        
        /// <summary>
        /// Toggle the selection state of the <see cref="IShape"/>.
        /// Items could be a <see cref="IShape"/> or a array of <see cref="IShape"/>."/> 
        /// </summary>
        /// <param name="sender">New item selected</param>
        /// <param name="e">The event args</param>
        private void OnContextMenuItemClick(object sender, MouseEventArgs e)
        {
            if (!(sender is ToolStripMenuItem item))
            {
                throw new ArgumentException(@"sender is not of type ToolStripMenuItem");
            }

            // A shape that is already selected keeps the selection, so the toggle removes it.
            if (!(item.Tag is IShape taggedShape && spatialEditor.SelectedShapes.Contains(taggedShape)))
            {
                spatialEditor.Select(Array.Empty<IShape>());
            }
            // A IShape item has been selected
            if (item.Tag is IShape foundShape)
            {
                // The point passed on is the position MouseDown reports for the item.
                ToggleSelectionState(new Point(e.X, e.Y), foundShape);
            }
            // The big brother item that selected all the possible items has been selected
            else if (item.Tag is IShape[] shapes)
            {
                foreach (var shape in spatialEditor.Shapes)
                {
                    ToggleSelectionState(new Point(e.X, e.Y), shape);
                }
            }

            spatialEditor.Invalidate();
        }
      
        /// <summary>
        /// Show a dropdown of possible <see cref="IShape"/> to operate on when right-mouse clicked.
        /// The possible shapes was calculated in the <see cref="SpatialEditor"/>"
        /// </summary>
        /// <param name="hoveredShapes">List of shapes where the mouse context menu clicked on</param>
        /// <param name="mousePosition">The mouse position where the right mouse click happened</param>
        public void ShowMultipleObjectContextMenu(List<IShape> hoveredShapes, Point mousePosition)
        {
            // Only insert the selection item when it is not already the first item,
            // so the context menu never holds it twice
            if (spatialEditor.ContextMenuStrip != null)
            {
                // One item object is reused on every show. An empty strip or a different first
                // item causes an insert at index 0, so the item is added once and afterwards found
                // in place.
                if (spatialEditor.ContextMenuStrip.Items.Count == 0 ||
                    spatialEditor.ContextMenuStrip.Items[0] != mainSelectionItem)
                {
                    spatialEditor.ContextMenuStrip.Items.Insert(0, mainSelectionItem);
                }

                // FindForm returns null while the editor is not placed on a form. The menu then
                // keeps its current colour.
                if (spatialEditor.FindForm() != null)
                {
                    spatialEditor.ContextMenuStrip.BackColor = spatialEditor.FindForm().BackColor;    
                }
                
                // The submenu is only built when more than one shape is hovered. With zero or one
                // shape the Select item is hidden, but the rest of the menu still shows.
                if (hoveredShapes.Count > 1)
                {
                    mainSelectionItem.Visible = true;
                    InitializeMultipleObjectContextMenu(hoveredShapes);
                }
                else
                {
                    mainSelectionItem.Visible = false;
                }

                // Show(Point) takes screen coordinates, so mousePosition must already be converted
                // to the screen, not the editor's client area.
                spatialEditor.ContextMenuStrip.Show(mousePosition);
            }
        }
        
        /// <summary>
        /// Toggle the selection state of a shape and raise the <see cref="SelectionEvent"/>
        /// </summary>
        /// <param name="mousePosition">Last known position of the mouse</param>
        /// <param name="shape">The shape that will be toggled</param>
        private void ToggleSelectionState(Point mousePosition, IShape shape)
        {
            // A shape already in the selection is removed, any other is added. The event carries
            // only this one shape, so it is raised once per toggled shape.
            if (spatialEditor.SelectedShapes.Contains(shape))
            {
                spatialEditor.SelectedShapes.Remove(shape);
            }
            else
            {
                spatialEditor.SelectedShapes.Add(shape);
            }

            spatialEditor.RaiseSelectionEvent(mousePosition, new[] { shape });
        }
        
        #region IDisposable implementation

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by
        /// the <see cref="SpatialEditorContextMenu"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this <see cref="SpatialEditorContextMenu"/> and optionally
        /// releases the managed resources
        /// </summary>
        /// <param name="disposing">
        /// If <c>true</c> then this <see cref="SpatialEditorContextMenu"/> cleans up both managed and unmanaged resources.
        /// Otherwise, only unmanaged resources are disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (disposed) return;

            if (disposing)
            {
                // Only the menu item is owned here. The editor is merely referenced and is not
                // disposed.
                mainSelectionItem.Dispose();               
            }

            disposed = true;
        }

        #endregion
    }
}
