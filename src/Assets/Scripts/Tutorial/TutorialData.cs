/*
 * Builds tutorial objects from two assignable prefabs, each placed as a child of this object at
 * local zero; an unassigned prefab makes the Create method return null.
 */
using UnityEngine;

public class TutorialData : Singleton<TutorialData>
{
	
	public GameObject prefabTutorialWorldMap = null;
	public GameObject prefabTutorialGameBase = null;

	public GameObject CreateTutorialWorldMap(int ClearStage)
	{
		if (prefabTutorialWorldMap == null)
		{
			return null;
		}

		GameObject TutorialObject = InstantiateAddChild (prefabTutorialWorldMap);
		// The world-map tutorial is opened at once with "None" and the cleared stage number
		// wrapped in TutorialStageData.
		TutorialObject.GetComponent<TutorialWorld_Main> ().Open("None",new TutorialWorld_Main.TutorialStageData(ClearStage));

		return TutorialObject;
	}

	public GameObject CreateGameBase()
	{
		if (prefabTutorialGameBase == null)
		{
			return null;
		}

		GameObject TutorialObject = InstantiateAddChild (prefabTutorialGameBase);

		return TutorialObject;
	}

	private GameObject InstantiateAddChild(GameObject prefab)
	{
		GameObject TutorialObject = Instantiate (prefab) as GameObject;
		TutorialObject.transform.parent = this.transform;
		TutorialObject.transform.localPosition = Vector3.zero;
		
		return TutorialObject;
	}

}
