/*
 * An import entry that pairs an enum ID with a file on disk and an optional format string. It
 * exposes them through descriptive metadata and sort order. The ID is written to XML as its member
 * name through XmlID; reading it back needs the enum type passed to the Type constructor. Setting
 * File raises change events around the assignment, and CompareTo orders items by ID, then by file
 * path.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.IO
{
    [XmlNoKey]
    public class ImportItem : IDescriptive, IComparable<ImportItem>
    {
        /// <summary>
        /// Only the Type constructor sets this; the XmlID setter depends on it to parse text back
        /// into an enum value.
        /// </summary>
        private readonly Type idType;
        private System.IO.FileSystemInfo file;

        public ImportItem()
        {
        }

        public ImportItem(Type idType)
        {
            this.idType = idType;
        }

        public ImportItem(Enum id)
        {
            ID = id;
        }

        public ImportItem(Enum id, string format)
        {
            ID = id;
            Format = format;
        }

        /// <summary>
        /// ID is excluded from XML and is carried instead by XmlID under the element name "ID".
        /// </summary>
        [PropertyOrder(1, 1)]
        [ReadOnly(true)]
        [XmlIgnore]
        [Label("Name")]
        public object ID { get; set; }

        [System.Xml.Serialization.XmlElement("ID")]
        [Label("Name")]
        [Browsable(false)]
        [PropertyOrder(1, 1)]
        [ReadOnly(true)]
        public string XmlID
        {
            get
            {
                return ID.ToString();
            }
            set
            {
                // Text that is not a defined member name of idType is ignored and leaves ID
                // unchanged.
                if (Enum.IsDefined(idType, value))
                {
                    ID = Enum.Parse(idType, value);
                }
            }
        }

        [Clearable]
        [PropertyOrder(1, 3)]
        public virtual System.IO.FileSystemInfo File
        {
            get
            {
                return file;
            }

            set
            {
                // Listeners are told before and after the assignment, even when the new value
                // equals the old one.
                DataEventPublisher.BeforeChange(this, "File");
                file = value;
                DataEventPublisher.AfterChange(this, "File");
            }
        }

        [Label("Category")]
        [XmlIgnore]
        [Group]
        public object Category { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public string Format { get; set; }

        public virtual string GetName(string property)
        {
            // The translation key is the runtime type of ID plus its member name; the property
            // argument is not used.
            return LocalizationManager.GetTranslatedText(ID.GetType(), ID.ToString());
        }

        public string GetDescription(string property)
        {
            return null;
        }

        public string GetCategory(string property)
        {
            return null;
        }

        public string GetFormat(string property)
        {
            return Format;
        }

        public Impact? GetImpact(string property)
        {
            return Impact.None;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        public int CompareTo(ImportItem other)
        {
            // An item with a null ID sorts before any other item, whatever the other item holds.
            if (ID == null)
            {
                return -1;
            }
            var i = 0;
            var comparable = ID as IComparable;
            if (comparable != null)
            {
                i = comparable.CompareTo(other.ID);
            }
            if (i == 0)
            {
                // The ordinal comparison of names breaks ties, or decides the order when ID is not
                // IComparable.
                i = string.Compare(ID.ToString(), other.ID.ToString(), System.StringComparison.Ordinal);
            }
            if (i == 0)
            {
                // On an equal ID the full file path decides; an item with a file comes before one
                // without, and two items without files compare equal.
                if (File != null &&
                    other.File != null)
                {
                    i = string.Compare(File.FullName, other.File.FullName, System.StringComparison.Ordinal);
                }
                else if (File != null &&
                         other.File == null)
                {
                    i = -1;
                }
                else if (File == null &&
                         other.File != null)
                {
                    i = 1;
                }
            }
            return i;
        }
    }
}
