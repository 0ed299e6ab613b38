// Stand-in for MiniJSON (not the real one): Json.Deserialize hands on to System.Text.Json and
// gives objects as Dictionary<string, object>, arrays as List<object>, strings, numbers (long or
// double), bool and null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Valor(doc.RootElement);
		}

		static object Valor(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> objeto = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) objeto[p.Name] = Valor(p.Value);
					return objeto;
				case JsonValueKind.Array:
					List<object> lista = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) lista.Add(Valor(x));
					return lista;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
