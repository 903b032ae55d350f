// Replacement of MvvmCross, written for this project: a live binding between a source path of the data
// context and a target binding on a view. The view is set when the path's value changes (on the main thread);
// two-way, the view's changes are converted back and written to the source.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Input;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    internal sealed class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly IMvxTargetBinding _target;
        private readonly MvxBindingDescription _description;
        private readonly IMvxValueConverter _converter;
        private readonly MvxSourcePath _source;
        private readonly MvxSourcePath _parameter;
        private readonly MvxBindingMode _mode;
        private bool _updatingTarget;
        private bool _updatingSource;
        private bool _disposed;

        public MvxFullBinding(IMvxTargetBinding target, MvxBindingDescription description, IMvxValueConverter converter)
        {
            _target = target;
            _description = description;
            _converter = converter;
            _mode = description.Mode == MvxBindingMode.Default ? target.DefaultMode : description.Mode;
            _source = new MvxSourcePath(description.SourcePath, OnSourceChanged);
            if (description.ConverterParameterPath != null) _parameter = new MvxSourcePath(description.ConverterParameterPath, OnSourceChanged);
            if (_mode == MvxBindingMode.TwoWay)
            {
                _target.ValueChanged += OnTargetChanged;
                _target.SubscribeToEvents();
            }
        }

        public object DataContext
        {
            get => _source.Root;
            set
            {
                _source.Root = value;
                if (_parameter != null) _parameter.Root = value;
                UpdateTarget();
            }
        }

        private void OnSourceChanged()
        {
            if (_mode == MvxBindingMode.OneTime || _updatingSource) return;
            MvxInlineMainThreadDispatcher.Current.ExecuteOnMainThreadAsync(UpdateTarget);
        }

        private void UpdateTarget()
        {
            if (_disposed) return;
            try
            {
                // When the path cannot be read, the target is given null, passed through
                // MvxValueCoercion. MvvmCross would use the binding's FallbackValue instead, which
                // this replacement does not keep.
                object value = null;
                if (_source.TryGetValue(out var sourceValue))
                {
                    value = _converter == null ? sourceValue : _converter.Convert(sourceValue, _target.TargetType, Parameter(), CultureInfo.CurrentUICulture);
                }
                if (_description.HasCommandParameter && value is ICommand command) value = new MvxParameterCommand(command, _description.CommandParameter);
                _updatingTarget = true;
                _target.SetValue(MvxValueCoercion.Coerce(value, _target.TargetType));
            }
            catch (Exception e)
            {
                Trace.TraceError($"MvxBind: setting {_description.TargetName} from '{_description.SourcePath}' failed: {e}");
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_updatingTarget || _disposed || _source.Root == null) return;
            try
            {
                var type = _source.ValueType;
                var value = _converter == null ? e.Value : _converter.ConvertBack(e.Value, type, Parameter(), CultureInfo.CurrentUICulture);
                if (!MvxValueCoercion.TryCoerce(value, type, out var coerced)) return;
                _updatingSource = true;
                _source.SetValue(coerced);
            }
            catch (Exception ex) when (ex is NotSupportedException || ex is NotImplementedException)
            {
            }
            finally
            {
                _updatingSource = false;
            }
        }

        /// <summary>The converter's parameter: the value of its path, or the literal written.</summary>
        private object Parameter() => _parameter == null ? _description.ConverterParameter : _parameter.TryGetValue(out var value) ? value : null;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _target.ValueChanged -= OnTargetChanged;
            _source.Dispose();
            _parameter?.Dispose();
            _target.Dispose();
        }

        /// <summary>A bound command that always runs with the binding's CommandParameter.</summary>
        private sealed class MvxParameterCommand : ICommand
        {
            private readonly ICommand _inner;
            private readonly object _parameter;

            public MvxParameterCommand(ICommand inner, object parameter)
            {
                _inner = inner;
                _parameter = parameter;
            }

            public event EventHandler CanExecuteChanged
            {
                add => _inner.CanExecuteChanged += value;
                remove => _inner.CanExecuteChanged -= value;
            }

            public bool CanExecute(object parameter) => _inner.CanExecute(_parameter);

            public void Execute(object parameter) => _inner.Execute(_parameter);
        }
    }
}
