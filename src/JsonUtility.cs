/*
 * Turns JSON text into a JsonValue tree and back. ToObject runs a private recursive-descent Parser
 * that walks one string with a single cursor. Any syntax problem is thrown as a FormatException
 * inside the parser, and ToObject turns that into a null result; it does the same when non-space
 * text follows the value. ToObjectFromJS wraps ToObject with a retry on unescaped text and one
 * extra parse for double-encoded JSON. The GetInt and GetString helpers read one key and fall back
 * to a default when the node is null or is not a plain value.
 */
using System;
using System.Globalization;
using System.Text;

namespace MiniJson
{
	/// <summary>
	/// Json文本与JsonValue之间的转换
	/// </summary>
	public static class JsonUtility
	{
		/// <summary>
		/// 解析Json文本，文本为空或有错时返回null
		/// </summary>
		public static JsonValue ToObject(string json) {
			if (string.IsNullOrEmpty(json)) {
				return null;
			}
			Parser parser = new Parser(json);
			try {
				JsonValue value = parser.ParseValue();
				// Only whitespace may follow the value, so "{} x" or two values in a row give null
				// rather than the first value.
				parser.SkipWhite();
				if (!parser.AtEnd()) {
					return null;
				}
				return value;
			} catch (FormatException) {
				return null;
			}
		}

		/// <summary>
		/// 解析从JS/转义存储来的Json文本：先按原文解析，不行则反转义后再解析；
		/// 结果是个字符串(双重编码)时再解析一次
		/// </summary>
		public static JsonValue ToObjectFromJS(string json) {
			JsonValue value = ToObject(json);
			if (value == null && !string.IsNullOrEmpty(json)) {
				string text = json.Trim();
				// One pair of surrounding quotes is stripped, so a JS string literal such as
				// "{\"a\":1}" unescapes to {"a":1} and parses.
				if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') {
					text = text.Substring(1, text.Length - 2);
				}
				value = ToObject(UnEscapeJavascriptString(text));
			}
			// A scalar result is treated as double-encoded JSON: a string holding "[1,2]" is
			// parsed again into the array. If that second parse fails, the scalar is kept.
			if (value != null && !value.IsNull() && !value.IsObject() && !value.IsArray()) {
				JsonValue inner = ToObject(value.GetString());
				if (inner != null) {
					value = inner;
				}
			}
			return value;
		}

		public static string ToString(JsonValue json) {
			if (json == null) {
				return "null";
			}
			return json.ToJson();
		}

