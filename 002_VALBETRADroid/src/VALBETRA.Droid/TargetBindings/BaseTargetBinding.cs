/*
 * Abstract base for MvvmCross target bindings. It sets the default binding mode to one-way and
 * reports the second type argument as the type of the bound value.
 */
using System;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace VALBETRA.Droid.TargetBindings
{
    public abstract class BaseTargetBinding<TTargetViewType, TTargetType> : MvxTargetBinding
        where TTargetViewType : class
    {
        public BaseTargetBinding(object target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public override Type TargetType => typeof(TTargetType);
    }
}
