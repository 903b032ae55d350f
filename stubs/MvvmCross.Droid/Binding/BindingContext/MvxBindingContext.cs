// Replacement of MvvmCross, written for this project: a view's binding context holds its data context
// (the view model, or a list row's item) and the bindings made against it; a new data context reaches every
// binding, then runs the bindings that waited for one (DelayBind).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContext : IMvxDataConsumer
    {
        /// <summary>Runs the action once there is a data context (now, when there is one).</summary>
        void DelayBind(Action action);

        void RegisterBinding(object target, IMvxUpdateableBinding binding);

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> _bindings = new List<IMvxUpdateableBinding>();
        private readonly List<Action> _delayedActions = new List<Action>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings.ToArray()) binding.DataContext = value;
                if (value != null && _delayedActions.Count > 0)
                {
                    var actions = _delayedActions.ToArray();
                    _delayedActions.Clear();
                    foreach (var action in actions) action();
                }
            }
        }

        public void DelayBind(Action action)
        {
            if (_dataContext != null) action();
            else _delayedActions.Add(action);
        }

        public void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            _bindings.Add(binding);
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            var bindings = _bindings.ToArray();
            _bindings.Clear();
            foreach (var binding in bindings)
            {
                try
                {
                    binding.Dispose();
                }
                catch (Exception e)
                {
                    Trace.TraceError("MvxBind: clearing a binding failed: " + e);
                }
            }
        }
    }
}

namespace MvvmCross.Binding.Bindings
{
    /// <summary>A binding that follows the data context it is given.</summary>
    public interface IMvxUpdateableBinding : System.IDisposable
    {
        object DataContext { get; set; }
    }
}
