using System.Diagnostics;

namespace PEXShared.util.logging
{
	public class LogManager
	{
		static LogManager manager = new LogManager();

		public static LogManager getLogManager()
		{
			return manager;
		}

		public Logger getLogger(string name)
		{
			return new Logger(name);
		}
	}

	/// <summary>
	/// Writes its messages to the debug output, under the logger's name.
	/// </summary>
	public class Logger
	{
		string name;

		internal Logger(string name)
		{
			this.name = name;
		}

		public void info(string msg)
		{
			Debug.WriteLine(msg, this.name);
		}
	}
}
