using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Attribute;
using Quarovan.Standard.State;

namespace Quarovan.Standard
{
    /// <summary>
    /// The <see cref="UndoRedoManager"/> holds stacks to undo and redo data states.
    /// The UndoRedoManager registers itself to the events published via the <see cref="DataEventPublisher"/>.
    /// </summary>
    [PublisherPriority]
    class UndoRedoManager : IDisposable
    {
        /// <summary>
        /// Signature shared by SaveUndoState and SaveRedoState, so UndoRedo can pick which stack
        /// receives the current state before it is overwritten.
        /// </summary>
        private delegate void UndoRedoOperation(object subject, int clusterID, params string[] properties);

        /// <summary>
        /// Created eagerly so it subscribes to DataEventPublisher at type load; Dispose sets it to
        /// null and Instance then builds a fresh, re-subscribed one.
        /// </summary>
        private static UndoRedoManager undoRedoManager = new UndoRedoManager();
        private static bool useManager = true;

        /// <summary>
        /// Per cluster, the subjects already saved in it, so a subject's state is captured once per
        /// action rather than on every change.
        /// </summary>
        private readonly Dictionary<int, HashSet<object>> clusterData = new Dictionary<int, HashSet<object>>();
        /// <summary>
        /// Cluster 0 means no action has begun yet; SaveState records nothing while it is 0.
        /// </summary>
        private int clusterID;
        /// <summary>
        /// Nesting depth of BeginAction calls; only the outermost BeginAction opens a new cluster.
        /// </summary>
        private int clusterLevel;
        /// <summary>
        /// True while an undo or redo is applied, so the changes it causes are not recorded as new
        /// history.
        /// </summary>
        private bool ignoreSave;
        private readonly Stack<StateData> redoStates = new Stack<StateData>();
        private readonly Stack<StateData> undoStates = new Stack<StateData>();

        public event UndoRedoEventHandler OnUndoRedo;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoManager"/> class.
        /// </summary>
        public UndoRedoManager()
        {
            DataEventPublisher.OnBeforeChange += PublisherBeforeChanged;
        }

        /// <summary>
        /// Gets the singleton instance of the UndoRedoManager
        /// </summary>
        public static UndoRedoManager Instance
        {
            get
            {
                if (undoRedoManager == null)
                {
                    undoRedoManager = new UndoRedoManager();
                }
                return undoRedoManager;
            }
        }

        /// <summary>
        /// Gets a value indicating whether we are currently performing an undo or redo operation
        /// </summary>
        public bool IsUndoingRedoing
        {
            get
            {
                return ignoreSave;
            }
        }

        /// <summary>
        /// Determines if the UndoRedoManager is switched on in the program 
        /// </summary>
        public static bool UseManager
        {
            get
            {
                return useManager;
            }
            set
            {
                useManager = value;
            }
        }

        /// <summary>
        /// Returns a string representation of an object 
        /// </summary>
        public static string ObjectToString(object aObject)
        {
            return aObject.ToString();
        }

        /// <summary>
        /// Saves the undo state
        /// </summary>
        public void SaveUndoState(object subject, int aClusterID, params string[] properties)
        {
            // When the manager is off, nothing is recorded and OnUndoRedo is not raised.
            if (!UseManager) return;
            object state = StateSupport.GetState(subject, properties);
            undoStates.Push(new StateData(subject, state, aClusterID, properties));

            if (OnUndoRedo != null)
                OnUndoRedo.Invoke(undoStates.Count, redoStates.Count, false);
        }

        /// <summary>
        /// Save the redo state
        /// </summary>
        public void SaveRedoState(object subject, int aClusterID, params string[] properties)
        {
            if (!UseManager) return;
            object state = StateSupport.GetState(subject, properties);
            redoStates.Push(new StateData(subject, state, aClusterID, properties));

            if (OnUndoRedo != null)
                OnUndoRedo.Invoke(undoStates.Count, redoStates.Count, false);
        }

        /// <summary>
        /// Does an undo operation if there's a StateData in the undo stack, placing the current state on the redo stack 
        /// </summary>
        public void Undo()
        {
            if (!UseManager) return;
            UndoRedo(true);
        }

        /// <summary>
        /// Does a redo operation if there's a StateData in the redo stack, placing the current state on the undo stack
        /// </summary>
        public void Redo()
        {
            if (!UseManager) return;
            UndoRedo(false);
        }

        /// <summary>
        /// Returns whether or not undo is an option
        /// </summary>
        public bool CanUndo()
        {
            return undoStates.Count > 0;
        }

