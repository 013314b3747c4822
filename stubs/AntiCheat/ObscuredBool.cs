// Stand-in for Anti-Cheat Toolkit's ObscuredBool: holds a plain bool (no obfuscation) and converts to and from it.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly bool value;

		ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.value;
		}

		public bool Equals(ObscuredBool other)
		{
			return value == other.value;
		}

		public override bool Equals(object obj)
		{
			if (obj is ObscuredBool)
				return Equals((ObscuredBool)obj);
			return obj is bool && value == (bool)obj;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
