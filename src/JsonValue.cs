/*
 * One mutable node type for a JSON tree, where type_ decides which private fields hold the value.
 * Objects use keys_ for insertion order plus map_ for lookup, arrays use list_, and scalars use
 * one of str_, long_, double_ or bool_. Builders use the static factories and the Add overloads.
 * Readers use Get, which returns a fresh null node on a miss so chained calls never meet a C#
 * null, and the Get and TryGet converters, which convert between scalar kinds. Write serializes
 * the tree recursively, keeping object keys in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJson
{
	/// <summary>
	/// Json树的一个节点：对象(键按加入顺序)、数组、字符串、数字(long/double)、布尔或null。
	/// 取不到的值返回一个null节点(不是C#的null)，所以可以链式调用。
	/// </summary>
	public class JsonValue
	{
		/// <summary>
		/// Long and Double are kept apart so that integers stay exact and are written without a
		/// decimal point.
		/// </summary>
		private enum ValueType { Null, Object, Array, String, Long, Double, Boolean }

		private ValueType type_;
		/// <summary>
		/// keys_ and map_ must hold the same keys. Add appends to keys_ only for a new key, and
		/// Remove drops the key from both.
		/// </summary>
		private List<string> keys_;
		private Dictionary<string, JsonValue> map_;
		private List<JsonValue> list_;
		private string str_;
		private long long_;
		private double double_;
		private bool bool_;

		/// <summary>
		/// 空对象
		/// </summary>
		public JsonValue() : this(ValueType.Object) {
		}

		/// <summary>
		/// Only the Object and Array kinds create their collections; every other kind leaves them
		/// null, which is why the collection methods check type_ first.
		/// </summary>
		private JsonValue(ValueType type) {
			type_ = type;
			if (type == ValueType.Object) {
				keys_ = new List<string>();
				map_ = new Dictionary<string, JsonValue>();
			} else if (type == ValueType.Array) {
				list_ = new List<JsonValue>();
			}
		}

		public static JsonValue Object() {
			return new JsonValue(ValueType.Object);
		}

		public static JsonValue Array() {
			return new JsonValue(ValueType.Array);
		}

		internal static JsonValue Null() {
			return new JsonValue(ValueType.Null);
		}

		/// <summary>
		/// A C# null string becomes a JSON null node rather than a string node.
		/// </summary>
		internal static JsonValue String(string value) {
			if (value == null) {
				return Null();
			}
			JsonValue v = new JsonValue(ValueType.String);
			v.str_ = value;
			return v;
		}

		internal static JsonValue Number(long value) {
			JsonValue v = new JsonValue(ValueType.Long);
			v.long_ = value;
			return v;
		}

		internal static JsonValue Number(double value) {
			JsonValue v = new JsonValue(ValueType.Double);
			v.double_ = value;
			return v;
		}

		internal static JsonValue Boolean(bool value) {
			JsonValue v = new JsonValue(ValueType.Boolean);
			v.bool_ = value;
			return v;
		}

		// ---------- 对象 ----------
		public void Add(string key, JsonValue value) {
			// Adding a keyed value to a node that is not an object does nothing.
			if (type_ != ValueType.Object) {
				return;
			}
			if (value == null) {
				value = Null();
			}
			// Adding an existing key again replaces its value but keeps its original place in key
			// order.
			if (!map_.ContainsKey(key)) {
				keys_.Add(key);
			}
			map_[key] = value;
		}

		public void Add(string key, string value) {
			Add(key, String(value));
		}

		public void Add(string key, int value) {
			// int values are widened and stored as Long.
			Add(key, Number((long)value));
		}

		public void Add(string key, long value) {
			Add(key, Number(value));
		}

		public void Add(string key, double value) {
			Add(key, Number(value));
		}

		public void Add(string key, float value) {
			Add(key, Number(FloatToDouble(value)));
		}

		public void Add(string key, bool value) {
			Add(key, Boolean(value));
		}

		public void Remove(string key) {
			if (type_ == ValueType.Object && map_.Remove(key)) {
				keys_.Remove(key);
			}
		}

		public JsonValue Get(string key) {
			JsonValue v;
			if (type_ == ValueType.Object && key != null && map_.TryGetValue(key, out v)) {
				return v;
			}
			// Each miss returns a new null node, so json.Get("a").Get("b").GetInt() gives 0
			// without throwing.
			return Null();
		}

		public string[] GetKeys() {
			if (type_ != ValueType.Object) {
				return new string[0];
			}
			// Returns a copy of the keys in insertion order; changing the array does not change
			// the node.
			return keys_.ToArray();
		}

		// ---------- 数组 ----------
		public void Add(JsonValue value) {
			if (type_ != ValueType.Array) {
				return;
			}
			list_.Add(value == null ? Null() : value);
		}

		public void Add(string value) {
			Add(String(value));
		}

		public void Add(int value) {
			Add(Number((long)value));
		}

		public JsonValue Get(int index) {
			// A negative or too-large index, or a node that is not an array, gives a null node
			// instead of an exception.
			if (type_ == ValueType.Array && index >= 0 && index < list_.Count) {
				return list_[index];
			}
			return Null();
		}

		/// <summary>
		/// 数组的元素个数，对象的键个数，其它为0
		/// </summary>
		public int GetLength() {
			if (type_ == ValueType.Array) {
				return list_.Count;
			}
			if (type_ == ValueType.Object) {
				return keys_.Count;
			}
			return 0;
		}

		// ---------- 类型 ----------
		public bool IsNull() {
			return type_ == ValueType.Null;
		}

		public bool IsArray() {
			return type_ == ValueType.Array;
		}

		public bool IsObject() {
			return type_ == ValueType.Object;
		}

		// ---------- 取值 ----------
		public long GetLong() {
			switch (type_) {
			case ValueType.Long: return long_;
			// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
			case ValueType.Double: return (long)double_;
			case ValueType.Boolean: return bool_ ? 1 : 0;
			case ValueType.String:
				long l;
				// String text is tried first as an integer, then as a floating-point number that
				// is truncated. " 3.7 " gives 3 and "abc" gives 0.
				if (long.TryParse(str_.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) {
					return l;
				}
				double d;
				if (double.TryParse(str_.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
					return (long)d;
				}
				return 0;
			}
			return 0;
		}

		public int GetInt() {
			return (int)GetLong();
		}

		internal double GetDouble() {
			switch (type_) {
			case ValueType.Long: return long_;
			case ValueType.Double: return double_;
			case ValueType.Boolean: return bool_ ? 1 : 0;
			case ValueType.String:
				double d;
				if (double.TryParse(str_.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
					return d;
				}
				return 0;
			}
			return 0;
		}

		public float GetFloat() {
			return (float)GetDouble();
		}

		public bool GetBoolean() {
			switch (type_) {
			case ValueType.Boolean: return bool_;
			case ValueType.Long: return long_ != 0;
			case ValueType.Double: return double_ != 0;
			case ValueType.String:
				string s = str_.Trim();
				// Text counts as true when it is "true" in any letter case or a nonzero number.
				// "1" and "0.5" give true; "0", "no" and "" give false.
				return s.Equals("true", StringComparison.OrdinalIgnoreCase) || IsNumberText(s);
			}
			return false;
		}

		/// <summary>
		/// 字符串原文；数字、布尔给出其文本；null给空串；对象、数组给Json文本
		/// </summary>
		public string GetString() {
			switch (type_) {
			case ValueType.String: return str_;
			case ValueType.Null: return string.Empty;
			}
			// Numbers and booleans fall through to ToJson, so 12 gives "12" and true gives "true".
			return ToJson();
		}

		public int TryGetInt(int def) {
			// The default applies only to null, object and array nodes. A string node "abc" gives
			// 0, not def.
			return IsValue() ? GetInt() : def;
		}

		public string TryGetString(string def) {
			return IsValue() ? GetString() : def;
		}

		public bool TryGetBoolean(bool def) {
			return IsValue() ? GetBoolean() : def;
		}

		private bool IsValue() {
			// True for string, number and boolean nodes.
			return type_ != ValueType.Null && type_ != ValueType.Object && type_ != ValueType.Array;
		}

		/// <summary>
		/// 字符串给出原文，其它给出Json文本
		/// </summary>
		public override string ToString() {
			if (type_ == ValueType.String) {
				return str_;
			}
			return ToJson();
		}

		/// <summary>
		/// Unlike ToString, this writes a string node with quotes and escapes.
		/// </summary>
		internal string ToJson() {
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		private void Write(StringBuilder sb) {
			switch (type_) {
			case ValueType.Null:
				sb.Append("null");
				break;
			case ValueType.Boolean:
				sb.Append(bool_ ? "true" : "false");
				break;
			case ValueType.Long:
				sb.Append(long_.ToString(CultureInfo.InvariantCulture));
				break;
			case ValueType.Double:
				// JSON has no literal for NaN or infinity, so both are written as 0.
				if (double.IsNaN(double_) || double.IsInfinity(double_)) {
					sb.Append("0");
				} else {
					// The "R" format gives round-trip text, so parsing the output back yields the
					// same double.
					sb.Append(double_.ToString("R", CultureInfo.InvariantCulture));
				}
				break;
			case ValueType.String:
				WriteString(sb, str_);
				break;
			case ValueType.Array:
				sb.Append('[');
				for (int i = 0; i < list_.Count; i++) {
					if (i > 0) {
						sb.Append(',');
					}
					list_[i].Write(sb);
				}
				sb.Append(']');
				break;
			case ValueType.Object:
				sb.Append('{');
				for (int i = 0; i < keys_.Count; i++) {
					if (i > 0) {
						sb.Append(',');
					}
					WriteString(sb, keys_[i]);
					sb.Append(':');
					// Every entry in keys_ is also in map_, so this lookup finds each key.
					map_[keys_[i]].Write(sb);
				}
				sb.Append('}');
				break;
			}
		}

		private static void WriteString(StringBuilder sb, string s) {
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ') {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					} else {
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}

		private static double FloatToDouble(float value) {
			// 按float的最短文本转换，避免1.1f变成1.100000023841858
			return double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		private static bool IsNumberText(string s) {
			double d;
			// Zero is excluded, so "0" and "0.0" read as false in GetBoolean.
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
		}
	}
}
