// Stand-in of Mono.Android (the Android host), written for this project: Java's exceptions as .NET exceptions.
using System.Text.RegularExpressions;

namespace Java.Lang
{
    public partial class Throwable : System.Exception, Android.Runtime.IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Handle is always zero in this stub, unlike Mono.Android, where it is the object's JNI
        /// handle.
        /// </summary>
        public System.IntPtr Handle => System.IntPtr.Zero;

        public string LocalizedMessage => Message;

        /// <summary>
        /// Dispose does nothing here, unlike Mono.Android, where it releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public partial class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }
    }

    /// <summary>Turns Java's format specifiers (%s, %1$s, %d) into .NET's composite format.</summary>
    internal static class JavaFormat
    {
        public static string ToNet(string format)
        {
            var next = 0;
            format = format.Replace("{", "{{").Replace("}", "}}");
            return Regex.Replace(format, "%(?:(\\d+)\\$)?[sdf]", m => "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++) + "}");
        }
    }
}

namespace Java.Lang
{
    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public partial class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
