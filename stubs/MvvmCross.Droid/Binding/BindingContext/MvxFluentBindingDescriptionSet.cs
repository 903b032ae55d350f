// Replacement of MvvmCross, written for this project: bindings written in code. A set made for a view
// (CreateBindingSet) collects Bind(target).For(...).To(...) descriptions and Apply makes them live in the view's
// binding context, following its data context.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// MvvmCross's fluent descriptions also offer OneWayToSource and WithFallback. These have
    /// neither, so a binding made here has no fallback value and only the four modes of
    /// MvxBindingMode.
    /// </summary>
    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget target)
            where TOwningTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(target);

        /// <summary>Runs the action once the owner's binding context has a data context.</summary>
        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext.DelayBind(action);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<(object Target, MvxBindingDescription Description)> _bindings = new List<(object, MvxBindingDescription)>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
            => new MvxFluentBindingDescription<TChildTarget, TSource>(Add, Apply, childTarget);

        private void Add(object target, MvxBindingDescription description) => _bindings.Add((target, description));

        /// <summary>Makes the collected bindings live; each description is applied once.</summary>
        public void Apply()
        {
            var context = _owner.BindingContext ?? throw new InvalidOperationException($"{_owner.GetType().Name} has no binding context");
            foreach (var (target, description) in _bindings) MvxBindingFactory.Bind(context, target, description);
            _bindings.Clear();
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        private readonly MvxBindingDescription _description = new MvxBindingDescription();
        private readonly Action<object, MvxBindingDescription> _addToSet;
        private readonly Action _applySet;

        internal MvxFluentBindingDescription(Action<object, MvxBindingDescription> addToSet, Action applySet, TTarget target)
        {
            _addToSet = addToSet;
            _applySet = applySet;
            addToSet(target, _description);
        }

        /// <summary>Starts the set's next binding.</summary>
        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
            => new MvxFluentBindingDescription<TChildTarget, TSource>(_addToSet, _applySet, childTarget);

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            _description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
            => For(PathOf(targetProperty.Body));

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            _description.SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
            => To(PathOf(sourceProperty.Body));

        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvxBindingMode.OneWay);

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvxBindingMode.TwoWay);

        public MvxFluentBindingDescription<TTarget, TSource> OneTime() => Mode(MvxBindingMode.OneTime);

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            _description.Mode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            _description.ConverterName = converterName;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            _description.Converter = converter;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TConverter>(object converterParameter = null)
            where TConverter : IMvxValueConverter, new()
            => WithConversion(new TConverter(), converterParameter);

        /// <summary>The bound command runs with this parameter.</summary>
        public MvxFluentBindingDescription<TTarget, TSource> CommandParameter(object parameter)
        {
            _description.HasCommandParameter = true;
            _description.CommandParameter = parameter;
            return this;
        }

        /// <summary>Applies the whole set this binding belongs to.</summary>
        public void Apply() => _applySet();

        /// <summary>"A.B.C" from v => v.A.B.C, "[key]" from an indexer call.</summary>
        private static string PathOf(Expression expression)
        {
            switch (expression)
            {
                case UnaryExpression unary when unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked:
                    return PathOf(unary.Operand);
                case ParameterExpression _:
                    return string.Empty;
                case MemberExpression member:
                    var owner = member.Expression == null ? string.Empty : PathOf(member.Expression);
                    return owner.Length == 0 ? member.Member.Name : owner + "." + member.Member.Name;
                case MethodCallExpression call when call.Method.Name == "get_Item" && call.Arguments.Count == 1:
                    var key = Expression.Lambda(call.Arguments[0]).Compile().DynamicInvoke();
                    return PathOf(call.Object) + "[" + key + "]";
                default:
                    throw new ArgumentException("A binding expression names a property path, not " + expression);
            }
        }
    }
}
