// Stand-in for Anti-Cheat Toolkit's ObscuredString: a class holding a plain string (no obfuscation);
// null converts to null both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString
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
	}
}
