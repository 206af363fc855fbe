using System;
using System.Globalization;
using System.Reflection;

namespace Quarovan.Standard.Scenarios
{
    /// <summary>
    /// Class that represents an item used for scenario runs
    /// </summary>
    [Attributes.XmlOldName("Quarovan.Standard.ScenarioItem")]
    public class ScenarioItem<T> : IComparable<ScenarioItem<T>>
    {
        /// <summary>
        /// Set by Apply only when Target is non-null and cleared by Unapply; while true, Value
        /// reads and writes go straight to the target property.
        /// </summary>
        private bool applied;
        /// <summary>
        /// Snapshot taken by SetOriginalValue and written back by Unapply, so it must be taken
        /// before Apply or the restored value is stale.
        /// </summary>
        private object originalValue;
        /// <summary>
        /// Resolved lazily from Property by SetOriginalValue or Synchronize; Apply and Unapply
        /// assume it is already set and fail on null otherwise.
        /// </summary>
        private PropertyInfo propertyInfo;
        private T value;

        /// <summary>
        /// Initializes a new instance of the ScenarioItem class
        /// </summary>
        public ScenarioItem()
        {
            Name = string.Empty;
            Target = null;
            Property = string.Empty;
            Value = default(T);
            Visible = true;
            Index = 0;
        }

        /// <summary>
        /// Initializes a new instance of the ScenarioItem class
        /// </summary>
        /// <param name="name">
        /// The value for Name
        /// </param>
        /// <param name="target">
        /// The value for Target
        /// </param>
        /// <param name="property">
        /// The value for Property
        /// </param>
        /// <param name="value">
        /// The value for Value
        /// </param>
        /// <param name="visible">
        /// The value for Visible
        /// </param>
        /// <param name="index">
        /// The value for the index of the item in the list
        /// </param>
        public ScenarioItem(string name, object target, string property, T value, bool visible, int index)
        {
            Name = name;
            Target = target;
            Property = property;
            Value = value;
            Visible = visible;
            Index = index;
        }

        /// <summary>
        /// Gets or sets the name of the ScenarioItem
        /// </summary>
        public string Name {get; set;}

        /// <summary>
        /// Gets or sets the object that the value must be changed for
        /// </summary>
        public object Target {get; set;}

