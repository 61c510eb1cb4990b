///<summary>
///Sample info:
///Displays information about iTween
///
///<summary>
public class SampleInfo : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Unity calls this on every GUI event and it redraws the text each time: a label, then a
	/// second label and a button in one horizontal row.
	/// </summary>
	void OnGUI () {
		UnityEngine.GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		UnityEngine.GUILayout.BeginHorizontal ();
			UnityEngine.GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
			// GUILayout.Button returns true only on the event of a click, so each click opens the
			// page once.
			if (UnityEngine.GUILayout.Button ("http://itween.pixelplacement.com")) {
				UnityEngine.Application.OpenURL ("http://itween.pixelplacement.com");
			}
		UnityEngine.GUILayout.EndHorizontal ();
	}
}
