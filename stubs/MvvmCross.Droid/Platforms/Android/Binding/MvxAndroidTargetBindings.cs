// Replacement of MvvmCross, written for this project: the named targets of views that are not
// plain properties. Click and LongClick run the bound command (when it can execute; a clicked view is enabled
// only while its command can execute), Visible and Hidden show or hide (Gone) the view, TextColor and
// BackgroundColor take an Android colour, DrawableId and Drawable set an ImageView's image.
using System;
using System.Windows.Input;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public static class MvxAndroidTargetBindings
    {
        /// <summary>
        /// Only these eight named targets are registered here, whereas MvvmCross itself also
        /// registers many more, for example Checked on a CompoundButton and Text on a TextView.
        /// </summary>
        public static void RegisterBuiltIns(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<View>("Click", view => new MvxViewClickBinding(view, false));
            registry.RegisterCustomBindingFactory<View>("LongClick", view => new MvxViewClickBinding(view, true));
            registry.RegisterCustomBindingFactory<View>("Visible", view => new MvxSetterBinding<View, bool>(view, (v, visible) => v.Visibility = visible ? ViewStates.Visible : ViewStates.Gone));
            registry.RegisterCustomBindingFactory<View>("Hidden", view => new MvxSetterBinding<View, bool>(view, (v, hidden) => v.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible));
            registry.RegisterCustomBindingFactory<TextView>("TextColor", view => new MvxSetterBinding<TextView, Color>(view, (v, color) => v.SetTextColor(color)));
            registry.RegisterCustomBindingFactory<View>("BackgroundColor", view => new MvxSetterBinding<View, Color>(view, (v, color) => v.SetBackgroundColor(color)));
            registry.RegisterCustomBindingFactory<ImageView>("DrawableId", view => new MvxSetterBinding<ImageView, int>(view, (v, id) => v.SetImageResource(id)));
            registry.RegisterCustomBindingFactory<ImageView>("Drawable", view => new MvxSetterBinding<ImageView, Drawable>(view, (v, drawable) => v.SetImageDrawable(drawable)));
        }
    }

    /// <summary>A one-way target that hands the value to a setter.</summary>
    public class MvxSetterBinding<TView, TValue> : MvxTargetBinding where TView : class
    {
        private readonly Action<TView, TValue> _set;

        public MvxSetterBinding(TView view, Action<TView, TValue> set) : base(view)
        {
            _set = set;
        }

        public override Type TargetType => typeof(TValue);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override void SetValue(object value) => _set((TView)Target, value is TValue typed ? typed : default);
    }

    public class MvxViewClickBinding : MvxTargetBinding
    {
        private readonly bool _longClick;
        private ICommand _command;

        public MvxViewClickBinding(View view, bool longClick) : base(view)
        {
            _longClick = longClick;
            if (longClick) view.LongClick += OnLongClick;
            else view.Click += OnClick;
        }

        private View View => (View)Target;

        public override Type TargetType => typeof(ICommand);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override void SetValue(object value)
        {
            if (_command != null) _command.CanExecuteChanged -= OnCanExecuteChanged;
            _command = value as ICommand;
            if (_command != null) _command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            if (!_longClick) View.Enabled = _command?.CanExecute(null) ?? false;
        }

        private void OnClick(object sender, EventArgs e) => Execute();

        private void OnLongClick(object sender, View.LongClickEventArgs e) => e.Handled = Execute();

        private bool Execute()
        {
            if (_command == null || !_command.CanExecute(null)) return false;
            _command.Execute(null);
            return true;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (_command != null) _command.CanExecuteChanged -= OnCanExecuteChanged;
            _command = null;
            if (_longClick) View.LongClick -= OnLongClick;
            else View.Click -= OnClick;
            base.Dispose(isDisposing);
        }
    }
}
