// Replacement of the Extend package, written for this project: the object helpers the Droid converters call.
using System;
using System.Globalization;

namespace Extend
{
    public static class ObjectEx
    {
        /// <summary>The number that a value holds: a number, an enum value or a numeric text.</summary>
        public static int ToInt32(this object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }
}
