using System;
using System.Collections.Generic;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// The last saved value of every named field, and the history lists of the history fields.
	/// Kept in the file "RenderedFieldCache" in Configuration.DataPath as key=value lines:
	/// "v.name=int,text" and "h.name=entry,entry,..." (names and texts URI-escaped).
	/// </summary>
	public class RenderedFieldCache
	{
		private const string FileName = "RenderedFieldCache";
		private static RenderedFieldCache instance;

		private string loadedFrom;
		private Dictionary<string, string> values = new Dictionary<string, string>();
		private Dictionary<string, int> ints = new Dictionary<string, int>();
		private Dictionary<string, List<string>> histories = new Dictionary<string, List<string>>();

		private RenderedFieldCache()
		{
		}

		public static RenderedFieldCache Instance
		{
			get
			{
				if (instance == null || instance.loadedFrom != Configuration.DataPath)
				{
					instance = new RenderedFieldCache();
					instance.Load();
				}
				return instance;
			}
		}

		/// <summary>Puts value first in the field's history, keeping max distinct entries.</summary>
		public void AppendHistory(string fieldName, string value, int max)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			List<string> h = this.GetHistory(fieldName);
			h.Remove(value);
			h.Insert(0, value);
			if (h.Count > max)
			{
				h.RemoveRange(max, h.Count - max);
			}
			this.Save();
		}

		internal List<string> GetHistory(string fieldName)
		{
			List<string> h;
			if (!this.histories.TryGetValue(fieldName, out h))
			{
				h = new List<string>();
				this.histories[fieldName] = h;
			}
			return h;
		}

		internal void ClearHistory(string fieldName)
		{
			this.histories.Remove(fieldName);
			this.Save();
		}

		internal void SetValue(string fieldName, string str, int value)
		{
			this.values[fieldName] = str;
			this.ints[fieldName] = value;
		}

		internal bool TryGetValue(string fieldName, out string str, out int value)
		{
			value = 0;
			return this.values.TryGetValue(fieldName, out str) && this.ints.TryGetValue(fieldName, out value);
		}

		private void Load()
		{
			this.loadedFrom = Configuration.DataPath;
			foreach (KeyValuePair<string, string> kv in DataStore.LoadLines(FileName))
			{
				string name = Uri.UnescapeDataString(kv.Key.Substring(2));
				if (kv.Key.StartsWith("v."))
				{
					int comma = kv.Value.IndexOf(',');
					int i;
					if (comma > 0 && int.TryParse(kv.Value.Substring(0, comma), out i))
					{
						this.SetValue(name, Uri.UnescapeDataString(kv.Value.Substring(comma + 1)), i);
					}
				}
				else if (kv.Key.StartsWith("h."))
				{
					List<string> h = this.GetHistory(name);
					foreach (string entry in kv.Value.Split(','))
					{
						h.Add(Uri.UnescapeDataString(entry));
					}
				}
			}
		}

		internal void Save()
		{
			Dictionary<string, string> lines = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> kv in this.values)
			{
				lines["v." + Uri.EscapeDataString(kv.Key)] = this.ints[kv.Key] + "," + Uri.EscapeDataString(kv.Value);
			}
			foreach (KeyValuePair<string, List<string>> kv in this.histories)
			{
				if (kv.Value.Count > 0)
				{
					List<string> entries = new List<string>();
					foreach (string entry in kv.Value)
					{
						entries.Add(Uri.EscapeDataString(entry));
					}
					lines["h." + Uri.EscapeDataString(kv.Key)] = string.Join(",", entries.ToArray());
				}
			}
			DataStore.SaveLines(FileName, lines);
		}
	}
}
