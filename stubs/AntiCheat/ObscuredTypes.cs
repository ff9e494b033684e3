// Replacement for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): the obscured types hold their plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;

        public static ObscuredInt operator ++(ObscuredInt input) => new ObscuredInt(input.value + 1);

        // Declared on ObscuredInt itself so `a == 3` picks this one instead of several built-in numeric ones.
        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.value == b.value;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.value != b.value;

        public override bool Equals(object obj) => obj is ObscuredInt other && value == other.value;
        public override int GetHashCode() => value.GetHashCode();

        public override string ToString() => value.ToString();
    }

    /// <summary>
    /// Unlike the real ObscuredBool, this stub has no ToString override, so ToString gives the
    /// struct's type name instead of True or False.
    /// </summary>
    [Serializable]
    public struct ObscuredBool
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

        public override bool Equals(object obj) => obj is ObscuredBool other && value == other.value;
        public override int GetHashCode() => value.GetHashCode();
    }

    /// <summary>
    /// Without == or Equals, two ObscuredString values compare by reference here, while the real
    /// type compares their text.
    /// </summary>
    [Serializable]
    public sealed class ObscuredString
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        // A null string stays null, as in the real toolkit.
        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.value;
    }
}
