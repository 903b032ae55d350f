// Replacement of MvvmCross, written for this project: which way a binding carries values.
namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        /// <summary>The target binding's own default.</summary>
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}

namespace MvvmCross.Binding.Attributes
{
    /// <summary>Marks a view property that is set to null when its binding goes away (a list's items, say).</summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class MvxSetToNullAfterBindingAttribute : System.Attribute
    {
    }
}
