using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{
    public class DirtyObjectsContainer
    {
        /// <summary>
        /// Tracks changed objects. Access to the set is guarded by a lock object obtained for this
        /// instance.
        /// </summary>
        private HashSet<Object> dirtyObjects = new HashSet<object>();

        private bool enforceDirty = false;
        private bool suppressDirty = false;

        public void SetDirty(params Object[] objects)
        {
            lock (LockSupport.GetLockObject(this))
            {
                foreach (var o in objects)
                {
                    dirtyObjects.Add(o);
                }
            }
        }

        public bool IsDirty(params Object[] objects)
        {
            // Suppression takes precedence over enforcement when both flags are set.
            if (suppressDirty)
            {
                return false;
            }
            
            if (enforceDirty)
            {
                return true;
            }

            return IsDirtySet(objects);
        }

        public bool IsDirtySet(params Object[] objects)
        {
            lock (LockSupport.GetLockObject(this))
            {
                foreach (var o in objects)
                {
                    if (dirtyObjects.Contains(o))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool CheckDirty(object obj)
        {
            lock (LockSupport.GetLockObject(this))
            {
                // IsDirty honours the flags, so under suppression nothing is cleared, and under
                // enforcement the object is removed even if it was never set.
                var isDirty = IsDirty(obj);
                if (isDirty)
                {
                    dirtyObjects.Remove(obj);
                }
                return isDirty;
            }
        }

        /// <summary>
        /// Executes the calculation
        /// </summary>
        /// <param name="action">The action to execute.</param>
        public void InvokeDirty(Action action)
        {
            try
            {
                // The flags are plain fields that are not reset to any earlier value, so nested
                // calls clear them when the inner call ends.
                enforceDirty = true;
                action();
            }
            finally
            {
                enforceDirty = false;
            }
        }

        /// <summary>
        /// Executes the calculation in "Undirty" mode, in which no feature will return the fact that it 
        /// is actually dirty.
        /// This method is used so that components can indirectly invoke a calculation without doing
        /// the actual calculation. 
        /// </summary>
        public void InvokeUndirty(Action action)
        {
            try
            {
                suppressDirty = true;
                action();
            }
            finally
            {
                suppressDirty = false;
            }
        }
    }
}
