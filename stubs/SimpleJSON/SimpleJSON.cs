// Stand-in for SimpleJSON: the node, array and parse members the scripts call; parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>An absent key or index reads as null.</summary>
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }
		public virtual void Add(JSONNode item) { }

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
		public static implicit operator JSONNode(string s) { return new JSONData(s); }

		public static JSONNode Parse(string text)
		{
			// Malformed text gives null in this stub, whereas SimpleJSON's own parser throws on
			// input such as unbalanced quotes.
			try { return From(JsonDocument.Parse(text).RootElement); }
			catch (JsonException) { return null; }
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Array:
					var a = new JSONArray();
					foreach (var x in e.EnumerateArray()) a.Add(From(x));
					return a;
				case JsonValueKind.Object:
					var o = new JSONClass();
					foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
					return o;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				default:
					return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONData : JSONNode
	{
		string value;
		public JSONData(string value) { this.value = value; }
		public override string Value { get { return value; } }
		public override string ToString() { return JsonSerializer.Serialize(value); }
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> list = new List<JSONNode>();
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < list.Count ? list[index] : null; }
			set { if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value); }
		}
		public override int Count { get { return list.Count; } }
		public override void Add(JSONNode item) { list.Add(item); }
		/// <summary>
		/// An out-of-range index throws in this stub, whereas SimpleJSON's Remove returns null.
		/// </summary>
		public void Remove(int index) { list.RemoveAt(index); }
		public override string ToString() { return "[" + string.Join(",", list.Select(n => n == null ? "null" : n.ToString())) + "]"; }
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> map = new Dictionary<string, JSONNode>();
		public override JSONNode this[string key] { get { return map.TryGetValue(key, out var n) ? n : null; } set { map[key] = value; } }
		public override int Count { get { return map.Count; } }
		public override string ToString() { return "{" + string.Join(",", map.Select(p => JsonSerializer.Serialize(p.Key) + ":" + (p.Value == null ? "null" : p.Value.ToString()))) + "}"; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}
}
