using Newtonsoft.Json;
using Seltalio.Common.Utility;

namespace Seltalio.Common.Backend
{
	/// <summary>
	/// JSON text conversion with Json.NET and the backend's default settings.
	/// </summary>
	public class JsonDotNetConverter
	{
		public string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonUtil.JsonSettings.defaultSettings);
		}

		public T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, JsonUtil.JsonSettings.defaultSettings);
		}
	}
}
