/*
 * Holds project identification data: three titles, a date, author, project and annex IDs, and
 * field notes. Each setter wraps a real change in a DataEventPublisher BeforeChange/AfterChange
 * pair. The title setters also call Changed on every assignment, even when the value is the same.
 * When IsUseCurrentDate is on, reading DateTime gives today and stores it, and IsEnabled reports
 * the DateTime property as not editable.
 */
namespace Quarovan.Standard.Project
{
    using System;
    using Attributes;
    using EventPublisher;
    using IO.Xml;

    [XmlObjectType("ProjectIdentification")]
    public class Project : IVisibleEnabled
    {
        private bool isUseCurrentDate;
        private string annexID = "";
        /// <summary>
        /// DateTime.Today carries no time of day, so the time part is midnight.
        /// </summary>
        private DateTime dateTime = DateTime.Today;
        private string drawnBy = "";
        private string fieldNotes = "";
        private string projectID = "";
        /// <summary>
        /// A new project starts with this first title and the others empty.
        /// </summary>
        private string title1 = "New project";
        private string title2 = "";
        private string title3 = "";

        public Project()
        {
            dateTime = default(DateTime);
            dateTime = DateTime.Today;
        }

        [XmlCategory("Identification")]
        public string Title1
        {
            get => title1;
            set
            {
                // String != compares values, so assigning the same text publishes no Before/After
                // pair.
                if (value != title1)
                {
                    DataEventPublisher.BeforeChange(this, "Title1");
                    title1 = value;
                    DataEventPublisher.AfterChange(this, "Title1");
                }
                // Runs on every assignment, whether or not the value changed.
                DataEventPublisher.Changed(this);
            }
        }

        [XmlCategory("Identification")]
        public string Title2
        {
            get => title2;
            set
            {
                if (value != title2)
                {
                    DataEventPublisher.BeforeChange(this, "Title2");
                    title2 = value;
                    DataEventPublisher.AfterChange(this, "Title2");
                }
                DataEventPublisher.Changed(this);
            }
        }

        [XmlCategory("Identification")]
        public string Title3
        {
            get => title3;
            set
            {
                if (value != title3)
                {
                    DataEventPublisher.BeforeChange(this, "Title3");
                    title3 = value;
                    DataEventPublisher.AfterChange(this, "Title3");
                }
                DataEventPublisher.Changed(this);
            }
        }

        /// <summary>
        /// Displays two spaces between day, full month name and year.
        /// </summary>
        [XmlCategory("Identification")]
        [Format("dd  MMMM  yyyy")]
        public DateTime DateTime
        {
            get
            {
                if (IsUseCurrentDate)
                {
                    // The field is overwritten without change events, so after IsUseCurrentDate is
                    // turned off the date last read stays.
                    dateTime = DateTime.Today;
                    return dateTime;
                }
                return dateTime;
            }
            set
            {
                // While IsUseCurrentDate is on, a value set here is stored but the getter returns
                // today instead.
                if (value != dateTime)
                {
                    DataEventPublisher.BeforeChange(this, "DateTime");
                    dateTime = value;
                    DataEventPublisher.AfterChange(this, "DateTime");
                }
            }
        }

        [XmlCategory("Identification")]
        public bool IsUseCurrentDate
        {
            get => isUseCurrentDate;
            set
            {
                if (value != isUseCurrentDate)
                {
                    DataEventPublisher.BeforeChange(this, "IsUseCurrentDate");
                    isUseCurrentDate = value;
                    DataEventPublisher.AfterChange(this, "IsUseCurrentDate");
                }
            }
        }

        [XmlCategory("Identification")]
        public string DrawnBy
        {
            get => drawnBy;
            set
            {
                if (value != drawnBy)
                {
                    DataEventPublisher.BeforeChange(this, "DrawnBy");
                    drawnBy = value;
                    DataEventPublisher.AfterChange(this, "DrawnBy");
                }
            }
        }

        [XmlCategory("Identification")]
        public string ProjectID
        {
            get => projectID;
            set
            {
                if (value != projectID)
                {
                    DataEventPublisher.BeforeChange(this, "ProjectID");
                    projectID = value;
                    DataEventPublisher.AfterChange(this, "ProjectID");
                }
            }
        }

        [XmlCategory("Identification")]
        public string AnnexID
        {
            get => annexID;
            set
            {
                if (value != annexID)
                {
                    DataEventPublisher.BeforeChange(this, "AnnexID");
                    annexID = value;
                    DataEventPublisher.AfterChange(this, "AnnexID");
                }
            }
        }

        [XmlCategory("Identification")]
        public string FieldNotes
        {
            get => fieldNotes;
            set
            {
                if (fieldNotes != value)
                {
                    DataEventPublisher.BeforeChange(this, "FieldNotes");
                    fieldNotes = value;
                    DataEventPublisher.AfterChange(this, "FieldNotes");
                }
            }
        }

        /// <summary>
        /// Every property is visible; subclasses can override this.
        /// </summary>
        public virtual bool IsVisible(string property)
        {
            return true;
        }

        public virtual bool IsEnabled(string property)
        {
            // "DateTime" gives false while IsUseCurrentDate is true; every other name, and
            // DateTime otherwise, gives true.
            return property != "DateTime" || !IsUseCurrentDate;
        }
    }
}