        /// <summary>
        /// Returns whether or not redo is an option
        /// </summary>
        public bool CanRedo()
        {
            return redoStates.Count > 0;
        }
        /// <summary>
        /// Clears the undo and redo manager
        /// </summary>
        public void Clear()
        {
            clusterID = 0;
            clusterLevel = 0;
            undoStates.Clear();
            redoStates.Clear();
            clusterData.Clear();
        }

        /// <summary>
        /// Force begins an action
        /// </summary>
        public void BeginAction(bool forceBeginAction)
        {
            if (!UseManager) return;
            if (forceBeginAction)
            {
                ForceBeginAction();
                return;
            }
            BeginAction();
        }

        /// <summary>
        /// Begins an action
        /// </summary>
        public void BeginAction()
        {
            if (!UseManager) return;
            if (clusterLevel == 0)
            {
                // The new ID follows the newest undo entry, not the previous clusterID. After
                // undoing cluster 5 down to top entry 3, the next action reuses 4 and its
                // clusterData entry is replaced.
                int lastClusterID = undoStates.Count == 0 ? 0 : undoStates.Peek().ClusterID;
                clusterID = lastClusterID + 1;
                clusterData[clusterID] = new HashSet<object>();
            }

            clusterLevel++;
        }

        /// <summary>
        /// Ends an action
        /// </summary>
        public void EndAction()
        {
            if (!UseManager) return;
            EndAction(true);
        }

        /// <summary>
        /// Ends an action, passing the specified value for whether an <see cref="DataEvent.ActionComplete"/>
        /// event should be sent
        /// </summary>
        public void EndAction(bool sendActionCompleteEvent)
        {
            if (!UseManager) return;
            // if there is no action to end we end this method
            if (clusterLevel == 0)
            {
                return;
            }
            // last one in the cluster
            if (clusterLevel == 1)
            {
                // The condition is repeated, so in effect only sendActionCompleteEvent is tested.
                // The event fires only while closing the outermost level, before the level drops
                // to 0.
                if (sendActionCompleteEvent && sendActionCompleteEvent)
                {
                    DataEventPublisher.ActionCompleted();
                }
            }

            // clusterID is kept after the level reaches 0, so later changes outside any action
            // still join the last cluster.
            clusterLevel--;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the UndoRedoManager
        /// </summary>
        public void Dispose()
        {
            DataEventPublisher.OnBeforeChange -= PublisherBeforeChanged;
            // Clearing the static field lets Instance create a new manager on next access.
            undoRedoManager = null;
        }

        private void PublisherBeforeChanged(object sender, System.EventArgs e)
        {
            SaveState(sender, ((PublishEventArgs)e).Properties);
        }

        private void SaveState(object subject, params string[] properties)
        {
            // A skipped save leaves the redo stack intact, so a repeat change to an already
            // captured subject does not discard redo history.
            if (!ShouldSave(subject, properties)) return;
            // redo stack should clear because last undo state is new starting point
            redoStates.Clear();
            object state = StateSupport.GetState(subject, properties);
            undoStates.Push(new StateData(subject, state, clusterID, properties));
            // BeginAction normally creates the entry for clusterID; after an undo removes it, the
            // entry is created again here.
            HashSet<object> clusterSubjects;
            if (!clusterData.TryGetValue(clusterID, out clusterSubjects))
            {
                clusterSubjects = new HashSet<object>();
                clusterData[clusterID] = clusterSubjects;
            }
            clusterSubjects.Add(subject);

            if (OnUndoRedo != null)
                OnUndoRedo.Invoke(undoStates.Count, redoStates.Count, false);
        }

        private bool ShouldSave(object subject, string[] properties)
        {
            // The second and later changes to the same subject and properties in one action are
            // skipped, so undo restores the state from before the first change.
            return !ignoreSave && clusterID != 0 && !IsSubjectInCurrentCluster(subject, properties);
        }

        private bool IsSubjectInCurrentCluster(object subject, string[] properties)
        {
            // Cheap set check first; the scan of the undo stack below runs only for subjects
            // already seen in this cluster.
            HashSet<object> clusterSubjects;
            if (!clusterData.TryGetValue(clusterID, out clusterSubjects) || !clusterSubjects.Contains(subject))
            {
                return false;
            }

            List<StateData> subjectStates = undoStates.Where(s => s.Subject == subject && s.ClusterID == clusterID).ToList();
            if (!(subjectStates.Any()))
            {
                return false;
            }

            // A null or empty property list means the whole subject state.
            bool allPropertiesCurrentlyCovered = (null == properties || !properties.Any());
            var coveredProperties = new List<string>();

            foreach (StateData state in subjectStates)
            {
                bool allPropertiesInState = (null == state.Properties || !state.Properties.Any());
                // A whole-subject request is covered only by a whole-subject snapshot, and a named
                // request only by named snapshots. A mix of the two is never treated as covered.
                if (allPropertiesInState && allPropertiesCurrentlyCovered)
                {
                    return true;
                }

                if (!allPropertiesInState && !allPropertiesCurrentlyCovered)
                {
                    foreach (string passedProperty in properties)
                    {
                        coveredProperties.AddRange(state.Properties.Where(p => p == passedProperty));
                    }
                }
            }

            if (null == properties || !properties.Any())
            {
                return false;
            }

            int totalNumberOfCoveredProperties = coveredProperties.Distinct().Count();
            // Covered only when every requested name appears in some earlier snapshot of this
            // cluster. For example, a request for A and B is covered by snapshots holding A and B.
            // A request for A, A counts as 1 of 2 and is saved again.
            return totalNumberOfCoveredProperties == properties.Length;
        }

        private void UndoRedo(bool undo)
        {
            Stack<StateData> states = undo ? undoStates : redoStates;
            // Undo moves the current state onto the redo stack and redo onto the undo stack, so
            // each step stays reversible.
            UndoRedoOperation operation = undo ? (UndoRedoOperation)SaveRedoState : SaveUndoState;
            // With an empty stack, no event is raised and ActionCompleted is not sent.
            if (0 == states.Count)
            {
                return;
            }

            try
            {
                // Set before publishing is suspended, so the SetState calls below are not recorded
                // as new history through PublisherBeforeChanged.
                ignoreSave = true;
                DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
                {
                    PerformUndoRedo(states, operation);
                    if (OnUndoRedo != null)
                        OnUndoRedo.Invoke(undoStates.Count, redoStates.Count, true);
                });
            }
            finally
            {
                // Runs even when restoring a state throws, so listeners still receive
                // ActionCompleted and recording is turned back on.
                DataEventPublisher.ActionCompleted();
                ignoreSave = false;
            }
        }

