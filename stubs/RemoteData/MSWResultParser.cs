// Stands in for the remote-data module's result parser (MSWResultParser / MSWRecordSet) that reads the game server's answers.
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Parses one answer of the game server: a JSON array of objects, one object per row, each
/// property a named field (e.g. <c>[{"UserCount":"1"}]</c>). Blank or non-JSON text, or JSON that
/// is not an array, reads as zero rows.
/// </summary>
public class MSWResultParser
{
	public MSWRecordSet RecordSet { get; private set; }

	public MSWResultParser(string text)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		if (!string.IsNullOrWhiteSpace(text))
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					if (doc.RootElement.ValueKind == JsonValueKind.Array)
					{
						foreach (JsonElement item in doc.RootElement.EnumerateArray())
						{
							if (item.ValueKind != JsonValueKind.Object)
								continue;
							Dictionary<string, string> row = new Dictionary<string, string>();
							foreach (JsonProperty p in item.EnumerateObject())
							{
								row[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
									: p.Value.ValueKind == JsonValueKind.Null ? "" : p.Value.GetRawText();
							}
							rows.Add(row);
						}
					}
				}
			}
			catch (JsonException)
			{
				rows.Clear();
			}
		}
		RecordSet = new MSWRecordSet(rows);
	}
}

/// <summary>
/// The rows of an answer. Starts before the first row: <see cref="Read"/> moves to the next row and
/// returns false past the last. <see cref="Fields"/> gives the current row's values as strings; a
/// field name the row lacks reads as "" (as does any name before the first or after the last Read).
/// </summary>
public class MSWRecordSet
{
	private readonly List<Dictionary<string, string>> rows;
	private int current = -1;

	public MSWRecordSet(List<Dictionary<string, string>> rows)
	{
		this.rows = rows;
		Fields = new MSWFields(this);
	}

	public MSWFields Fields { get; private set; }

	public bool Read()
	{
		if (current < rows.Count)
			current++;
		return current < rows.Count;
	}

	public class MSWFields
	{
		private readonly MSWRecordSet set;

		internal MSWFields(MSWRecordSet set) { this.set = set; }

		public object this[string name]
		{
			get
			{
				if (set.current < 0 || set.current >= set.rows.Count)
					return "";
				string value;
				return set.rows[set.current].TryGetValue(name, out value) ? value : "";
			}
		}
	}
}
