// The start: loads the Title scene, then runs the commands read from standard input (see Session).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		var scenes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scenes");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--scenes") scenes = args[++i];

		var session = new Session(scenes);
		session.Start();
		Console.WriteLine("[Player] ready");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!session.Execute(line)) break;
		}
		return 0;
	}
}
