using System.Collections.Generic;
using System.IO;

namespace PEXShared.Data
{
	public delegate void LocaleChanged();
	public delegate void AdsRefreshed(object sender);

	/// <summary>
	/// Texts by key, loaded from the resource "&lt;resourceProject&gt;.&lt;language&gt;" (key=value lines)
	/// of the derived class's assembly. A key with no text is shown as the key itself.
	/// </summary>
	public class BaseStrings
	{
		public static event LocaleChanged LocaleChanged;

		protected string resourceProject = string.Empty;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		protected BaseStrings()
		{
		}

		protected void LoadResources(string language)
		{
			this.texts.Clear();
			Stream s = this.GetType().Assembly.GetManifestResourceStream(this.resourceProject + "." + language);
			if (s == null)
				return;
			using (StreamReader reader = new StreamReader(s))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int i = line.IndexOf('=');
					if (i > 0)
						this.texts[line.Substring(0, i).Trim()] = line.Substring(i + 1);
				}
			}
		}

		protected string GetString(string key)
		{
			string text;
			return this.texts.TryGetValue(key, out text) ? text : key;
		}

		internal static void NotifyLocaleChanged()
		{
			PEXShared.Data.LocaleChanged handler = LocaleChanged;
			if (handler != null)
				handler();
		}
	}
}
