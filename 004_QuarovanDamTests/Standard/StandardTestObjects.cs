/*
 * Test data types shared by the Standard tests. ObservedItem announces each Value assignment
 * through DataEventPublisher. ItemKind and Container form a small object graph with a former enum
 * name, an omitted NaN value and a shared item reference, read and written by the XML tests.
 */
using System.Collections.Generic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Tests.Standard
{
    /// <summary>
    /// Data object that announces its changes as the program's data classes do.
    /// </summary>
    public class ObservedItem
    {
        private double value;

        public string Name { get; set; }

        public double Value
        {
            get { return value; }
            set
            {
                // BeforeChange comes before the assignment, so listeners and the undo manager can
                // still read the old value.
                DataEventPublisher.BeforeChange(this, "Value");
                this.value = value;
                DataEventPublisher.AfterChange(this, "Value");
            }
        }
    }

    public enum ItemKind
    {
        First,
        /// <summary>
        /// XML written with the former name "Old" reads back as Second.
        /// </summary>
        [XmlOldName("Old")]
        Second
    }

    public class Container
    {
        public string Name { get; set; }

        public ItemKind Kind { get; set; }

        /// <summary>
        /// The default NaN equals the XmlOmit value, so a new Container writes no Level.
        /// </summary>
        [XmlOmit(double.NaN)]
        public double Level { get; set; } = double.NaN;

        public ObservedItem Selected { get; set; }

        public List<ObservedItem> Items { get; } = new List<ObservedItem>();
    }
}
