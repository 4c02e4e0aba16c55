// Stands in for what a user would see the handheld do: every stand-in in this folder writes one line
// saying what the device would do, to standard output and to Lines, where a test can read it.
using System;
using System.Collections.Generic;

namespace Device
{
	public static class DeviceLog
	{
		public static List<string> Lines = new List<string>();

		internal static void Write(string line)
		{
			lock (Lines)
			{
				Console.WriteLine(line);
				Lines.Add(line);
			}
		}
	}
}
