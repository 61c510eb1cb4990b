// Test harness: one stand-in server for the run, and per test a fresh engine, data folder and Player session.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests;

using Assert = Xunit.Assert;

public class Harness : IDisposable
{
	public static int Port;
	/// <summary>
	/// Static initialization runs once per run, before any Harness is built. It starts the server
	/// and sets UNITY_HOSTS first.
	/// </summary>
	public static readonly GameServer.Server Server = startServer();
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly Session Session;

	static GameServer.Server startServer()
	{
		// Port 0 lets the OS pick a free port. The listener is stopped so the server can bind that
		// port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var server = new GameServer.Server();
		server.Start(Port);
		string to = "=127.0.0.1:" + Port;
		Environment.SetEnvironmentVariable("UNITY_HOSTS", "a.gameapp.example" + to + ",s-gameapp.example" + to + ",i.gameapp.example" + to);
		return server;
	}

	public Harness()
	{
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", DataDir);
		// Resets the settings path to the template, since the previous test may have pointed it
		// into its own deleted folder.
		Environment.SetEnvironmentVariable("DEVICE_SETTINGS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.json"));
		DeviceSettings.Reload();
		Session = new Session(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scenes"));
		Session.Start();
		TutorialSaveData.TutorialSave(Tutorial.TutorialStep.TutorialEnd);   // a player past the tutorial, unless a test starts it again
	}

	/// <summary>A second run of the game on the same device (same data folder).</summary>
	public void Restart()
	{
		Session.Start();
	}

	/// <summary>Runs frames until the call answers; returns the result or throws the error code.</summary>
	public T Call<T>(Action<Action<T>, Action<string>> call)
	{
		bool done = false;
		T result = default(T);
		string error = null;
		call(r => { result = r; done = true; }, e => { error = e; done = true; });
		// At most 600 frames. An unanswered call fails the test with "no answer" rather than
		// hanging.
		for (int i = 0; i < 600 && !done; i++) Host.Step();
		Assert.True(done, "no answer");
		if (error != null) throw new ApiException(error);
		return result;
	}

	public void Dispose()
	{
		Store.MarkNextPurchasePaid(false);   // a paid purchase a test allowed ends with it
		// An IOException is swallowed, so a folder still in use may be left behind in the temp
		// directory.
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}

public class ApiException : Exception
{
	public ApiException(string code) : base(code) { }
}
