// Stand-in for CAB's Microsoft.Practices.CompositeUI.Utility: event arguments carrying one value.
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// Carries one value; ToString of null gives empty.
    /// </summary>
    public class DataEventArgs<TData> : EventArgs
    {
        private readonly TData _data;

        public DataEventArgs(TData data)
        {
            _data = data;
        }

        public TData Data
        {
            get { return _data; }
        }

        public override string ToString()
        {
            return _data == null ? string.Empty : _data.ToString();
        }
    }
}
