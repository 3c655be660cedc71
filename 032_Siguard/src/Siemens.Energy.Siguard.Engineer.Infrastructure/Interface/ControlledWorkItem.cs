using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface
{
    /// <summary>
    /// A WorkItem that creates its controller in itself once it is built.
    /// </summary>
    public sealed class ControlledWorkItem<TController> : WorkItem
    {
        private TController _controller;

        public TController Controller
        {
            get { return _controller; }
        }

        protected override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);
            _controller = Items.AddNew<TController>();
        }
    }
}
