/*
 * Adds tutorial-only setup to the stage info menu. SetStageInfo hides refFaceBook if it is
 * assigned, and for stage 2 or 3 spawns the environment prefab as a child. Stage 2 also pushes the
 * start button to depth -80, and stage 3 pushes the arrow to depth -90. Other stage numbers get no
 * extra setup. PushArrow leaves the stage 3 layout: it removes the environment, restores the
 * arrow's depth and builds the stage 2 layout.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_StageInfo : MonoBehaviour
{
	const float startButtonPosZ = -80f;
	const float startButtonArrowPosXY = 90f;
	const float enviromentPosZ = -90f;
	const float rightArrowButton = -90f;

	Menu_StageInfo m_StageInfo;

	int m_StageNumber;

	public GameObject refFaceBook;
	public GameObject refStartButton;
	public GameObject refArrow;
	public GameObject refMoney;

	public GameObject prefabEnviroment;

	float m_ArrowPosZ;

	public void SetStageInfo(Menu_StageInfo stageInfo,int stage)
	{
		m_StageInfo = stageInfo;
		m_StageNumber = stage;
		if( refFaceBook != null )
		{
			refFaceBook.SetActive( false );
		}
		CreateTutorialStageInfo();
	}

	GameObject m_ArrowObject;
	GameObject m_EnviromentObj;

	void CreateTutorialStageInfo()
	{
		switch(m_StageNumber)
		{
		case 2:
			SecondStageCreate();
			break;
		case 3:
			ThirdStageCreate();
			break;
		}
	}

	void SecondStageCreate()
	{
		CreateEnviroment();

		refStartButton.transform.SetLocalZ(startButtonPosZ);
	}

	IEnumerator FadeInArrow()
	{
		yield return null;
		m_ArrowObject.GetComponentInChildren<UIAnim_AllFadeIn>().StartAnimation();
	}

	void ThirdStageCreate()
	{
		CreateEnviroment();
		// Saves the arrow's original z so PushArrow can restore it.
		m_ArrowPosZ = refArrow.transform.localPosition.z;
		refArrow.transform.SetLocalZ(rightArrowButton);
	}

	void CreateEnviroment()
	{
		m_EnviromentObj = Instantiate(prefabEnviroment) as GameObject;
		m_EnviromentObj.transform.parent = transform;
		m_EnviromentObj.transform.SetLocalZ(enviromentPosZ);
	} 

	public void PushArrow()
	{
		// Does nothing until SetStageInfo has stored the menu.
		if(m_StageInfo == null)
		{
			return;
		}

		m_StageInfo.ControllerEnabled = false;
		if(m_EnviromentObj != null)
		{
			Destroy(m_EnviromentObj);
		}
		refArrow.transform.SetLocalZ(m_ArrowPosZ);
		m_StageInfo.ControllerEnabled = true;
		// Spawns a new environment after the old one was destroyed.
		SecondStageCreate();
	}
}
