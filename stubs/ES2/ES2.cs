// Stand-in for the Easy Save 2 plug-in (ES2): a real file store in Application.persistentDataPath.
// A path is "file" or "file?tag=name"; each file holds its tagged entries as JSON, and values of the
// game's classes are kept field by field, so they are read back after a restart.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	/// <summary>
	/// Only the tag parameter is recognised. Any further &amp;-separated settings that Easy Save 2
	/// reads from a path stay part of the tag name here.
	/// </summary>
	static (string file, string tag) Parse(string path)
	{
		int q = path.IndexOf("?tag=", StringComparison.Ordinal);
		string file = q < 0 ? path : path.Substring(0, q);
		return (Path.Combine(Application.persistentDataPath, file), q < 0 ? null : path.Substring(q + 5));
	}

	static JsonObject Read(string file) =>
		File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject ?? new JsonObject() : new JsonObject();

	public static bool Exists(string path)
	{
		var (file, tag) = Parse(path);
		return File.Exists(file) && (tag == null || Read(file).ContainsKey(tag));
	}

	public static void Save<T>(T value, string path) => Store(path, ToJson(value));
	public static void Save<T>(T[] value, string path) => Store(path, ToJson(value));

	static void Store(string path, JsonNode node)
	{
		var (file, tag) = Parse(path);
		var doc = Read(file);
		doc[tag ?? "value"] = node;
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, doc.ToJsonString());
	}

	public static T Load<T>(string path)
	{
		var (file, tag) = Parse(path);
		var doc = Read(file);
		if (!doc.TryGetPropertyValue(tag ?? "value", out var node)) throw new IOException("ES2: no entry " + path);
		return (T)FromJson(node, typeof(T));
	}

	public static T[] LoadArray<T>(string path) => Load<T[]>(path);

	public static void Delete(string path)
	{
		var (file, tag) = Parse(path);
		if (tag == null) { File.Delete(file); return; }
		var doc = Read(file);
		doc.Remove(tag);
		File.WriteAllText(file, doc.ToJsonString());
	}

	static FieldInfo[] Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

	/// <summary>
	/// Values of any other type are written field by field through reflection, whereas Easy Save 2
	/// itself saves such classes only through a registered ES2Type.
	/// </summary>
	static JsonNode ToJson(object value)
	{
		switch (value)
		{
			case null: return null;
			case string s: return JsonValue.Create(s);
			case bool b: return JsonValue.Create(b);
			case Enum e: return JsonValue.Create(Convert.ToInt64(e));
			case float f: return JsonValue.Create(f);
			case double d: return JsonValue.Create(d);
			case int or long or short or byte: return JsonValue.Create(Convert.ToInt64(value));
			case Array a: return new JsonArray(a.Cast<object>().Select(ToJson).ToArray());
		}
		var obj = new JsonObject();
		foreach (var f in Fields(value.GetType())) obj[f.Name] = ToJson(f.GetValue(value));
		return obj;
	}

	static object FromJson(JsonNode node, Type type)
	{
		if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type == typeof(string)) return node.GetValue<string>();
		if (type == typeof(bool)) return node.GetValue<bool>();
		if (type == typeof(float)) return node.GetValue<float>();
		if (type == typeof(double)) return node.GetValue<double>();
		if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
		if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<long>(), type);
		if (type.IsArray)
		{
			var items = node.AsArray();
			var arr = Array.CreateInstance(type.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++) arr.SetValue(FromJson(items[i], type.GetElementType()), i);
			return arr;
		}
		var result = Activator.CreateInstance(type, true);
		var jo = node.AsObject();
		foreach (var f in Fields(type))
			if (jo.TryGetPropertyValue(f.Name, out var v)) f.SetValue(result, FromJson(v, f.FieldType));
		return result;
	}
}
