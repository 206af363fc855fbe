/*
 * Keeps one PL-line per PLLineType, keyed by type, and the constructor gives every type a new line
 * named after it.
 */
using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The four PL-lines of a cross-section, by type.
    /// </summary>
    public class PLLines
    {
        public PLLines()
        {
            foreach (PLLineType type in System.Enum.GetValues(typeof(PLLineType)))
            {
                Lines[type] = new PLLine { Name = type.ToString() };
            }
        }

        public Dictionary<PLLineType, PLLine> Lines { get; } = new Dictionary<PLLineType, PLLine>();

        /// <summary>
        /// Five after construction, since Validation also gets a line.
        /// </summary>
        public int Count => Lines.Count;
    }
}
