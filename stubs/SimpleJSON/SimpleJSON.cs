// Stands in for the SimpleJSON library: the few members that the game calls, handing the
// parsing and writing on to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonNode.Parse(text));
    }

    public class JSONNode
    {
        readonly JsonNode node;

        public JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[string key]
        {
            get => new JSONNode((node as JsonObject)?[key]);
            set => ((JsonObject)node)[key] = value.node;
        }

        // The text, "" where the key is missing.
        public string Value => node?.ToString() ?? "";

        public bool AsBool => bool.TryParse(Value, out bool value) && value;

        public static implicit operator JSONNode(string text) => new JSONNode(JsonValue.Create(text));

        public override string ToString() => node?.ToJsonString() ?? "";
    }
}
