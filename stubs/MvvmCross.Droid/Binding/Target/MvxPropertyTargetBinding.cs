// Replacement of MvvmCross, written for this project: binds any public settable property of a view
// (or of any object) by name. When the object has an event named after the property ("TextChanged",
// "CheckedChange", "ValueChanged"), a two-way binding reads the property back each time it fires; an EditText's
// Text and a checkable view's Checked are two-way by default, everything else one-way.
using System;
using System.Linq;
using System.Reflection;
using Android.Widget;
using MvvmCross.Binding.Attributes;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxPropertyTargetBinding : MvxTargetBinding
    {
        private static readonly MethodInfo OnTargetEventMethod =
            typeof(MvxPropertyTargetBinding).GetMethod(nameof(OnTargetEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly PropertyInfo _property;
        private readonly EventInfo _changeEvent;
        private Delegate _handler;

        public MvxPropertyTargetBinding(object target, PropertyInfo property) : base(target)
        {
            _property = property;
            _changeEvent = target.GetType().GetEvent(property.Name + "Changed") ?? target.GetType().GetEvent(property.Name + "Change");
        }

        /// <summary>The settable public property of that name, the most derived one where a class hides its base's.</summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var property = current.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                if (property != null) return property;
            }
            return null;
        }

        public override Type TargetType => _property.PropertyType;

        public override MvxBindingMode DefaultMode =>
            _changeEvent != null && (_property.Name != "Text" || Target is EditText) ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        public override void SetValue(object value)
        {
            if (_property.SetMethod?.IsPublic == true) _property.SetValue(Target, value);
        }

        public override void SubscribeToEvents()
        {
            if (_changeEvent == null || _handler != null || !_property.CanRead) return;
            _handler = Delegate.CreateDelegate(_changeEvent.EventHandlerType, this, OnTargetEventMethod);
            _changeEvent.AddEventHandler(Target, _handler);
        }

        private void OnTargetEvent(object sender, EventArgs e) => FireValueChanged(_property.GetValue(Target));

        protected override void Dispose(bool isDisposing)
        {
            if (_handler != null) _changeEvent.RemoveEventHandler(Target, _handler);
            _handler = null;
            if (isDisposing && _property.SetMethod?.IsPublic == true && !_property.PropertyType.IsValueType
                && _property.GetCustomAttribute<MvxSetToNullAfterBindingAttribute>() != null)
            {
                _property.SetValue(Target, null);
            }
            base.Dispose(isDisposing);
        }
    }
}
