/*
 * Describes one validation finding: severity, message, subject, affected property names, ids and a
 * settable repairer. The component-model attributes show only the read-only Text and the Select
 * and Repair actions, ordered 1, 2 and 3 by their second PropertyOrder argument; the rest stay
 * hidden.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.IO;

namespace Quarovan.Standard.Validation
{
    public interface IValidationResult
    {
        [Browsable(false)]
        ValidationResultType MessageType { get; }

        [Browsable(false)]
        List<string> InvalidProperties { get; }

        [Label("Message")]
        [PropertyOrder(1, 1)]
        [ReadOnly(true)]
        string Text { get; set; }

        [Label("Subject")]
        [ReadOnly(true)]
        [Browsable(false)]
        object Subject { get; set; }

        [Browsable(false)]
        List<string> ID { get; }

        [Browsable(false)]
        IRepairer Repairer { get; set; }

        /// <summary>
        /// Select carries the label Subject, as the hidden Subject property does.
        /// </summary>
        [Label("Subject")]
        [Browsable(true)]
        [PropertyOrder(1, 2)]
        void Select();

        [Label("Repair")]
        [Browsable(true)]
        [PropertyOrder(1, 3)]
        void Repair();

        void ClearValidationResult();
    }
}
