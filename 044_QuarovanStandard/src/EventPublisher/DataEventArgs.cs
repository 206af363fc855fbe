using System;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Event argument carrying one data item.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
