/*
 * Shares the menu field through the static Inst, set in Start and cleared on destroy.
 */
using UnityEngine;

public class World_Menu_Instance : MonoBehaviour
{
	private static World_Menu inst;
	
	public World_Menu menu;
	
	/// <summary>
	/// Returns null before Start has run and after OnDestroy.
	/// </summary>
	public static World_Menu Inst {
		get {
			return inst;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		inst = menu;
	}
	
	void OnDestroy() {
		inst = null;
	}
}
