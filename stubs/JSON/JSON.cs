// Stand-in for the JSON helper plug-in the game uses everywhere: a field dictionary with typed
// readers, written from its callers; parsing and writing are System.Text.Json's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSON
{
	// Values: string, int (long if larger), float, bool, null, JSON (objects), object[] (arrays).
	public Dictionary<string, object> fields = new Dictionary<string, object>();

	private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public JSON()
	{
	}

	public JSON(string text)
	{
		serialized = text;
	}

	public string serialized
	{
		get
		{
			return WriteValue(this);
		}
		set
		{
			fields = new Dictionary<string, object>();
			if(string.IsNullOrEmpty(value))
			{
				return;
			}
			try
			{
				using(JsonDocument doc = JsonDocument.Parse(value))
				{
					if(doc.RootElement.ValueKind == JsonValueKind.Object)
					{
						fields = ((JSON)Read(doc.RootElement)).fields;
					}
				}
			}
			catch(JsonException)
			{
				// invalid text: no fields
			}
		}
	}

	public override string ToString()
	{
		return serialized;
	}

	public string ToString(string key)
	{
		object v;
		return fields.TryGetValue(key, out v) ? ConvertString(v) : "";
	}

	public int ToInt(string key)
	{
		object v;
		return fields.TryGetValue(key, out v) ? ConvertInt(v) : 0;
	}

	public float ToFloat(string key)
	{
		object v;
		return fields.TryGetValue(key, out v) ? ConvertFloat(v) : 0f;
	}

	public bool ToBoolean(string key)
	{
		object v;
		return fields.TryGetValue(key, out v) && ConvertBool(v);
	}

	public JSON ToJSON(string key)
	{
		object v;
		return fields.TryGetValue(key, out v) && v is JSON j ? j : new JSON();
	}

	public T[] ToArray<T>(string key)
	{
		object v;
		if(!fields.TryGetValue(key, out v))
		{
			return new T[0];
		}
		return (T[])ConvertArray(v, typeof(T));
	}

	// ---- reading ----

	private static object Read(JsonElement e)
	{
		switch(e.ValueKind)
		{
		case JsonValueKind.Object:
			JSON j = new JSON();
			foreach(JsonProperty p in e.EnumerateObject())
			{
				j.fields[p.Name] = Read(p.Value);
			}
			return j;
		case JsonValueKind.Array:
			var list = new List<object>();
			foreach(JsonElement item in e.EnumerateArray())
			{
				list.Add(Read(item));
			}
			return list.ToArray();
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			int i;
			long l;
			if(e.TryGetInt32(out i)) return i;
			if(e.TryGetInt64(out l)) return l;
			return (float)e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}

	// ---- conversions ----

	private static string ConvertString(object v)
	{
		switch(v)
		{
		case null: return "";
		case string s: return s;
		case bool b: return b ? "true" : "false";
		case JSON j: return j.serialized;
		case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
		default: return WriteValue(v);   // an array
		}
	}

	private static double ConvertDouble(object v)
	{
		switch(v)
		{
		case string s:
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		case IConvertible c: return c.ToDouble(CultureInfo.InvariantCulture);
		default: return 0;
		}
	}

	private static int ConvertInt(object v)
	{
		if(v is int i) return i;
		return (int)ConvertDouble(v);
	}

	private static float ConvertFloat(object v)
	{
		return (float)ConvertDouble(v);
	}

	private static bool ConvertBool(object v)
	{
		if(v is bool b) return b;
		if(v is string s && bool.TryParse(s, out b)) return b;
		return ConvertDouble(v) != 0;
	}

	private static object Convert(object v, Type t)
	{
		if(t == typeof(string)) return ConvertString(v);
		if(t == typeof(int)) return ConvertInt(v);
		if(t == typeof(float)) return ConvertFloat(v);
		if(t == typeof(JSON)) return v as JSON ?? new JSON();
		if(t.IsArray) return ConvertArray(v, t.GetElementType());
		return v;
	}

	private static Array ConvertArray(object v, Type elementType)
	{
		var items = new List<object>();
		if(v is IEnumerable e && !(v is string))
		{
			foreach(object o in e)
			{
				items.Add(o);
			}
		}
		Array result = Array.CreateInstance(elementType, items.Count);
		for(int i = 0; i < items.Count; i++)
		{
			result.SetValue(Convert(items[i], elementType), i);
		}
		return result;
	}

	// ---- writing ----

	private static string WriteValue(object v)
	{
		var stream = new MemoryStream();
		using(var writer = new Utf8JsonWriter(stream, WriterOptions))
		{
			Write(writer, v);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static void Write(Utf8JsonWriter w, object v)
	{
		switch(v)
		{
		case null: w.WriteNullValue(); break;
		case string s: w.WriteStringValue(s); break;
		case bool b: w.WriteBooleanValue(b); break;
		case int i: w.WriteNumberValue(i); break;
		case long l: w.WriteNumberValue(l); break;
		case float f: w.WriteNumberValue(f); break;
		case JSON j:
			w.WriteStartObject();
			foreach(var kv in j.fields)
			{
				w.WritePropertyName(kv.Key);
				Write(w, kv.Value);
			}
			w.WriteEndObject();
			break;
		case IEnumerable list:
			w.WriteStartArray();
			foreach(object o in list)
			{
				Write(w, o);
			}
			w.WriteEndArray();
			break;
		}
	}
}
