// Stand-in for Anti-Cheat Toolkit's ObscuredLong: holds a plain long (no obfuscation) and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IFormattable
	{
		readonly long value;

		ObscuredLong(long value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredLong(long value)
		{
			return new ObscuredLong(value);
		}

		public static implicit operator long(ObscuredLong value)
		{
			return value.value;
		}

		public static ObscuredLong operator ++(ObscuredLong a)
		{
			return new ObscuredLong(a.value + 1);
		}

		public static ObscuredLong operator --(ObscuredLong a)
		{
			return new ObscuredLong(a.value - 1);
		}

		public bool Equals(ObscuredLong other)
		{
			return value.Equals(other.value);
		}

		public override bool Equals(object obj)
		{
			if (obj is ObscuredLong)
				return Equals((ObscuredLong)obj);
			return obj is long && value.Equals((long)obj);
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
