// Replacement of MvvmCross, written for this project: the layout inflater of BindingInflate.
// Each view it creates gets the bindings of its local:MvxBind attribute, made live in the inflating binding
// context (so they follow its data context).
using Android.Content;
using Android.Util;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding
{
    public class MvxBindingLayoutInflater : LayoutInflater
    {
        private readonly IMvxAndroidBindingContext _bindingContext;

        public MvxBindingLayoutInflater(Context context, IMvxAndroidBindingContext bindingContext) : base(context)
        {
            _bindingContext = bindingContext;
        }

        public override LayoutInflater CloneInContext(Context newContext) => new MvxBindingLayoutInflater(newContext, _bindingContext);

        protected override View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            var view = base.OnCreateView(parent, name, context, attrs);
            var bind = attrs?.GetAttributeValue(AttributeSet.AppNamespace, "MvxBind");
            if (view != null && !string.IsNullOrWhiteSpace(bind))
            {
                foreach (var description in MvxBindingDescription.Parse(bind)) MvxBindingFactory.Bind(_bindingContext, view, description);
            }
            return view;
        }
    }
}
