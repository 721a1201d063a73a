using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Carries a player's typed lines to the game: `<object> <method> [text]` (a button click or the
/// phone's message, never a paid answer), `link <piece> <piece> ...` (a touch pressed on the first
/// piece, moved over the next and released), `screen`, `wait <seconds>` and `quit`. An object is
/// named as `screen` shows it: its name, or name#n for the n-th object of that name.
/// </summary>
public class GameConsole
{
	readonly Queue<Action> pointer = new Queue<Action>();

	/// <summary>True while a touch is still being carried out, one step a frame.</summary>
	public bool Busy
	{
		get { return pointer.Count > 0; }
	}

	/// <summary>Runs the next step of a touch; called once before each frame.</summary>
	public void Tick()
	{
		if (pointer.Count > 0)
			pointer.Dequeue()();
	}

	/// <summary>Returns the seconds to wait before the next line, or -1 to quit.</summary>
	public float Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return 0;
		switch (words[0])
		{
			case "quit":
				return -1;
			case "wait":
				return words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1;
			case "screen":
				PrintScreen();
				return 0;
			case "link":
				Link(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)[1..]);
				return 0;
		}
		GameObject target = Resolve(words[0]);
		if (target == null)
			Engine.Log("no object " + words[0]);
		else if (words.Length < 2)
			Engine.Log("usage: <object> <method> [text]");
		else if (IsPayment(words[1]))
			Engine.Log("not typed: the phone's and the store's payments answer unpaid");
		else if (words.Length == 2)
			target.SendMessage(words[1]);
		else
			target.SendMessage(words[1], words[2]);
		return 0;
	}

	/// <summary>A paid answer of the phone or the store, or a query that books one.</summary>
	static bool IsPayment(string method)
	{
		return method == "OnPhrchaseCompleteSendMessage" || method == "SetPurchaseitem" || method.StartsWith("purchase", StringComparison.OrdinalIgnoreCase);
	}

	void Link(string[] pieces)
	{
		for (int i = 0; i < pieces.Length; i++)
		{
			string piece = pieces[i];
			bool first = i == 0;
			pointer.Enqueue(() =>
			{
				GameObject go = Resolve(piece);
				if (go == null)
					Engine.Log("no piece " + piece);
				else if (first)
					Engine.PointerDown(go.transform.position);
				else
					Engine.PointerMove(go.transform.position);
			});
		}
		pointer.Enqueue(Engine.PointerUp);
	}

	/// <summary>The active object of that name, or the n-th of that name for name#n.</summary>
	public static GameObject Resolve(string name)
	{
		int index = 1;
		int mark = name.LastIndexOf('#');
		if (mark > 0 && int.TryParse(name.Substring(mark + 1), out index))
			name = name.Substring(0, mark);
		else
			index = 1;
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name == name && go.activeInHierarchy && --index == 0)
				return go;
		}
		return null;
	}

	/// <summary>The name a player types for that object.</summary>
	public static string NameOf(GameObject target)
	{
		int index = 0, count = 0;
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name != target.name || !go.activeInHierarchy)
				continue;
			count++;
			if (go == target)
				index = count;
		}
		return count > 1 ? target.name + "#" + index : target.name;
	}

	/// <summary>Prints the enabled labels and sprites of the active objects.</summary>
	public static void PrintScreen()
	{
		foreach (GameObject go in new List<GameObject>(Engine.Objects))
		{
			if (!go.activeInHierarchy)
				continue;
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					Engine.Log("  " + Where(go) + "  \"" + label.text.Replace("\n", " / ") + "\"");
			}
			foreach (UISprite sprite in go.GetComponents<UISprite>())
			{
				if (sprite.enabled)
					Engine.Log("  " + Where(go) + "  [" + sprite.spriteName + "]");
			}
		}
	}

	static string Where(GameObject go)
	{
		Transform parent = go.transform.parent;
		return parent == null ? NameOf(go) : NameOf(go) + " in " + NameOf(parent.gameObject);
	}
}
