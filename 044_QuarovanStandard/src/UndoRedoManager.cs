using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Attribute;
using Quarovan.Standard.State;

namespace Quarovan.Standard
{
    /// <summary>
    /// Keeps undo and redo states of objects that are changed through the <see cref="DataEventPublisher"/>.
    /// </summary>
    [PublisherPriority]
    public class UndoRedoManager : IDisposable
    {
        /// <summary>
        /// Raised with the undo count, the redo count, and true only when the change came from an
        /// actual undo or redo.
        /// </summary>
        public event UndoRedoEventHandler OnUndoRedo;

        /// <summary>
        /// Created eagerly; Dispose sets it to null, and Instance then builds a fresh manager that
        /// subscribes again.
        /// </summary>
        private static UndoRedoManager undoRedoManager = new UndoRedoManager();
        /// <summary>
        /// Maps a cluster ID to the subjects already saved in that cluster, so that repeated
        /// changes to one object inside an action store only its first state.
        /// </summary>
        private readonly Dictionary<int, HashSet<object>> clusterData = new Dictionary<int, HashSet<object>>();

        /// <summary>
        /// One undo or redo step pops every entry that shares the top entry's ClusterID.
        /// </summary>
        private readonly Stack<StateData> redoStates = new Stack<StateData>();
        private readonly Stack<StateData> undoStates = new Stack<StateData>();
        private int clusterID;
        /// <summary>
        /// Nesting depth of BeginAction calls; only the outermost call starts a new cluster.
        /// </summary>
        private int clusterLevel;

        public UndoRedoManager()
        {
            DataEventPublisher.OnBeforeChange += PublisherBeforeChanged;
        }
		
		/// <summary>
		/// Enable or disable the UndoRedoManager.
		/// Default value: true: undo redo enabled.
		/// </summary>
		public static bool UseManager { get; set; } = true;

        /// <summary>
        /// Gets the shared instance, creating it when needed.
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
        /// True while states are being restored, so the changes made by SetState are not recorded
        /// as new undo entries.
        /// </summary>
        public bool IsUndoingRedoing { get; private set; }

        private delegate void UndoRedoOperation(object subject, int clusterID, params string[] properties);

        public static string ObjectToString(object aObject)
        {
            return aObject.ToString();
        }

        /// <summary>
        /// Saves an undo state.
        /// </summary>
        /// <param name="subject">Object of which the state needs to be saved.</param>
        /// <param name="aClusterID">ClusterID with which the state is associated.</param>
        /// <param name="properties">List of properties of which the state needs to be saved.</param>
        public void SaveUndoState(object subject, int aClusterID, params string[] properties)
        {
            if (!UseManager)
            {
                return;
            }

            object state = StateSupport.GetState(subject, properties);
            // Manual saves leave the redo stack intact, unlike states captured from publisher
            // events.
            undoStates.Push(new StateData(subject, state, aClusterID, properties));

            if (OnUndoRedo != null)
            {
                OnUndoRedo(undoStates.Count, redoStates.Count, false);
            }
        }

        /// <summary>
        /// Save a redo state.
        /// </summary>
        /// <param name="subject">Object of which the state needs to be saved.</param>
        /// <param name="aClusterID">ClusterID with which the state is associated.</param>
        /// <param name="properties">List of properties of which the state needs to be saved.</param>
        public void SaveRedoState(object subject, int aClusterID, params string[] properties)
        {
            if (!UseManager)
            {
                return;
            }

            object state = StateSupport.GetState(subject, properties);
            redoStates.Push(new StateData(subject, state, aClusterID, properties));

            if (OnUndoRedo != null)
            {
                OnUndoRedo(undoStates.Count, redoStates.Count, false);
            }
        }

        /// <summary>
        /// Undo active action.
        /// </summary>
        public void Undo()
        {
            if (!UseManager)
            {
                return;
            }

            UndoRedo(true);
        }

        /// <summary>
        /// Redo active action.
        /// </summary>
        public void Redo()
        {
            if (!UseManager)
            {
                return;
            }

            UndoRedo(false);
        }

        /// <summary>
        /// Indicating whether undo is possible.
        /// </summary>
        /// <returns>True if there are undo states in the undo calls; otherwise, false.</returns>
        public bool CanUndo()
        {
            return undoStates.Count > 0;
        }

