// Stand-in for the JSONObject parser (Unity Asset Store library), built on System.Text.Json:
// strings go to str, numbers to n, array elements and object values to list (object keys to keys).
// Text that is not JSON gives an empty object with no fields.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public string str;
    public float n;
    public List<JSONObject> list;
    public List<string> keys;

    public JSONObject(string str)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(str)) Load(doc.RootElement);
        }
        catch (JsonException) { }
    }

    JSONObject(JsonElement element) { Load(element); }

    void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: str = e.GetString(); break;
            case JsonValueKind.Number: n = (float)e.GetDouble(); break;
            case JsonValueKind.Array:
                list = new List<JSONObject>();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
                break;
            case JsonValueKind.Object:
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
        }
    }

    public bool HasField(string name) { return keys != null && keys.Contains(name); }

    public JSONObject GetField(string name)
    {
        int i = keys == null ? -1 : keys.IndexOf(name);
        return i < 0 ? null : list[i];
    }
}
