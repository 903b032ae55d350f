// Replacement of MvvmCross, written for this project: reads a list's local: attributes, the row
// layout (MvxItemTemplate="@layout/x") and the template selector class (MvxTemplateSelector="Type, Assembly").
using System;
using System.Linq;
using Android.Content;
using Android.Util;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public static class MvxAttributeHelpers
    {
        /// <summary>
        /// The attribute is read straight from the app namespace and the context is ignored,
        /// whereas MvvmCross reads it through its styleable attributes with
        /// context.ObtainStyledAttributes.
        /// </summary>
        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs)
            => attrs?.GetAttributeResourceValue(AttributeSet.AppNamespace, "MvxItemTemplate", 0) ?? 0;

        public static IMvxTemplateSelector ReadTemplateSelector(Context context, IAttributeSet attrs)
        {
            var name = attrs?.GetAttributeValue(AttributeSet.AppNamespace, "MvxTemplateSelector");
            if (string.IsNullOrWhiteSpace(name)) return null;
            var typeName = name.Split(',')[0].Trim();
            var type = Type.GetType(name.Trim()) ?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("No template selector class " + name);
            return (IMvxTemplateSelector)Activator.CreateInstance(type);
        }
    }
}
