/*
 * Holds a control's name, position and orientation as a plain settable record and, through
 * IPersistent, reports every property name as persistent except Orientation while it is still
 * Unknown.
 */
using Quarovan.Standard;

namespace Quarovan.Standard.Forms.DExpress
{
    public class LayoutRecord: IPersistent
    {
        private string controlName = string.Empty;
        private int position = 0;
        private RecordOrientationType orientation = RecordOrientationType.Unknown;

        public LayoutRecord()
            : base()
        {
        }
        public string ControlName
        {
            get { return controlName; }
            set { controlName = value; }
        }
        public int Position
        {
            get { return position; }
            set { position = value; }
        }
        public RecordOrientationType Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        #region IPersistent
        public bool IsPersistent(string property)
        {
            switch (property)
            {
                case "Orientation":
                    // Orientation starts as Unknown, so it counts as persistent only after a
                    // caller assigns another value.
                    return (orientation != RecordOrientationType.Unknown);
                default:
                    return true;
            }
        }
        public bool IsPersistent(string collectionProperty, object collectionItem)
        {
            // Any item of any collection property counts as persistent.
            return true;
        }
        #endregion
    }
}
