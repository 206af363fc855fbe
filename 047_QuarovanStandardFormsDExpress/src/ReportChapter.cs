/*
 * Keeps a tree of report chapters, each with a visibility flag that can be true, false or
 * undecided. AddChapter is set as the child list's add callback and sets the added chapter's
 * ParentChapter. Changing Visible sends before and after change events. It also makes the parent
 * recompute its flag from its children, and pushes a definite value down to every subchapter, so a
 * change spreads both up and down the tree.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ReportChapter 
    {
        private ReportItem reportItem;
        private readonly DelegatedList<ReportChapter> subChapters = new DelegatedList<ReportChapter>();
        /// <summary>
        /// True, false, or null when the subchapters disagree; a new chapter starts visible.
        /// </summary>
        private bool? visible = true;

        [Child(true)]
        [Browsable(false)]
        public IList<ReportChapter> SubChapters
        {
            get { return subChapters; }
        }

        [Browsable(false)]
        public ReportItem ReportItem
        {
            get { return reportItem; }
            set
            {
                reportItem = value;
                // Links the item back to this chapter so each refers to the other.
                reportItem.Chapter = this;
            }
        }

        [Browsable(false)]
        public ReportChapter ParentChapter { get; private set; }


        public ReportChapter()
        {
            subChapters.AddMethod = AddChapter;
        }


        private void AddChapter(ReportChapter chapter)
        {
            chapter.ParentChapter = this;
        }

        public string Name { get; set; }

        public bool? Visible
        {
            get { return visible; }
            set
            {
                // An unchanged value does nothing, which ends the back-and-forth between parent
                // and children once they agree.
                if (visible!=value)
                {
                    DataEventPublisher.BeforeChange(this, "Visible");
                    this.visible = value;
                    if (ParentChapter != null)
                    {
                        ParentChapter.UpdateVisible();
                    }
                    // Null is not pushed down, so children keep their own mixed states; true or
                    // false overwrites every subchapter.
                    if (visible.HasValue)
                    {
                        bool state = visible.Value;
                        foreach (ReportChapter subChapter in SubChapters)
                        {
                            subChapter.Visible = state;
                        }    
                    }
                    DataEventPublisher.AfterChange(this, "Visible");

                }
            }
        }

        //Update the visible state according to its children
        private void UpdateVisible()
        {
            // A chapter with no subchapters keeps whatever value it already has.
            if (subChapters.Count > 0)
            {
                bool containTrue = false;
                bool containFalse = false;
                foreach (ReportChapter subChapter in SubChapters)
                {
                    if (subChapter.Visible != null && subChapter.Visible.Value)
                    {
                        containTrue = true;
                    }
                    else if (subChapter.Visible != null && !subChapter.Visible.Value)
                    {
                        containFalse = true;
                    }
                    else //subChapter.Visible==null
                    {
                        // One undecided child makes the parent undecided whatever the others are,
                        // so the scan stops early.
                        containTrue = true;
                        containFalse = true;
                        break;

                    }
                }
                // Example: children true and false give null; true and true give true; false and
                // false give false. Assigning through Visible lets the result climb to the next
                // parent.
                if (containTrue & containFalse)
                {
                    Visible = null;
                }
                else if (containTrue)
                {
                    Visible = true;
                }
                else
                {
                    Visible = false;
                }
            }
        }
    }
}
