/*
 * Saves and restores the splitter positions and orientations of every SplitContainerControl in a
 * control tree. Each splitter is keyed by a dot-joined path of control names from the root, so a
 * root "main" holding "split" gives ".main.split". Save walks the tree depth first and refills
 * Records. Load turns Records into lookup tables by path and walks the tree level by level. A
 * splitter with no size yet gets its position once a Resize gives it a non-zero width and height.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class Layout
    {
        private readonly List<LayoutRecord> records = new List<LayoutRecord>();
        /// <summary>
        /// Maps each splitter waiting for a usable size to the position it should get. Entries stay
        /// after being applied and are cleared on the next Load.
        /// </summary>
        private Dictionary<Control, int> lateLoadControls = new Dictionary<Control, int>();

        public List<LayoutRecord> Records
        {
            get
            {
                return records;
            }
        }

        public void Save(Control control)
        {   
            records.Clear();
            SaveControl(control, string.Empty, records);
        }

        private void SaveControl(Control control, string prefix, List<LayoutRecord> layoutRecords)
        {
            // Names are joined without any uniqueness check, so two sibling splitters with the
            // same name share one path.
            string controlPath = prefix + "." + control.Name;
            SplitContainerControl splitContainerControl = control as SplitContainerControl;
            if (splitContainerControl != null)
            {
                LayoutRecord record = new LayoutRecord
                                          {
                                              ControlName = controlPath,
                                              Position = splitContainerControl.SplitterPosition
                                          };
                // Orientation is recorded only for splitters that can be swapped. Load changes a
                // splitter's direction only when the stored value is Horizontal or Vertical.
                if (SplitContainerSupport.CanBeSwapped(splitContainerControl))
                {
                    record.Orientation = splitContainerControl.Horizontal
                        ? RecordOrientationType.Horizontal
                        : RecordOrientationType.Vertical;
                }
                // A position of zero or less is not saved, so that splitter keeps its current
                // position on Load.
                if (record.Position > 0)
                {
                    records.Add(record);
                }
            }
            foreach (var child in control.Controls)
            {
                SaveControl((Control)child, controlPath, layoutRecords);
            }
        }

        public void Load(Control control)
        {
            lateLoadControls.Clear();
            Dictionary<string,int> recordTable = new Dictionary<string, int>();
            Dictionary<string, RecordOrientationType> recordOrientationTable = new Dictionary<string, RecordOrientationType>();
            foreach (var layoutRecord in records)
            {
                // A later record with the same path overwrites an earlier one.
                recordTable[layoutRecord.ControlName] = layoutRecord.Position;
                recordOrientationTable[layoutRecord.ControlName] = layoutRecord.Orientation;
            }
            LoadControl(new List<Control> {control}, string.Empty, recordTable, recordOrientationTable);
        }

        /// <summary>
        /// Handles every control on one level before descending to the children. Within each
        /// splitter, orientation is applied before position, so the position is written after any
        /// direction change.
        /// </summary>
        private void LoadControl(List<Control> controls, string prefix, Dictionary<string , int> recordTable, Dictionary<string, RecordOrientationType> recordOrientationTable)
        {
            foreach (Control control in controls)
            {
                string controlPath = prefix + "." + control.Name;
                SplitContainerControl splitContainerControl = control as SplitContainerControl;
                
                if (splitContainerControl != null)
                {
                    if (recordOrientationTable.ContainsKey(controlPath))
                    {
                        if (recordOrientationTable[controlPath] == RecordOrientationType.Horizontal)
                        {
                            splitContainerControl.Horizontal = true;
                        }
                        else if (recordOrientationTable[controlPath] == RecordOrientationType.Vertical)
                        {
                            splitContainerControl.Horizontal = false;
                        }
                    }
                    if (recordTable.ContainsKey(controlPath))
                    {
                        int position = recordTable[controlPath];
                        // A splitter with zero width or height is queued instead, and it gets its
                        // position on the first Resize that gives it both dimensions.
                        if (splitContainerControl.Height > 0 && splitContainerControl.Width > 0)
                        {
                            splitContainerControl.SplitterPosition = position;
                        }
                        else
                        {
                            lateLoadControls[splitContainerControl] = position;
                            splitContainerControl.Resize += SplitContainer_Resize;
                        }
                    }
                }
            }
            foreach (Control control in controls)
            {
                string controlPath = prefix + "." + control.Name;
                List<Control> childControls = new List<Control>();
                foreach (var child in control.Controls)
                {
                    childControls.Add((Control) child);
                }
                LoadControl(childControls, controlPath, recordTable, recordOrientationTable);
            }
        }

        private void SplitContainer_Resize(object sender, EventArgs e)
        {
            SplitContainerControl splitContainer = (SplitContainerControl) sender;
            // Resize events from splitters no longer in the table, for example after a newer Load
            // cleared it, are ignored.
            if (lateLoadControls.ContainsKey(splitContainer))
            {
                if (splitContainer.Width > 0 && splitContainer.Height > 0)
                {
                    splitContainer.SplitterPosition = lateLoadControls[splitContainer];
                    // Unsubscribes once the position is applied, so later resizes do not reset the
                    // splitter.
                    splitContainer.Resize -= SplitContainer_Resize;
                }
            }
        }
    }
}
