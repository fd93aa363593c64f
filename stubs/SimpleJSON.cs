// Stand-in for the SimpleJSON parser: a read-only node over System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		JsonElement element;

		public JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key] { get { return new JSONNode(element.GetProperty(key)); } }
		public JSONNode this[int index] { get { return new JSONNode(element[index]); } }
		public int Count { get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.EnumerateObject().Count(); } }
		public int AsInt { get { return element.ValueKind == JsonValueKind.Number ? element.GetInt32() : int.Parse(element.GetString()); } }

		/// <summary>The value's text: a string without its quotes, anything else as written.</summary>
		public static implicit operator string(JSONNode node)
		{
			return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}
	}
}
