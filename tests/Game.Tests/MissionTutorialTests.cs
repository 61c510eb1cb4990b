// Missions (Menu_MissionList, Menu_MissionInfo, SceneGame, Menu_MissionClear, Menu_MissionFail) and the tutorial.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MissionTutorialTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	void tap(string name) { Assert.True(game.Session.Tap(name), name); }

	[Fact]
	public void Debug2()
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("Tutorial");
		game.Session.Wait(2);
		Console.WriteLine("STEP " + TutorialSaveData.TutorialData + "\n" + screen());
		for (int i = 0; i < 4; i++) game.Session.Tap("NextButton");
		game.Session.Wait(3);
		Console.WriteLine("STEP " + TutorialSaveData.TutorialData + "\n" + screen());
		game.Session.Tap("TutorialDummyGame");
		game.Session.Wait(5);
		Console.WriteLine("STEP " + TutorialSaveData.TutorialData + "\n" + screen());
		game.Session.Tap("Target:2");
		game.Session.Wait(3);
		Console.WriteLine("STEP " + TutorialSaveData.TutorialData + "\n" + screen());
	}
}
