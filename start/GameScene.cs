using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Builds the scene the game's scripts look for, as the engine's scene load would: the named
/// objects with their scripts or child widgets, the inspector values and the prefab templates,
/// all read from InspectorValues.json beside the game's scripts.
/// </summary>
public static class GameScene
{
	static readonly Assembly GameAssembly = typeof(MainRoot).Assembly;
	static readonly JsonSerializerOptions FieldOptions = new JsonSerializerOptions { IncludeFields = true };

	public static string DefaultValuesPath
	{
		get { return Path.Combine(AppContext.BaseDirectory, "InspectorValues.json"); }
	}

	public static void Build(string valuesPath = null)
	{
		Engine.Reset();
		JsonNode data = JsonNode.Parse(File.ReadAllText(valuesPath ?? DefaultValuesPath));

		var templates = new Dictionary<string, GameObject>();
		foreach (var template in data["templates"].AsObject())
		{
			GameObject go = BuildObject(template.Key, template.Value.AsObject());
			Engine.MakeTemplate(go);
			templates[template.Key] = go;
		}

		// Scene objects that only hold named child widgets, such as the rank-change popup's rows.
		foreach (var widgets in data["widgets"].AsObject())
			BuildObject(widgets.Key, widgets.Value.AsObject());

		// Every object exists, inactive, before any script wakes, so each Awake finds the others.
		var objects = new List<GameObject>();
		foreach (var entry in data["scene"].AsObject())
		{
			var go = new GameObject(entry.Key);
			go.SetActive(false);
			objects.Add(go);
		}
		foreach (GameObject go in objects)
		{
			foreach (JsonNode script in data["scene"][go.name].AsArray())
				go.AddComponent(ScriptType((string)script));
		}

		foreach (var entry in data["values"].AsObject())
		{
			GameObject go = objects.Find(o => o.name == entry.Key);
			foreach (var script in entry.Value.AsObject())
				SetFields(go.GetComponent(script.Key), script.Value.AsObject());
		}

		foreach (var prefab in data["prefabs"].AsObject())
		{
			string[] parts = prefab.Key.Split('.');
			Type type = ScriptType(parts[0]);
			foreach (GameObject go in objects)
			{
				Component script = go.GetComponent(parts[0]);
				if (script != null)
					type.GetField(parts[1]).SetValue(script, templates[(string)prefab.Value]);
			}
		}

		foreach (GameObject go in objects)
			go.SetActive(true);
	}

	static Type ScriptType(string name)
	{
		return GameAssembly.GetType(name) ?? typeof(UIWidget).Assembly.GetType(name) ?? throw new InvalidOperationException("no script " + name);
	}

	static void SetFields(object script, JsonObject values)
	{
		foreach (var value in values)
		{
			FieldInfo field = script.GetType().GetField(value.Key);
			field.SetValue(script, value.Value.Deserialize(field.FieldType, FieldOptions));
		}
	}

	/// <summary>
	/// A template: its scripts (an object of field values), named child widgets (a list of names
	/// per widget type), buttons (child name to function) and nested children.
	/// </summary>
	static GameObject BuildObject(string name, JsonObject spec)
	{
		var go = new GameObject(name);
		foreach (var part in spec)
		{
			if (part.Key == "children")
			{
				foreach (var child in part.Value.AsObject())
					BuildObject(child.Key, child.Value.AsObject()).transform.parent = go.transform;
			}
			else if (part.Key == "UIButtonMessage")
			{
				foreach (var button in part.Value.AsObject())
				{
					GameObject child = Child(go, button.Key);
					child.AddComponent<UIButtonMessage>().functionName = (string)button.Value;
				}
			}
			else if (part.Value is JsonArray names)
			{
				foreach (JsonNode childName in names)
					Child(go, (string)childName).AddComponent(ScriptType(part.Key));
			}
			else
			{
				SetFields(go.AddComponent(ScriptType(part.Key)), part.Value.AsObject());
			}
		}
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		Transform found = parent.transform.Find(name);
		if (found != null)
			return found.gameObject;
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
