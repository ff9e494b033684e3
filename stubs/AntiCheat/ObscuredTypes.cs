// Replacement for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the obscured types hold their plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable<int>, IFormattable
    {
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;

        public static ObscuredInt operator ++(ObscuredInt input) => new ObscuredInt(input.value + 1);
        public static ObscuredInt operator --(ObscuredInt input) => new ObscuredInt(input.value - 1);

        // Declared on ObscuredInt itself so `a == 3` picks this one instead of several built-in numeric ones.
        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.value == b.value;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.value != b.value;

        public bool Equals(ObscuredInt other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredInt other && value == other.value;
        public override int GetHashCode() => value.GetHashCode();

        public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
        public int CompareTo(int other) => value.CompareTo(other);

        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(IFormatProvider provider) => value.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>, IComparable<bool>
    {
        private bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.value;

        public static bool operator ==(ObscuredBool a, ObscuredBool b) => a.value == b.value;
        public static bool operator !=(ObscuredBool a, ObscuredBool b) => a.value != b.value;

        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool other && value == other.value;
        public override int GetHashCode() => value.GetHashCode();

        public int CompareTo(ObscuredBool other) => value.CompareTo(other.value);
        public int CompareTo(bool other) => value.CompareTo(other);

        public override string ToString() => value.ToString();
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>, IComparable<string>
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        // A null string stays null, as in the real toolkit.
        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.value;

        public int Length => value.Length;

        public static bool operator ==(ObscuredString a, ObscuredString b) => string.Equals(a?.value, b?.value);
        public static bool operator !=(ObscuredString a, ObscuredString b) => !string.Equals(a?.value, b?.value);

        public bool Equals(ObscuredString other) => other is not null && value == other.value;
        public override bool Equals(object obj) => obj is ObscuredString other && value == other.value;
        public override int GetHashCode() => value.GetHashCode();

        public int CompareTo(ObscuredString other) => string.CompareOrdinal(value, other?.value);
        public int CompareTo(string other) => string.CompareOrdinal(value, other);

        public override string ToString() => value;
    }
}
