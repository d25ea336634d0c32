// Stand-in for the third-party JSONObject class (global namespace) the game uses for its locale files and stats
// packing. Only the members the game calls; text is parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY)
		{
			list = new List<JSONObject>();
			if (t == Type.OBJECT)
				keys = new List<string>();
		}
	}

	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = !strict, CommentHandling = strict ? JsonCommentHandling.Disallow : JsonCommentHandling.Skip };
		using (JsonDocument doc = JsonDocument.Parse(str, options))
			Fill(doc.RootElement);
	}

	JSONObject(JsonElement e)
	{
		Fill(e);
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	public bool IsArray { get { return type == Type.ARRAY; } }

	public int Count { get { return list == null ? -1 : list.Count; } }

	public JSONObject this[string key]
	{
		get
		{
			int i = keys == null ? -1 : keys.IndexOf(key);
			return i < 0 ? null : list[i];
		}
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	public void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, float val)
	{
		AddField(name, new JSONObject(Type.NUMBER) { n = val });
	}

	public void AddField(string name, string val)
	{
		AddField(name, new JSONObject(Type.STRING) { str = val });
	}

	public override string ToString()
	{
		switch (type)
		{
			case Type.STRING: return JsonSerializer.Serialize(str);
			case Type.NUMBER: return n.ToString(System.Globalization.CultureInfo.InvariantCulture);
			case Type.BOOL: return b ? "true" : "false";
			case Type.ARRAY: return "[" + string.Join(",", list) + "]";
			case Type.OBJECT:
				List<string> fields = new List<string>();
				for (int i = 0; i < list.Count; i++)
					fields.Add(JsonSerializer.Serialize(keys[i]) + ":" + list[i]);
				return "{" + string.Join(",", fields) + "}";
			default: return "null";
		}
	}
}
