// Stands in for the travel data server: runs TravelDataServer on 127.0.0.1 (port from the first
// argument, default 8180) until the process is killed.
using System;
using System.Threading;

namespace TravelServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8180;
			TravelDataServer server = new TravelDataServer(port);
			server.Start();
			Console.WriteLine("Travel data server listening on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
