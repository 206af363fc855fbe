/*
 * Wraps an arbitrary source object and answers label, description, format, impact, unit, used and
 * provided queries by forwarding each to the matching interface of the source, if it has one.
 * Setting Source caches one typed reference per interface and publishes a refresh for the wrapper.
 * Afterwards, change and refresh events raised with the source as sender are published again as a
 * refresh of the wrapper, so anything bound to the wrapper updates with its source.
 */
using System;
using System.ComponentModel;

using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.ModelFramework;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    public class ColumnObject : ILabel, IDescription, IFormat, IImpact, IUnit, IUsed, IProvided
    {
        private object source = null;
        private IUsed usedObject = null;
        private IProvided providedObject = null;
        private ILabel labelObject = null;
        private IDescription descriptionObject = null;
        private IFormat formatObject = null;
        private IImpact impactObject = null;
        private IUnit unitObject = null;

        public ColumnObject()
        {
            // Both events go to the same handler, and the subscription is made once per instance,
            // at construction.
            DataEventPublisher.PermanentPublisher.AfterChange += ProjectPublisher_AfterChange;
            DataEventPublisher.PermanentPublisher.Refresh += ProjectPublisher_AfterChange;
        }

        [ReadOnly(true), ExpandableObject]
        public Object Source
        {
            get
            {
                return source;
            }
            set
            {
                // Assigning the same instance again does nothing, so no refresh is published.
                if (source != value)
                {
                    source = value;
                    // Each cast gives null when the source lacks that interface, and the matching
                    // query below then uses its fallback.
                    usedObject = source as IUsed;
                    providedObject = source as IProvided;
                    labelObject = source as ILabel;
                    descriptionObject = source as IDescription;
                    formatObject = source as IFormat;
                    impactObject = source as IImpact;
                    unitObject = source as IUnit;
                    DataEventPublisher.Refresh(this);
                }
            }
        }

        private void ProjectPublisher_AfterChange(object sender, PublishEventArgs e)
        {
            // This is a reference comparison: only events whose sender is the current source cause
            // a refresh.
            if (source != null && sender == source)
            {
                DataEventPublisher.Refresh(this);
            }
        }

        public string GetLabel(string property)
        {
            // Null when there is no source or the source has no ILabel; the next four queries
            // behave the same way.
            return labelObject?.GetLabel(property);
        }

        public string GetDescription(string property)
        {
            return descriptionObject?.GetDescription(property);
        }

        public string GetFormat(string property)
        {
            return formatObject?.GetFormat(property);
        }

        public Impact? GetImpact(string property)
        {
            return impactObject?.GetImpact(property);
        }

        public UnitType? GetUnit(string property)
        {
            return unitObject?.GetUnit(property);
        }

        public bool IsUsed(string property)
        {
            // Defaults to true when the source does not implement IUsed, so properties of a plain
            // object count as used.
            return usedObject?.IsUsed(property) ?? true;
        }

        public bool IsProvided(string property)
        {
            // As with IsUsed, a missing IProvided counts as provided.
            return providedObject?.IsProvided(property) ?? true;
        }
    }
}
