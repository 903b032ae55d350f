// Stand-in of Mono.Android (the Android host), written for this project: Java's boxed integer.
namespace Java.Lang
{
    public sealed partial class Integer : Object
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public int IntValue() => _value;

        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is Integer other && other._value == _value;

        public override int GetHashCode() => _value;
    }
}
