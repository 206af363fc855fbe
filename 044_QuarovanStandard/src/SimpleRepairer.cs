/*
 * Keeps named repair actions for one subject type, each paired with a delegate that describes it,
 * and runs them by id against a subject after checking its type.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{
    public class SimpleRepairer<T> : IRepairer
    {
        public delegate void RepairDelegate(T subject, string property);

        public delegate string DescriptionDelegate(T subject, string property);

        private readonly Dictionary<string, DescriptionDelegate> descriptionDelegates = new Dictionary<string, DescriptionDelegate>();
        private readonly Dictionary<string, RepairDelegate> repairDelegates = new Dictionary<string, RepairDelegate>();

        /// <summary>
        /// Dictionary.Add throws on a repeated id; the repair dictionary is tried first, so a
        /// duplicate id leaves both unchanged.
        /// </summary>
        public void AddRepairAction(string id, RepairDelegate repairDelegate, DescriptionDelegate descriptionDelegate)
        {
            repairDelegates.Add(id, repairDelegate);
            descriptionDelegates.Add(id, descriptionDelegate);
        }

        public void Repair(object subject, string property, string id)
        {
            // The id is checked before the subject, so an unknown id is reported even when the
            // subject is also wrong.
            if (!repairDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }
            T tValue = CheckCastSubjectType(subject);
            repairDelegates[id]((tValue), property);
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            if (!descriptionDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }
            T tValue = CheckCastSubjectType(subject);
            return descriptionDelegates[id](tValue, property);
        }

        /// <summary>
        /// Requires the exact runtime type T, so an instance of a subclass of T is rejected with
        /// ArgumentException.
        /// </summary>
        private static T CheckCastSubjectType(object subject)
        {
            if (subject.GetType() != typeof(T))
            {
                throw new ArgumentException(string.Format("subject is not of type {0}", typeof(T).FullName), "subject");
            }
            return (T)subject;
        }
    }
}