		/// <summary>
		/// 去掉JS字符串的转义(\" \\ \/ \n \uXXXX ...)
		/// </summary>
		public static string UnEscapeJavascriptString(string str) {
			// Text with no backslash, and null, is returned as it is without building a copy.
			if (string.IsNullOrEmpty(str) || str.IndexOf('\\') < 0) {
				return str;
			}
			StringBuilder sb = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++) {
				char c = str[i];
				// A lone backslash at the very end is copied literally.
				if (c != '\\' || i + 1 >= str.Length) {
					sb.Append(c);
					continue;
				}
				char e = str[++i];
				switch (e) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					int code;
					if (i + 4 < str.Length && int.TryParse(str.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
						sb.Append((char)code);
						i += 4;
					} else {
						sb.Append(e);
					}
					break;
				// Any other escape, including \" \\ and \/, yields the escaped character itself.
				default: sb.Append(e); break;
				}
			}
			return sb.ToString();
		}

		public static int GetInt(JsonValue json, string key) {
			return GetInt(json, key, 0);
		}

		public static int GetInt(JsonValue json, string key, int def) {
			if (json == null) {
				return def;
			}
			// TryGetInt uses def only when the key is missing or holds an object, array or null. A
			// string such as "abc" gives 0.
			return json.Get(key).TryGetInt(def);
		}

		public static string GetString(JsonValue json, string key) {
			return GetString(json, key, string.Empty);
		}

		public static string GetString(JsonValue json, string key, string def) {
			if (json == null) {
				return def;
			}
			return json.Get(key).TryGetString(def);
		}

		/// <summary>
		/// Holds the text and one cursor, pos_, that every reader advances. Peek skips whitespace
		/// between tokens, and Expect and ParseValue both call it before reading.
		/// </summary>
		private class Parser
		{
			private string text_;
			private int pos_;

			public Parser(string text) {
				text_ = text;
			}

			public bool AtEnd() {
				return pos_ >= text_.Length;
			}

			public void SkipWhite() {
				while (pos_ < text_.Length && char.IsWhiteSpace(text_[pos_])) {
					pos_++;
				}
				// A byte-order mark is skipped only when it is the very first character with no
				// whitespace before it. The recursive call then skips any whitespace after it.
				if (pos_ == 0 && text_.Length > 0 && text_[0] == '\uFEFF') {
					pos_++;
					SkipWhite();
				}
			}

			private char Peek() {
				SkipWhite();
				if (AtEnd()) {
					throw new FormatException("json: unexpected end");
				}
				return text_[pos_];
			}

			private void Expect(char c) {
				// Peek has already skipped whitespace, so pos_ points at the character being
				// checked.
				if (Peek() != c) {
					throw new FormatException("json: expected " + c + " at " + pos_);
				}
				pos_++;
			}

			public JsonValue ParseValue() {
				char c = Peek();
				switch (c) {
				case '{': return ParseObject();
				case '[': return ParseArray();
				case '"': return JsonValue.String(ParseString());
				}
				if (c == '-' || (c >= '0' && c <= '9')) {
					return ParseNumber();
				}
				if (Word("true")) {
					return JsonValue.Boolean(true);
				}
				if (Word("false")) {
					return JsonValue.Boolean(false);
				}
				if (Word("null")) {
					return JsonValue.Null();
				}
				throw new FormatException("json: bad value at " + pos_);
			}

			private bool Word(string w) {
				// Only the literal at the cursor is compared, not the character after it. For
				// example, "nullx" reads null and leaves x for the caller's next check.
				if (string.CompareOrdinal(text_, pos_, w, 0, w.Length) == 0) {
					pos_ += w.Length;
					return true;
				}
				return false;
			}

			private JsonValue ParseObject() {
				JsonValue obj = JsonValue.Object();
				Expect('{');
				// Handles {} up front so the loop below can require a key on every pass. Input
				// such as "{,}" or "{"a":1,}" still fails at the key check.
				if (Peek() == '}') {
					pos_++;
					return obj;
				}
				while (true) {
					if (Peek() != '"') {
						throw new FormatException("json: expected key at " + pos_);
					}
					string key = ParseString();
					Expect(':');
					// A repeated key overwrites the earlier value but keeps the earlier key's
					// place in key order.
					obj.Add(key, ParseValue());
					char c = Peek();
					// The separator is consumed before it is checked, so the error position points
					// just past it.
					pos_++;
					if (c == '}') {
						return obj;
					}
					if (c != ',') {
						throw new FormatException("json: expected , or } at " + pos_);
					}
				}
			}

			private JsonValue ParseArray() {
				JsonValue arr = JsonValue.Array();
				Expect('[');
				if (Peek() == ']') {
					pos_++;
					return arr;
				}
				while (true) {
					// A value is required after each comma, so "[1,]" throws in ParseValue when it
					// reaches the ].
					arr.Add(ParseValue());
					char c = Peek();
					pos_++;
					if (c == ']') {
						return arr;
					}
					if (c != ',') {
						throw new FormatException("json: expected , or ] at " + pos_);
					}
				}
			}

			private string ParseString() {
				Expect('"');
				StringBuilder sb = new StringBuilder();
				while (true) {
					if (AtEnd()) {
						throw new FormatException("json: unterminated string");
					}
					char c = text_[pos_++];
					if (c == '"') {
						return sb.ToString();
					}
					if (c != '\\') {
						sb.Append(c);
						continue;
					}
					if (AtEnd()) {
						throw new FormatException("json: unterminated string");
					}
					char e = text_[pos_++];
					switch (e) {
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						int code;
						if (pos_ + 4 > text_.Length || !int.TryParse(text_.Substring(pos_, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
							throw new FormatException("json: bad \\u escape at " + pos_);
						}
						sb.Append((char)code);
						pos_ += 4;
						break;
					// An unknown escape such as \q yields the bare character, the same way \" \\
					// and \/ do.
					default: sb.Append(e); break;
					}
				}
			}

			private JsonValue ParseNumber() {
				int start = pos_;
				bool isFloat = false;
				// Takes the longest run of digits, signs, dots and exponent letters and leaves the
				// framework parsers to judge it. For example, "1-2" is taken whole and then fails.
				while (pos_ < text_.Length) {
					char c = text_[pos_];
					if (c == '.' || c == 'e' || c == 'E') {
						isFloat = true;
					} else if (!(c == '-' || c == '+' || (c >= '0' && c <= '9'))) {
						break;
					}
					pos_++;
				}
				string num = text_.Substring(start, pos_ - start);
				long l;
				// Integers without . or e stay exact as long, so "12" gives 12.
				// "99999999999999999999" overflows long and falls through to the double 1E+20.
				if (!isFloat && long.TryParse(num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) {
					return JsonValue.Number(l);
				}
				double d;
				if (double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
					return JsonValue.Number(d);
				}
				// Text such as "-" or "1.2.3" fits neither type, and the whole parse fails.
				throw new FormatException("json: bad number " + num);
			}
		}
	}
}
