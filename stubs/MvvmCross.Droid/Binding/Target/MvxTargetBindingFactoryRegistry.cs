// Replacement of MvvmCross, written for this project: finds the target binding for a target name on a
// view. Named bindings (the built-in Android ones and those the app's Setup registers) come first, the most
// derived view type winning and a later registration replacing an earlier one; else a public property of that
// name is bound.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Platforms.Android.Binding.Target;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> factory) where TTarget : class;

        /// <summary>The binding of <paramref name="targetName"/> on <paramref name="target"/>, or null when it has none.</summary>
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly List<(Type Type, string Name, Func<object, IMvxTargetBinding> Factory)> _factories =
            new List<(Type, string, Func<object, IMvxTargetBinding>)>();

        public MvxTargetBindingFactoryRegistry()
        {
            MvxAndroidTargetBindings.RegisterBuiltIns(this);
        }

        public void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> factory) where TTarget : class
            => _factories.Add((typeof(TTarget), targetName, target => factory((TTarget)target)));

        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            if (target == null || string.IsNullOrEmpty(targetName)) return null;
            var named = _factories.Select((f, order) => (f, order))
                .Where(x => x.f.Name == targetName && x.f.Type.IsInstanceOfType(target))
                .OrderByDescending(x => Depth(x.f.Type)).ThenByDescending(x => x.order)
                .Select(x => x.f.Factory).FirstOrDefault();
            if (named != null) return named(target);
            var property = MvxPropertyTargetBinding.FindProperty(target.GetType(), targetName);
            return property == null ? null : new MvxPropertyTargetBinding(target, property);
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var current = type; current != null; current = current.BaseType) depth++;
            return depth;
        }
    }
}
