// Stands in for the JSONOutStream/JSONInStream/JSONSerializer JSON library; Newtonsoft.Json does the JSON work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

// Writes one JSON object, a tag at a time.
public class JSONOutStream
{
	readonly JObject obj = new JObject();
	public JSONOutStream Content(string tag, double value) { obj[tag] = value; return this; }
	public JSONOutStream Content(string tag, string value) { obj[tag] = value; return this; }
	public string Serialize() { return obj.ToString(Formatting.None); }
}

// Reads the tags of one JSON object; a missing tag reads as 0 or null.
public class JSONInStream
{
	readonly JObject obj;
	public JSONInStream(string input) { obj = JObject.Parse(input); }
	public bool Has(string tag) { return obj.ContainsKey(tag); }
	public JSONInStream Content(string tag, out int value) { value = (int?)obj[tag] ?? 0; return this; }
	public JSONInStream Content(string tag, out string value) { value = (string)obj[tag]; return this; }
}

// Objects to and from JSON by their public instance fields (as Unity serializes them); nulls are left out.
public static class JSONSerializer
{
	static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ContractResolver = new PublicFields(),
		NullValueHandling = NullValueHandling.Ignore,
	};

	public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
	public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj, settings); }

	class PublicFields : DefaultContractResolver
	{
		// a model is an object even when it is also enumerable (e.g. a list model enumerating its items)
		protected override JsonContract CreateContract(Type objectType)
		{
			if (objectType.IsClass && objectType != typeof(string) && objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Length > 0)
				return CreateObjectContract(objectType);
			return base.CreateContract(objectType);
		}

		protected override List<MemberInfo> GetSerializableMembers(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsNotSerialized).Cast<MemberInfo>().ToList();
		}
	}
}
