// Stand-in for Anti-Cheat Toolkit's ObscuredInt: holds a plain int (no obfuscation) and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		readonly int value;

		ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.value;
		}

		public static ObscuredInt operator ++(ObscuredInt a)
		{
			return new ObscuredInt(a.value + 1);
		}

		public static ObscuredInt operator --(ObscuredInt a)
		{
			return new ObscuredInt(a.value - 1);
		}

		public bool Equals(ObscuredInt other)
		{
			return value.Equals(other.value);
		}

		public override bool Equals(object obj)
		{
			if (obj is ObscuredInt)
				return Equals((ObscuredInt)obj);
			return obj is int && value.Equals((int)obj);
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public string ToString(string format)
		{
			return value.ToString(format);
		}

		public string ToString(IFormatProvider provider)
		{
			return value.ToString(provider);
		}

		public string ToString(string format, IFormatProvider provider)
		{
			return value.ToString(format, provider);
		}
	}
}
