/*
 * Caches Unity layer indices, each looked up by name once when the static class is first used.
 * Code can then refer to a layer by field instead of by string. LayerMask.NameToLayer returns -1
 * for a name that is not defined in the project's layer settings, so such a field holds -1.
 */
using UnityEngine;

/// <summary>
/// ã¬ã¤ã¤ã¼ç®¡ç.
/// </summary>
public static class Layer {
	public static readonly int Default = LayerMask.NameToLayer("Default");
	public static readonly int TransparentFX = LayerMask.NameToLayer("TransparentFX");
	/// <summary>
	/// The lookup name contains a space, while the field uses an underscore.
	/// </summary>
	public static readonly int Ignore_Raycast = LayerMask.NameToLayer("Ignore Raycast");
	public static readonly int Water = LayerMask.NameToLayer("Water");
	public static readonly int GUI = LayerMask.NameToLayer("GUI");
	public static readonly int GUIClip = LayerMask.NameToLayer("GUIClip");
	public static readonly int Map = LayerMask.NameToLayer ("Map");
	public static readonly int GameBG1 = LayerMask.NameToLayer("GameBG1");
	public static readonly int GameBG2 = LayerMask.NameToLayer("GameBG2");
	public static readonly int GameUI = LayerMask.NameToLayer("GameUI");
	public static readonly int GameFilter = LayerMask.NameToLayer("GameFilter");
	public static readonly int GameBlock = LayerMask.NameToLayer("GameBlock");
	public static readonly int StageEditor = LayerMask.NameToLayer("StageEditor");
}
