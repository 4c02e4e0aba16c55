/*
 * Maps each store name to a file in Configuration.DataPath and reads or writes that whole file at
 * once: typed data through XmlSerializer, settings as key=value lines, and images as PNG bytes
 * that can sit inside the XML. The path is read again on every call. A missing file loads as null
 * for XML or as an empty dictionary for lines, and every save creates the folder and replaces the
 * file.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;

using PEXShared.Miscellaneous;

namespace PEXShared.Data
{
	/// <summary>
	/// Reads and writes the stores, one file each in Configuration.DataPath: XML or key=value lines.
	/// </summary>
	internal static class DataStore
	{
		static string PathOf(string name)
		{
			return Path.Combine(Configuration.DataPath, name);
		}

		internal static T LoadXml<T>(string name) where T : class
		{
			if (!File.Exists(PathOf(name)))
				return null;
			using (FileStream fs = File.OpenRead(PathOf(name)))
				return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
		}

		internal static void SaveXml<T>(string name, T data)
		{
			Directory.CreateDirectory(Configuration.DataPath);
			using (FileStream fs = File.Create(PathOf(name)))
				new XmlSerializer(typeof(T)).Serialize(fs, data);
		}

		internal static Dictionary<string, string> LoadLines(string name)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(PathOf(name)))
			{
				foreach (string line in File.ReadAllLines(PathOf(name)))
				{
					// Splits at the first '=', so "a=b=c" gives key "a" and value "b=c". Lines
					// with no '=' or with a leading '=' are skipped, keys are not trimmed, and a
					// repeated key keeps its last value.
					int i = line.IndexOf('=');
					if (i > 0)
						values[line.Substring(0, i)] = line.Substring(i + 1);
				}
			}
			return values;
		}

		internal static void SaveLines(string name, Dictionary<string, string> values)
		{
			Directory.CreateDirectory(Configuration.DataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(PathOf(name), lines.ToArray());
		}

		// The PNG bytes an image is stored as (null for none), and back.
		internal static byte[] ToPng(Image img)
		{
			if (img == null)
				return null;
			using (MemoryStream ms = new MemoryStream())
			{
				img.Save(ms, ImageFormat.Png);
				return ms.ToArray();
			}
		}

		internal static Image FromPng(byte[] data)
		{
			if (data == null || data.Length == 0)
				return null;
			// A copy is returned because an image read from a stream needs that stream for as long
			// as the image lives, and this stream is disposed on return.
			using (MemoryStream ms = new MemoryStream(data))
			using (Image img = Image.FromStream(ms))
				return new Bitmap(img);
		}
	}
}
