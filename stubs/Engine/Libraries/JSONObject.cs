// Stand-in for the JSONObject library: an object built field by field, written as compact JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public class JSONObject
{
    readonly List<string> _fields = new List<string>();
    public void AddField(string name, int value) { _fields.Add(JsonSerializer.Serialize(name) + ":" + value.ToString(CultureInfo.InvariantCulture)); }
    public void AddField(string name, string value) { _fields.Add(JsonSerializer.Serialize(name) + ":" + JsonSerializer.Serialize(value)); }
    public override string ToString() { return "{" + string.Join(",", _fields) + "}"; }
}
