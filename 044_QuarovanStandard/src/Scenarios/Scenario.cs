/*
 * Holds an ordered set of scenario items, each pairing a target, a property name and a value of
 * type T, and applies or reverts them together. Apply, Unapply and Synchronize forward to every
 * item in list order, while Values and ToString only read the items. Clone builds a new object of
 * the same runtime type and fills it with cloned items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Scenarios
{
    [XmlOldName("Quarovan.Standard.Scenario")]
    public class Scenario<T>: ICloneable<Scenario<T>>
    {
        /// <summary>
        /// Values reuses this list and refills it on each read, so a reference returned earlier
        /// changes when Values is read again.
        /// </summary>
        private readonly List<T> values = new List<T>();

        public List<ScenarioItem<T>> ScenarioItems { get; } = new List<ScenarioItem<T>>();

        [XmlIgnore]
        public virtual List<T> Values
        {
            get
            {
                values.Clear();
                foreach (ScenarioItem<T> scenarioItem in ScenarioItems)
                {
                    values.Add(scenarioItem.Value);
                }

                return values;
            }
        }

        public void AddScenarioItem(object target, string property, T value, string name, bool visible, int index = 0)
        {
            ScenarioItems.Add(new ScenarioItem<T>(name, target, property, value, visible, index));
        }

        public void AddScenarioItem(object target, string property, T value, string name, int index = 0)
        {
            // Items added through this overload always appear in ToString.
            AddScenarioItem(target, property, value, name, true, index);
        }

        public virtual void Apply()
        {
            // Every item records its original value before any item applies. This way no recorded
            // original is taken after another item has already changed the data.
            foreach (ScenarioItem<T> item in ScenarioItems)
            {
                item.SetOriginalValue();
            }
            
            foreach (ScenarioItem<T> item in ScenarioItems)
            {
                item.Apply();
            }
        }

        public virtual void Unapply()
        {
            foreach (ScenarioItem<T> item in ScenarioItems)
            {
                item.Unapply();
            }
        }

        /// <summary>
        /// Get the current values from the data to update the scenario item values
        /// </summary>
        public virtual void Synchronize()
        {
            foreach (ScenarioItem<T> item in ScenarioItems)
            {
                item.Synchronize();
            }
        }

        public override string ToString()
        {
            // Only visible items are listed, and with none the result is an empty string.
            return string.Join(", ", ScenarioItems.
                Where(si => si.Visible).Select(si=>si.ToString()));
        }
      
        public virtual Scenario<T> Clone()
        {
            // Creating the runtime type keeps derived scenarios such as NumericScenario as their
            // own type, but that type needs a public parameterless constructor.
            Scenario<T> clone = (Scenario<T>)System.Activator.CreateInstance(GetType());
            foreach (var item in ScenarioItems)
            {
                clone.ScenarioItems.Add(item.Clone());
            }

            return clone;
        }
    }
}
