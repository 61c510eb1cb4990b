// The start: which file in Scenes/ holds each scene that the game loads by name.
using System.Text.RegularExpressions;

static class SceneTable
{
	// First matching rule wins; any other name is its own file (Scenes/<name>.json).
	static readonly string[][] rules =
	{
		new[] { @"^world\d\d-\d\d$", "WorldMap" },  // World_Main's map pieces: world01-05, world06-10, ...
	};

	public static string FileFor(string sceneName)
	{
		foreach (var r in rules)
			if (Regex.IsMatch(sceneName, r[0])) return r[1];
		return sceneName;
	}
}
