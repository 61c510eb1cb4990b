/*
 * Sets badge counts on the present and message buttons; an empty or null list hides that badge and
 * disables its button instead. Assigning Present also hides the Facebook button when an account is
 * connected, whatever the list holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIStatusUnderButton : MonoBehaviour {

	public GameObject refFacebookButton;
	public GameObject refMessage;
	public GameObject refMessageNum;
	public GameObject refPresent;
	public GameObject refPresentNum;

	public IEnumerable<PresentModel> Present
	{
		set {
			if(API_UserConnectFacebook.IsConnected)
				refFacebookButton.SetActive(false);
			
			// Count() walks the sequence, both here and again below when setting the badge.
			if(value == null || value.Count() < 1)
			{
				DeletePresentNum();
				return;
			}
			
			refPresentNum.GetComponent<UI_Badge>().SetNum(value.Count());
		}
	}

	private void DeletePresentNum()
	{
		refPresentNum.SetActive(false);
		refPresent.GetComponent<EX2D_Button>().Disable();
	}


	public IEnumerable<FacebookAppRequestData> Message
	{
		set {
			if(value == null || value.Count() < 1)
			{
				DeleteMessageNum();
				return;
			}
			
			refMessageNum.GetComponent<UI_Badge>().SetNum(value.Count());
		}
	}

	private void DeleteMessageNum()
	{
		refMessageNum.SetActive(false);
		refMessage.GetComponent<EX2D_Button>().Disable();
	}
}
