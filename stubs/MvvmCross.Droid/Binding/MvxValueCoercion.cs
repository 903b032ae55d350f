// Replacement of MvvmCross, written for this project: brings a bound value to the type of the property
// it is written to (numbers to numbers, text to enums, anything to text, a value to a type built from it such as
// an Android colour from its ARGB number, null to the type's default).
using System;
using System.Globalization;
using System.Reflection;

namespace MvvmCross.Binding
{
    internal static class MvxValueCoercion
    {
        /// <summary>The value as <paramref name="type"/>, or the type's default when it cannot be.</summary>
        public static object Coerce(object value, Type type)
            => TryCoerce(value, type, out var result) ? result : type.IsValueType ? Activator.CreateInstance(type) : null;

        public static bool TryCoerce(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type == typeof(object)) return true;
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                result = type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value)) return true;
            type = underlying ?? type;
            try
            {
                if (type == typeof(string)) result = Convert.ToString(value, CultureInfo.CurrentCulture);
                else if (type.IsEnum) result = value is string text ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
                else if (type.GetConstructor(new[] { value.GetType() }) is ConstructorInfo constructor) result = constructor.Invoke(new[] { value });
                else if (value is IConvertible) result = Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                else return false;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
