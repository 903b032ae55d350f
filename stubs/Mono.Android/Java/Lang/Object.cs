// Stand-in of Mono.Android (the Android host), written for this project: the base of every Java-side object.
// There is no Java VM here: an object is a plain .NET object, its handle a number of its own.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IJavaObject, IDisposable
    {
        private static long _lastHandle;

        public Object()
        {
            Handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle == IntPtr.Zero ? new IntPtr(Interlocked.Increment(ref _lastHandle)) : handle;
        }

        public IntPtr Handle { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }

        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator string(Object value) => value?.ToString();
    }
}
