// Stand-in of Mono.Android (the Android host), written for this project: Java strings and char sequences.
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence : IJavaObject
    {
        int Length();

        char CharAt(int index);
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        public int Length() => _value.Length;

        public char CharAt(int index) => _value[index];

        public override string ToString() => _value;

        public override bool Equals(object obj) => obj is String other && other._value == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }
}
