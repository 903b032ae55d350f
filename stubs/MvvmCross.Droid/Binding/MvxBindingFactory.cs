// Replacement of MvvmCross, written for this project: makes a described binding live on a target and
// registers it in a binding context. The target binding comes from the registry the setup filled (the built-in
// Android ones when no setup ran), the converter by name from the converter registry.
using System.Diagnostics;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    internal static class MvxBindingFactory
    {
        private static IMvxTargetBindingFactoryRegistry _builtIns;

        public static void Bind(IMvxBindingContext context, object target, MvxBindingDescription description)
        {
            var targets = Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactoryRegistry>(out var registered)
                ? registered
                : _builtIns ??= new MvxTargetBindingFactoryRegistry();
            description.TargetName ??= DefaultTargetName(target);
            var targetBinding = targets.CreateBinding(target, description.TargetName);
            if (targetBinding == null)
            {
                Trace.TraceWarning($"MvxBind: {target?.GetType().Name} has no target '{description.TargetName}'");
                return;
            }
            var converter = description.Converter;
            if (converter == null && !string.IsNullOrEmpty(description.ConverterName))
            {
                converter = Mvx.IoCProvider.TryResolve<IMvxValueConverterLookup>(out var converters) ? converters.Find(description.ConverterName) : null;
                if (converter == null) Trace.TraceWarning($"MvxBind: no value converter named '{description.ConverterName}'");
            }
            context.RegisterBinding(target, new MvxFullBinding(targetBinding, description, converter));
        }

        /// <summary>What a binding without a target name binds: a checkable view's Checked, a text view's Text, a list's ItemsSource.</summary>
        private static string DefaultTargetName(object target)
        {
            var type = target?.GetType();
            if (type == null) return null;
            if (MvxPropertyTargetBinding.FindProperty(type, "Checked")?.PropertyType == typeof(bool)) return "Checked";
            if (target is TextView) return "Text";
            return MvxPropertyTargetBinding.FindProperty(type, "ItemsSource") != null ? "ItemsSource" : null;
        }
    }
}
