// Replacement of MvvmCross, written for this project: the view side of a binding. A target binding
// sets one aspect of a view (SetValue) and, for two-way bindings, tells the binding when the user changed it.
using System;

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }

        MvxBindingMode DefaultMode { get; }

        void SetValue(object value);

        void SubscribeToEvents();

        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public abstract void SetValue(object value);

        /// <summary>Called once for bindings that carry values back to the source; hooks the view's change events.</summary>
        public virtual void SubscribeToEvents()
        {
        }

        protected virtual void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        /// <summary>
        /// This stub has no finalizer, unlike MvvmCross's MvxBinding base, which calls
        /// Dispose(false) from one.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}
