// Shared Newtonsoft.Json settings behind the JsonFx stand-in, with a converter that writes and reads the
// Anti-Cheat Obscured* types as their plain values.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NJ = Newtonsoft.Json;

namespace JsonFx.Json
{
	static class JsonSettings
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Converters = { new StringEnumConverter(), new ObscuredConverter() },
		};
	}

	class ObscuredConverter : JsonConverter
	{
		public override bool CanConvert(Type t)
		{
			return t == typeof(ObscuredInt) || t == typeof(ObscuredLong) || t == typeof(ObscuredFloat)
				|| t == typeof(ObscuredBool) || t == typeof(ObscuredString);
		}

		public override void WriteJson(NJ.JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value is ObscuredInt)
				writer.WriteValue((int)(ObscuredInt)value);
			else if (value is ObscuredLong)
				writer.WriteValue((long)(ObscuredLong)value);
			else if (value is ObscuredFloat)
				writer.WriteValue((float)(ObscuredFloat)value);
			else if (value is ObscuredBool)
				writer.WriteValue((bool)(ObscuredBool)value);
			else
				writer.WriteValue((string)(ObscuredString)value);
		}

		public override object ReadJson(NJ.JsonReader reader, Type t, object existing, JsonSerializer serializer)
		{
			// A JSON null reads as a new default instance, except ObscuredString, which reads as
			// null.
			if (reader.TokenType == JsonToken.Null)
				return t == typeof(ObscuredString) ? null : Activator.CreateInstance(t);
			if (t == typeof(ObscuredInt))
				return (ObscuredInt)serializer.Deserialize<int>(reader);
			if (t == typeof(ObscuredLong))
				return (ObscuredLong)serializer.Deserialize<long>(reader);
			if (t == typeof(ObscuredFloat))
				return (ObscuredFloat)serializer.Deserialize<float>(reader);
			if (t == typeof(ObscuredBool))
				return (ObscuredBool)serializer.Deserialize<bool>(reader);
			return (ObscuredString)serializer.Deserialize<string>(reader);
		}
	}
}
