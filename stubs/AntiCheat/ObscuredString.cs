// Stand-in for Anti-Cheat Toolkit's ObscuredString: a class holding a plain string (no obfuscation);
// null converts to null both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly string value;

		ObscuredString(string value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.value;
		}

		public bool Equals(ObscuredString other)
		{
			return other != null && value == other.value;
		}

		public override bool Equals(object obj)
		{
			if (obj is ObscuredString)
				return Equals((ObscuredString)obj);
			return obj is string && value == (string)obj;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value;
		}
	}
}