        /// <summary>
        /// Indicating whether redo is possible.
        /// </summary>
        /// <returns>True if there are redo states in the redo calls; otherwise, false.</returns>
        public bool CanRedo()
        {
            return redoStates.Count > 0;
        }

        /// <summary>
        /// Resets the undo and redo stacks.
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
        /// Begin an action with an undo redo state.
        /// </summary>
        /// <param name="forceBeginAction">When true the cluster will not be embedded in an existing cluster.</param>
        public void BeginAction(bool forceBeginAction)
        {
            if (!UseManager)
            {
                return;
            }

            if (forceBeginAction)
            {
                ForceBeginAction();
                return;
            }

            BeginAction();
        }

        /// <summary>
        /// Begin an action with an undo redo state.
        /// </summary>
        public void BeginAction()
        {
            if (!UseManager)
            {
                return;
            }

            if (clusterLevel == 0)
            {
                // New IDs continue from the top undo entry, so after an undo the next cluster
                // reuses IDs that are already free. For example, with the top entry in cluster 3,
                // the new cluster gets ID 4.
                int lastClusterID = undoStates.Count == 0 ? 0 : undoStates.Peek().ClusterID;

                // We begin a new cluster, get new clusterID
                clusterID = lastClusterID + 1;

                // Prepare data for detection if object has been saved in undolist
                clusterData[clusterID] = new HashSet<object>();
            }

            // Nested calls only deepen the level, so their changes join the outer cluster.
            clusterLevel++;
        }

        /// <summary>
        /// End the action.
        /// </summary>
        public void EndAction()
        {
            if (!UseManager)
            {
                return;
            }

            EndAction(true);
        }

        public void EndAction(bool sendActionCompleteEvent)
        {
            if (!UseManager)
            {
                return;
            }

            // An EndAction without a matching BeginAction is ignored, so the level never goes
            // below zero.
            if (clusterLevel == 0)
            {
                //no action was active, so return
                return;
            }

            //check if this is not a nested action.
            if (clusterLevel == 1 & sendActionCompleteEvent)
            {
                //if it is a result action end, send the complate avent to clear any data in thigns that inherit from undoable
                if (sendActionCompleteEvent)
                {
                    DataEventPublisher.ActionCompleted();
                }
            }

            // clusterID is not reset here, so changes published after the last EndAction are still
            // saved into the most recent cluster.
            clusterLevel--;
        }

        public void Dispose()
        {
            DataEventPublisher.OnBeforeChange -= PublisherBeforeChanged;
            undoRedoManager = null;
        }

        private void PublisherBeforeChanged(object sender, EventArgs e)
        {
            SaveState(sender, ((PublishEventArgs) e).Properties);
        }

        private void SaveState(object subject, params string[] properties)
        {
            if (!ShouldSave(subject, properties))
            {
                return;
            }

            // A new user change invalidates the redo history.
            redoStates.Clear();
            object state = StateSupport.GetState(subject, properties);
            undoStates.Push(new StateData(subject, state, clusterID, properties));
            // ShouldSave rejects clusterID 0; the entry may have been removed by an undo or redo,
            // so it is created again when missing.
            if (!clusterData.ContainsKey(clusterID))
            {
                clusterData[clusterID] = new HashSet<object>();
            }

            clusterData[clusterID].Add(subject);

            if (OnUndoRedo != null)
            {
                OnUndoRedo(undoStates.Count, redoStates.Count, false);
            }
        }

        private bool ShouldSave(object subject, string[] properties)
        {
            // Before the first BeginAction clusterID is 0, so nothing is recorded.
            return !IsUndoingRedoing && clusterID != 0 && !IsSubjectInCurrentCluster(subject, properties);
        }

