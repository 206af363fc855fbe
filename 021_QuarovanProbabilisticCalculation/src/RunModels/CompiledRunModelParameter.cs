/*
 * Holds a parameter name that publishes each change, which makes CompiledRunModel recompile, and
 * prints as that name when CSModel writes it into generated code.
 */
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    public class CompiledRunModelParameter
    {
        private string name = string.Empty;

        public string Name
        {
            get { return name; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