        /// <summary>
        /// Gets or sets the property information. The PropertyInfo instance is found based on this property.
        /// </summary>
        public string Property {get; set;}

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <remarks>
        /// <para>If Target is not null and Apply has been called, getting and setting the value instantly modifies
        /// the object by changing the property indicated by the Property value. As a consequence, any change to
        /// the object is not reset when Unapply is called. This is because Unapply would always reset the objects
        /// property to the value it has when Apply is called. In some cases, the value of the property would not be
        /// equal to the one the object returns and thus the object may become corrupted.</para>
        /// </remarks>
        [Attributes.XmlOmit(null)]
        public T Value
        {
            get
            {
                // While applied, the target property is the source of truth, so a value changed on
                // the target is seen here even though the stored field is not updated.
                if (applied && Target != null)
                {
                    return (T) propertyInfo.GetValue(Target, null);
                }

                return value;
            }
            set
            {
                // The stored field is always updated first so that it still holds the latest value
                // once Unapply detaches the item from the target.
                this.value = value;
                if (applied && Target != null)
                {
                    SetValueToTarget();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ScenarioItem is to be shown in collections
        /// </summary>
        [Attributes.XmlOmit(true)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the index of the item
        /// </summary>
        [Attributes.XmlOmit(0)]
        public int Index { get; set; }

        /// <summary>
        /// Reads the value of the Target's Property and stores it with same object. This method must be called
        /// before either Apply or Unapply is called.
        /// </summary>
        public void SetOriginalValue()
        {
            if (Target != null)
            {
                if (propertyInfo == null)
                {
                    propertyInfo = Target.GetType().GetProperty(Property);
                }
                // GetProperty returns null when no public property has this name, which makes this
                // line throw; the cast also throws if the property type is not T.
                originalValue = (T) propertyInfo.GetValue(Target, null);
            }
        }

        /// <summary>
        /// Sets the Target's Property to the value this instance has
        /// </summary>
        public void Apply()
        {
            // Apply and Unapply must alternate; a second Apply would otherwise overwrite the
            // target with the item value again and lose nothing, but the pairing keeps the restore
            // in Unapply well defined.
            if (applied)
            {
                throw new InvalidOperationException("ScenarioItem is already applied to Target.");
            }
            // With a null Target the item stays unapplied, so a following Unapply throws.
            if (Target != null)
            {
                SetValueToTarget();
                applied = true;
            }
        }

        /// <summary>
        /// Sets the Target's Property to the value of the Target's Property at the time SetOriginalValue was called
        /// </summary>
        public void Unapply()
        {
            if (!applied)
            {
                throw new InvalidOperationException("ScenarioItem is not applied to Target.");
            }
            if (Target != null)
            {
                // Restores the snapshot, not the current Value, so any change made through Value
                // while applied is discarded on the target.
                propertyInfo.SetValue(Target, originalValue, null);
                applied = false;
            }
        }

        /// <summary>
        /// Reads the value of the Target's Property and sets the ScenarioItem's Value to that 
        /// value. This method is useful to make the items own Value also be updated whe the Target itself is updated.
        /// </summary>
        public void Synchronize()
        {
            if (Target != null)
            {
                if (propertyInfo == null)
                {
                    propertyInfo = Target.GetType().GetProperty(Property);
                }

                // Writes the field directly rather than through the setter, so an applied item
                // does not push the value back onto the target.
                value = (T)propertyInfo.GetValue(Target, null);
            }
        }

        /// <summary>
        /// Creates a copy of this ScenarioItem
        /// </summary>
        /// <returns>
        /// A ScenarioItem
        /// </returns>
        public ScenarioItem<T> Clone()
        {
            // Creating the instance from GetType keeps the runtime subclass, which must have a
            // public parameterless constructor.
            var sc = (ScenarioItem<T>) Activator.CreateInstance(GetType());
            sc.Target = Target;
            sc.Index = Index;
            sc.Name = Name;
            sc.Property = Property;
            // Assigned before any Apply on the copy, so only the stored field is set; the applied
            // state and the original-value snapshot are not carried over.
            sc.Value = Value;
            sc.Visible = Visible;
            return sc;
        }

        /// <summary>
        /// Returns a readable text from the ScenarioItem
        /// </summary>
        /// <returns>
        /// A string
        /// </returns>
        public override string ToString()
        {
            var result = Name;
            var valueAsIFormattable = Value as IFormattable;
            if (valueAsIFormattable != null)
            {
                // Enums are IFormattable but G3 is not valid for them, so they use their default
                // name text instead.
                if (valueAsIFormattable.GetType().IsEnum)
                {
                    result += "=" + Value;
                }
                else if (valueAsIFormattable is DateTime)
                {
                    result += "=" + valueAsIFormattable.ToString("G", CultureInfo.InvariantCulture);
                }
                else
                {
                    // G3 keeps three significant digits with the invariant culture, for example
                    // 1234.5 becomes "1.23E+03" and 0.12345 becomes "0.123".
                    result += "=" + valueAsIFormattable.ToString("G3", CultureInfo.InvariantCulture);
                }
            }
            return result;
        }

        // IComparable<ScenarioItem<T>>

        /// <summary>
        /// Compares the ScenarioItem's values when the value is IComparable; otherwise the names are compared.
        /// </summary>
        /// <param name="other">
        /// The item to compare with the current one
        /// </param>
        public int CompareTo(ScenarioItem<T> other)
        {
            // A null Value, or a T that is not IComparable, falls back to comparing names, so
            // items with a null value and items with a value do not compare on the same basis.
            var valueAsComparable = Value as IComparable;
            if (valueAsComparable != null)
            {
                return valueAsComparable.CompareTo(other.Value);
            }
            else
            {
                // Throws when Name is null.
                return Name.CompareTo(other.Name);
            }
        }

        private void SetValueToTarget()
        {
            propertyInfo.SetValue(Target, value, null);
        }
    }
}