        private bool IsSubjectInCurrentCluster(object subject, string[] properties)
        {
            if (!clusterData.ContainsKey(clusterID) || !clusterData[clusterID].Contains(subject))
            {
                return false;
            }

            List<StateData> states = undoStates.Where(s => s.Subject == subject && s.ClusterID == clusterID).ToList();

            if (!states.Any())
            {
                return false;
            }

            bool propertiesAreEmpty = properties == null || !properties.Any();

            var cachedProperties = new List<string>();
            foreach (StateData state in states)
            {
                // Despite the name, this is true when the stored state covers no explicit
                // properties, meaning the whole object.
                bool stateHasProperties = state.Properties == null || !state.Properties.Any();

                if (stateHasProperties && propertiesAreEmpty)
                {
                    // All properties are already in the current cluster
                    return true;
                }

                if (!stateHasProperties && !propertiesAreEmpty)
                {
                    foreach (string passedProperty in properties)
                    {
                        cachedProperties.AddRange(state.Properties.Where(p => p == passedProperty));
                    }
                }
            }

            if (propertiesAreEmpty)
            {
                return false;
            }

            int amountOfDistinctProperties = cachedProperties.Distinct().Count();
            // Skips the save only when every requested property already has a saved state in this
            // cluster. For example, if A and B are saved and A, B, C are requested, 2 does not
            // equal 3, so the save goes ahead.
            return amountOfDistinctProperties == properties.Length;
        }

        private void UndoRedo(bool undo)
        {
            Stack<StateData> states = undo ? undoStates : redoStates;
            // Undo pushes the current state onto the redo stack before restoring, and redo does
            // the reverse, so the two directions mirror each other.
            UndoRedoOperation operation = undo ? (UndoRedoOperation) SaveRedoState : SaveUndoState;

            if (states.Count == 0)
            {
                //the stack is empty so there is noting to undo or redo!
                //return without sending an event.
                return;
            }

            try
            {
                IsUndoingRedoing = true;

                // Publishing is suspended so that restoring states raises no change events while
                // the cluster is applied.
                DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(new Action(() =>
                {
                    PerformUndoRedo(states, operation);

                    if (OnUndoRedo != null)
                    {
                        OnUndoRedo(undoStates.Count, redoStates.Count, true);
                    }
                }));
            }
            finally
            {
                // Runs even when restoring throws, so listeners are always notified and the undo
                // flag is always cleared.
                DataEventPublisher.ActionCompleted();
                IsUndoingRedoing = false;
            }
        }

        private List<StateData> PerformUndoRedo(Stack<StateData> states, UndoRedoOperation operation)
        {
            // Entries of one cluster sit next to each other on the stack, so popping while the ID
            // matches takes exactly one action.
            int clusterID = states.Peek().ClusterID;
            var distinctStates = new List<StateData>();
            while (states.Count > 0 && states.Peek().ClusterID == clusterID)
            {
                StateData state = states.Pop();
                // The current state is saved under the same cluster ID before it is overwritten,
                // so the opposite operation replays the same group.
                operation(state.Subject, state.ClusterID, state.Properties);
                StateSupport.SetState(state.Subject, state.State, state.Properties);
                AddDistinctSubjectPropertiesToList(distinctStates, state);
            }

            // Removing the cluster data means a later BeginAction that reuses this ID starts with
            // an empty set.
            if (clusterData.ContainsKey(clusterID))
            {
                clusterData.Remove(clusterID);
            }

            return distinctStates;
        }

        /// <summary>
        /// Merges entries for the same subject: a whole-object entry absorbs duplicates, and
        /// property lists are combined by union.
        /// </summary>
        private static void AddDistinctSubjectPropertiesToList(IList<StateData> list, StateData state)
        {
            bool stateHasProperties = state.Properties == null || !state.Properties.Any();

            for (int i = 0; i < list.Count; i++)
            {
                StateData itemAtListIdex = list[i];
                if (itemAtListIdex.Subject == state.Subject)
                {
                    bool dataHasProperties = itemAtListIdex.Properties == null || !itemAtListIdex.Properties.Any();

                    if (dataHasProperties && stateHasProperties)
                    {
                        return;
                    }

                    if (!dataHasProperties && !stateHasProperties)
                    {
                        if (!itemAtListIdex.ContainsAllProperties(state))
                        {
                            IEnumerable<string> union = itemAtListIdex.Properties.Union(state.Properties);
                            itemAtListIdex.Properties = union.ToArray();
                        }

                        return;
                    }
                }
            }

            list.Add(state);
        }

        private void ForceBeginAction()
        {
            // Closes every open nesting level, each EndAction at level 1 firing ActionCompleted,
            // so the new action starts a separate cluster.
            while (clusterLevel > 0)
            {
                EndAction();
            }

            BeginAction();
        }
    }
}
