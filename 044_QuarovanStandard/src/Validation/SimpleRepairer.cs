using System;
using System.Collections.Generic;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// Provides repair actions, registered by id, for subjects of exactly type <typeparamref name="T"/>.
    /// - Register an action and its description with AddRepairAction
    /// - When calling Repair, it will run the repair delegate registered for the id
    /// - When calling GetRepairDescription it will run the description delegate registered for the id
    /// </summary>
    public class SimpleRepairer<T> : IRepairer
    {
        /// <summary>
        /// Repair and description delegates are stored per id and must be added together.
        /// </summary>
        public delegate void RepairDelegate(T subject, string property);
        public delegate string DescriptionDelegate(T subject, string property);

        private readonly Dictionary<string, DescriptionDelegate> descriptionDelegates = new Dictionary<string, DescriptionDelegate>();
        private readonly Dictionary<string, RepairDelegate> repairDelegates = new Dictionary<string, RepairDelegate>();

        public void AddRepairAction(string id, RepairDelegate repairDelegate, DescriptionDelegate descriptionDelegate)
        {
            // A duplicate id throws, and if it throws here no description is registered for that
            // id either.
            repairDelegates.Add(id, repairDelegate);
            descriptionDelegates.Add(id, descriptionDelegate);
        }

        public void Repair(object subject, string property, string id)
        {
            if (!repairDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }
            T instance = CheckCastSubjectType(subject);
            repairDelegates[id].Invoke(instance, property);
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            if (!descriptionDelegates.ContainsKey(id))
            {
                throw new ArgumentException("Unknown repair id: " + id);
            }
            T instance = CheckCastSubjectType(subject);
            return descriptionDelegates[id].Invoke(instance, property);
        }

        private static T CheckCastSubjectType(object subject)
        {
            // Requires the exact type, so instances of subclasses of T are rejected.
            if (subject.GetType() != typeof(T))
            {
                throw new ArgumentException(string.Format("subject is not of type {0}", typeof(T).FullName), "subject");
            }
            return (T)subject;
        }
    }
}
