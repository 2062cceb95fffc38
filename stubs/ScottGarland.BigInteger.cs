// Stand-in for ScottGarland.BigInteger (arbitrary-size integer library): an immutable, serializable class over System.Numerics.BigInteger.
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Num = System.Numerics.BigInteger;

namespace ScottGarland
{
    /// <summary>
    /// A reference type, like the library's: a field may be null, and == / != compare values with
    /// null handled as for any class. Saved by BinaryFormatter as its decimal digits.
    /// </summary>
    [Serializable]
    public sealed class BigInteger : ISerializable, IComparable<BigInteger>, IEquatable<BigInteger>
    {
        private readonly Num _value;

        public BigInteger() { _value = Num.Zero; }
        public BigInteger(int value) { _value = value; }
        public BigInteger(long value) { _value = value; }
        public BigInteger(ulong value) { _value = value; }

        /// <summary>Decimal digits with an optional leading sign; null or empty text throws.</summary>
        public BigInteger(string digits)
        {
            if (string.IsNullOrEmpty(digits))
            {
                throw new ArgumentNullException(nameof(digits));
            }
            _value = Num.Parse(digits.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        private BigInteger(Num value) { _value = value; }

        private BigInteger(SerializationInfo info, StreamingContext context)
        {
            _value = Num.Parse(info.GetString("value"), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("value", _value.ToString(CultureInfo.InvariantCulture));
        }

        // ---- conversions ----
        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        public static implicit operator BigInteger(ulong value) { return new BigInteger(value); }

        /// <summary>Throws OverflowException when the value does not fit in a long.</summary>
        public static long ToInt64(BigInteger value) { return (long)value._value; }

        // ---- arithmetic ----
        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._value + b._value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._value - b._value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._value * b._value); }
        /// <summary>Truncates toward zero; a zero divisor throws DivideByZeroException.</summary>
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(Num.Divide(a._value, b._value)); }
        public static BigInteger operator >>(BigInteger a, int shift) { return new BigInteger(a._value >> shift); }

        // ---- comparison (a null operand compares like a null reference) ----
        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return a._value == b._value;
        }

        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
        public static bool operator <(BigInteger a, BigInteger b) { return a._value < b._value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a._value > b._value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a._value <= b._value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a._value >= b._value; }

        public int CompareTo(BigInteger other)
        {
            if (other is null) return 1;
            return _value.CompareTo(other._value);
        }

        public bool Equals(BigInteger other) { return !(other is null) && _value == other._value; }
        public override bool Equals(object obj) { return obj is BigInteger b && Equals(b); }
        public override int GetHashCode() { return _value.GetHashCode(); }

        /// <summary>Plain decimal digits, '-' for negatives, no grouping.</summary>
        public override string ToString() { return _value.ToString(CultureInfo.InvariantCulture); }
    }
}
