/*
 * Maps each repair id to two delegates, one that repairs a property on a subject of type T and one
 * that describes that repair. Both lookups check that the id is registered and that the subject's
 * type is exactly T.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{
    internal class SimpleRepairer<T> : IRepairer
    {
        public delegate void RepairDelegate(T subject, string property);

        public delegate string DescriptionDelegate(T subject, string property);

        private readonly Dictionary<string, DescriptionDelegate> descriptionDelegates = new Dictionary<string, DescriptionDelegate>();
        private readonly Dictionary<string, RepairDelegate> repairDelegates = new Dictionary<string, RepairDelegate>();

        public void AddRepairAction(string id, RepairDelegate repairDelegate, DescriptionDelegate descriptionDelegate)
        {
            // A duplicate id throws from the first Add, so both maps stay in step.
            repairDelegates.Add(id, repairDelegate);
            descriptionDelegates.Add(id, descriptionDelegate);
        }

        public void Repair(object subject, string property, string id)
        {
            if (!repairDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }

            var genericSubject = CheckCastSubjectType(subject);

            repairDelegates[id](genericSubject, property);
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            if (!descriptionDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }

            var genericSubject = CheckCastSubjectType(subject);

            return descriptionDelegates[id](genericSubject, property);
        }

        private static T CheckCastSubjectType(object subject)
        {
            // The type must match exactly, so an instance of a subclass of T is rejected.
            if (subject.GetType() != typeof(T))
            {
                throw new ArgumentException(string.Format("subject is not of type {0}", typeof(T).FullName), "subject");
            }

            return (T)subject;
        }
    }
}
