// Stand-in for the game's server: `mono GameServer.exe [port]` serves on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			new Server().Start(port);
			Console.WriteLine("[GameServer] listening on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
