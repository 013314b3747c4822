// Stand-in for JsonFx's JsonWriter: writes public fields and properties as JSON with Newtonsoft.Json
// (enums as names, Obscured* values as their plain values).
namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(value, JsonSettings.Settings);
		}
	}
}
