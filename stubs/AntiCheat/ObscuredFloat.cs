// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: holds a plain float (no obfuscation) and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		readonly float value;

		ObscuredFloat(float value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.value;
		}

		public static ObscuredFloat operator ++(ObscuredFloat a)
		{
			return new ObscuredFloat(a.value + 1);
		}

		public static ObscuredFloat operator --(ObscuredFloat a)
		{
			return new ObscuredFloat(a.value - 1);
		}

		public bool Equals(ObscuredFloat other)
		{
			return value.Equals(other.value);
		}

		public override bool Equals(object obj)
		{
			if (obj is ObscuredFloat)
				return Equals((ObscuredFloat)obj);
			return obj is float && value.Equals((float)obj);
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