        private List<StateData> PerformUndoRedo(Stack<StateData> states, UndoRedoOperation operation)
        {
            int clusterID = states.Peek().ClusterID;
            List<StateData> changedStates = new List<StateData>();
            // Pops every entry of the top cluster so a whole user action is reversed at once.
            // Entries come out newest first, so the oldest snapshot of a subject is applied last
            // and wins.
            while (states.Count > 0 && states.Peek().ClusterID == clusterID)
            {
                StateData state = states.Pop();
                // The current state must be captured on the opposite stack before SetState
                // overwrites it.
                operation(state.Subject, state.ClusterID, state.Properties);
                StateSupport.SetState(state.Subject, state.State, state.Properties);
                AddDistinctSubjectPropertiesToList(changedStates, state);
            }

            if (clusterData.ContainsKey(clusterID))
            {
                // Removed so a reused cluster ID starts with no subjects in its tracking set.
                clusterData.Remove(clusterID);
            }
            return changedStates;
        }

        /// <summary>
        /// Merges entries per subject. A whole-subject entry ends the search; named entries take
        /// the union of their property names. A whole-subject and a named entry for the same
        /// subject are both kept.
        /// </summary>
        private static void AddDistinctSubjectPropertiesToList(IList<StateData> list, StateData state)
        {
            bool allPropertiesInState = (null == state.Properties || !state.Properties.Any());
            for (int i = 0; i < list.Count; i++)
            {
                StateData listState = list[i];
                if (listState.Subject == state.Subject)
                {
                    bool allPropertiesInListState = (null == listState.Properties || !listState.Properties.Any());
                    if (allPropertiesInListState && allPropertiesInState)
                    {
                        return;
                    }
                    if (!allPropertiesInListState && !allPropertiesInState)
                    {
                        if (!listState.ContainsAllProperties(state))
                        {
                            IEnumerable<string> allProperties = listState.Properties.Union(state.Properties);
                            // This replaces the Properties array on the entry already in the list;
                            // that entry may be the same object that was pushed onto the other
                            // stack.
                            listState.Properties = allProperties.ToArray();
                        }
                        return;
                    }
                }
            }

            list.Add(state);
        }

        private void ForceBeginAction()
        {
            // Every open level is closed, so an ActionCompleted event fires before the new action
            // begins.
            while (clusterLevel > 0)
            {
                EndAction();
            }
            BeginAction();
        }
    }
}
