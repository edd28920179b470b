/*
 * Collects request fields as strings and joins them into a form-encoded body; each Add overload
 * replaces any earlier value under the same key.
 */
using System.Collections.Generic;
using System.Text;
using MiniJson;

 public class NetCommand
{
	protected string requestUrl_ = string.Empty;	
	private Dictionary<string, string> fieldMap_ = new Dictionary<string, string>();
	public NetCommand()
	{
	}
	
	public string GetRequestUrl()
	{
		return requestUrl_;
	}
	
	public void Add(string key, int value)
	{
		fieldMap_[key] = value.ToString();
	}

	public void Add(string key, double value)
	{
		fieldMap_[key] = value.ToString();
	}
	

	public void Add(string key, long value)
	{
		fieldMap_[key] = value.ToString();
	}
	
	public void Add(string key, string value)
	{
		fieldMap_[key] = value;
	}

	public void Add(string key, bool value)
	{
		fieldMap_[key] = value.ToString();
	}

	public void Add(string key, JsonValue value)
	{
		fieldMap_[key] = JsonUtility.ToString(value);
	}
	
	public string GetContent()
	{
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<string, string> pair in fieldMap_)
		{
			// Only values are RFC 3986 encoded; Add("score", 120) then Add("gpId", 5) gives
			// "&score=120&gpId=5" in dictionary order, with a leading ampersand.
			sb.Append("&").Append(pair.Key).Append("=").Append(RFC3986Encoder.UrlEncode(pair.Value));
		}
		return sb.ToString();
	}
}
