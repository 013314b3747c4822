// Stand-in for JsonFx's JsonReader: parses JSON into public fields and properties with Newtonsoft.Json.
// Missing members keep their defaults, unknown members are ignored, enums read from names or numbers.
namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, JsonSettings.Settings);
		}
	}
}
