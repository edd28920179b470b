// Stand-in for the payment plug-in's JSON object (SFJSONObject) and its SimpleJson namespace: a JSON object read with System.Text.Json.
using System.Text.Json;

namespace SimpleJson
{
}

public class SFJSONObject
{
	private readonly string json_;
	private readonly JsonElement root_;

	public SFJSONObject(string json)
	{
		json_ = json;
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			root_ = doc.RootElement.Clone();
		}
	}

	/// <summary>
	/// The value under key: a string for a JSON string, the JSON text for anything else, null when
	/// the key is missing.
	/// </summary>
	public object get(string key)
	{
		JsonElement value;
		if (root_.ValueKind != JsonValueKind.Object || !root_.TryGetProperty(key, out value))
		{
			return null;
		}
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}

	public string toString()
	{
		return json_;
	}
}
