/*
 * Event arguments that hand one value, fixed when constructed, to the handlers.
 */
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface
{
    /// <summary>
    /// Event arguments carrying one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// This field is set only by the constructor.
        /// </summary>
        private readonly T _data;

        public EventArgs(T data)
        {
            _data = data;
        }

        public T Data
        {
            get { return _data; }
        }
    }
}
